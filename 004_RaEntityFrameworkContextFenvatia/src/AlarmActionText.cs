/*
 * Maps rows of the AlarmActionTexts table: a name of up to 30 characters and an ntext
 * ActionMessage, keyed by PkAlarmActionText. AlarmActionTextRef rows point here through
 * FkAlarmActionText.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.Spatial;
using System.Runtime.Serialization;

namespace RaEntityFrameworkContext.Fenvatia.Models
{
    [Table("AlarmActionTexts")]
    public class AlarmActionText : DbBase
    {
        public AlarmActionText()
        : base(SystemResources.RaTable.AlarmActionText)
        {
        }

        #region Primitive properties

	    [DataMember]
	    [Key]
	    [Column("PkAlarmActionText")]
	    public override int Id
        {
            get;
            set;
        }

	    [DataMember]
	    [StringLength(30)]
	    public string Name
        {
            get;
            set;
        }

	    /// <summary>
	    /// An ntext column, so the mapping puts no cap on message length.
	    /// </summary>
	    [DataMember]
	    [Column(TypeName="ntext")]
	    public string ActionMessage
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

	    /// <summary>
	    /// Overrides the base member and is mapped as binary of at most 32 bytes.
	    /// </summary>
	    [DataMember]
	    [MaxLength(32)]
	    public override byte[] RaSecurityGroups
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


        #endregion
    }
}
