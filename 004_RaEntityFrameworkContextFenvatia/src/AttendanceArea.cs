/*
 * Maps rows of the AttendanceAreas table: each area may sit under a parent area and be owned by a
 * unit. FkAttendanceArea and FkOwner are the stored keys, and ParentAttendanceArea and OwnerUnit
 * are their navigations, bound by ForeignKey attributes. The constructor passes RaTable.WorkPlace
 * to DbBase.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.Spatial;
using System.Runtime.Serialization;

namespace RaEntityFrameworkContext.Fenvatia.Models
{
    [Table("AttendanceAreas")]
    public class AttendanceArea:DbBase
    {
        public AttendanceArea()
        : base(SystemResources.RaTable.WorkPlace)
        {
        }

        #region Primitive properties

        [DataMember]
	    [Key]
	    [Column("PkAttendanceArea")]
	    public override int Id
        {
            get;
            set;
        }

	    /// <summary>
	    /// Refers to another row of the same table. Null marks an area with no parent; otherwise,
	    /// following ParentAttendanceArea gives the chain of parents.
	    /// </summary>
	    [DataMember]
	    public int? FkAttendanceArea
        {
            get;
            set;
        }

	    [DataMember]
	    public int? AttendanceAreaType
        {
            get;
            set;
        }

	    [DataMember]
	    public int? FkOwner
        {
            get;
            set;
        }

	    /// <summary>
	    /// FkConNr and FkAlarmArea are plain nullable columns with no navigation declared here.
	    /// </summary>
	    [DataMember]
	    public int? FkConNr
        {
            get;
            set;
        }

	    [DataMember]
	    [StringLength(50)]
	    public string Name
        {
            get;
            set;
        }

	    [DataMember]
	    public int? RaSystem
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

	    [DataMember]
	    public int? AllocStatus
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
	    public int? FkAlarmArea
        {
            get;
            set;
        }

	    [DataMember]
	    public int? CardFieldNo
        {
            get;
            set;
        }

	    [DataMember]
	    public int? ShowAsTab
        {
            get;
            set;
        }

	    [DataMember]
	    public int? UnitState
        {
            get;
            set;
        }

        #endregion


	    /// <summary>
	    /// Not virtual, so the parent is not lazy-loaded. Without Include it stays null even when
	    /// FkAttendanceArea has a value; OwnerUnit behaves the same way.
	    /// </summary>
	    [DataMember]
	    [ForeignKey("FkAttendanceArea")]
	    public AttendanceArea ParentAttendanceArea
        {
            get;
            set;
        }

	    [DataMember]
	    [ForeignKey("FkOwner")]
	    public Unit OwnerUnit
        {
            get;
            set;
        }
    }
}
