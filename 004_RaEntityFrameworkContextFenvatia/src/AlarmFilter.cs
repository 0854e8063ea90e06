/*
 * Maps rows of the AlarmFilter table: a named filter whose event lists, time range and options are
 * held in ntext columns. It also holds a block flag, start and end values, a 14-character Modified
 * string and the shared security columns.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.Spatial;
using System.Runtime.Serialization;

namespace RaEntityFrameworkContext.Fenvatia.Models
{
    [Table("AlarmFilter")]
    public class AlarmFilter : DbBase
    {
        public AlarmFilter()
        : base(SystemResources.RaTable.AlarmFilter)
        {
        }

        #region Primitive properties

        /// <summary>
        /// DatabaseGeneratedOption.None means the database does not create the key, so the caller
        /// must set Id before inserting. Two new filters both left at 0 would collide.
        /// </summary>
        [DataMember]
	    [Key]
	    [DatabaseGenerated(DatabaseGeneratedOption.None)]
	    [Column("PkAlarmFilter")]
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

	    [DataMember]
	    [Column(TypeName="ntext")]
	    public string EventsOn
        {
            get;
            set;
        }

	    [DataMember]
	    [Column(TypeName="ntext")]
	    public string EventsOff
        {
            get;
            set;
        }

	    [DataMember]
	    [Column(TypeName="ntext")]
	    public string EventsSign
        {
            get;
            set;
        }

	    [DataMember]
	    public int? Blocked
        {
            get;
            set;
        }

	    /// <summary>
	    /// StartDate and EndDate are nullable ints here, unlike the string columns of the same
	    /// names on AccessGroup.
	    /// </summary>
	    [DataMember]
	    public int? StartDate
        {
            get;
            set;
        }

	    [DataMember]
	    public int? EndDate
        {
            get;
            set;
        }

	    [DataMember]
	    [Column(TypeName="ntext")]
	    public string TimeRange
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

	    /// <summary>
	    /// Limited to 14 characters and stored as text rather than as a date column.
	    /// </summary>
	    [DataMember]
	    [StringLength(14)]
	    public string Modified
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
