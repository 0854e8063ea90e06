/*
 * Maps rows of the AlarmActions table: a named action with a nullable type code, ntext Receivers
 * and Options columns, and the stamp and security columns shared by the other entities. The
 * primary key is the PkAlarmAction column.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.Spatial;
using System.Runtime.Serialization;

namespace RaEntityFrameworkContext.Fenvatia.Models
{
    [Table("AlarmActions")]
    public class AlarmAction : DbBase
    {
        public AlarmAction()
        : base(SystemResources.RaTable.AlarmAction)
        {
        }
        #region Primitive properties
        [DataMember]
	    [Key]
	    [Column("PkAlarmAction")]
	    public override int Id
        {
            get;
            set;
        }

        /// <summary>
        /// Names longer than 30 characters exceed the column length.
        /// </summary>
        [DataMember]
	    [StringLength(30)]
	    public string Name
        {
            get;
            set;
        }

        [DataMember]
	    public int? Type
        {
            get;
            set;
        }

        /// <summary>
        /// Receivers and Options are ntext, so the mapping sets no length limit on them, and this
        /// class does not define what their text contains.
        /// </summary>
        [DataMember]
	    [Column(TypeName="ntext")]
	    public string Receivers
        {
            get;
            set;
        }

        [DataMember]
	    [Column(TypeName="ntext")]
	    public string Options
        {
            get;
            set;
        }

        [DataMember]
	    [StringLength(100)]
	    public string RaStamp
        {
            get;
            set;
        }

        [DataMember]
	    [StringLength(100)]
	    public string RaSecurityField
        {
            get;
            set;
        }

        [DataMember]
	    [MaxLength(32)]
	    public override byte[] RaSecurityGroups
        {
            get;
            set;
        }

        #endregion
    
    }
}
