/*
 * Maps rows of the AttendanceAreaUnits table, tying a unit to an attendance area with in, out and
 * entrance values. The constructor passes RaTable.WorkPlaceUnit to DbBase.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.Spatial;
using System.Runtime.Serialization;

namespace RaEntityFrameworkContext.Fenvatia.Models
{
    [Table("AttendanceAreaUnits")]
    public class AttendanceAreaUnit:DbBase
    {
        public AttendanceAreaUnit()
        : base(SystemResources.RaTable.WorkPlaceUnit)
        {
        }
        #region Primitive properties

        [DataMember]
	    [Key]
	    [Column("PkAttendanceAreaUnit")]
	    public override int Id
        {
            get;
            set;
        }

	    /// <summary>
	    /// Stored only as a plain key; FkUnit is the one key here with a navigation property.
	    /// </summary>
	    [DataMember]
	    public int? FkAttendanceArea
        {
            get;
            set;
        }

	    [DataMember]
	    public int? FkUnit
        {
            get;
            set;
        }

	    [DataMember]
	    public int? UnitIn
        {
            get;
            set;
        }

	    [DataMember]
	    public int? UnitOut
        {
            get;
            set;
        }

	    [DataMember]
	    public int? Entrance
        {
            get;
            set;
        }

	    [DataMember]
	    public int? AttendanceAreaUnitType
        {
            get;
            set;
        }

	    /// <summary>
	    /// Marked NotMapped, so this value is kept on the object but has no column in this table.
	    /// </summary>
	    [DataMember]
	    [NotMapped]
	    public override byte[] RaSecurityGroups
        {
            get;
            set;
        }

        #endregion
	    /// <summary>
	    /// Bound to FkUnit; it stays null until loaded through Include or explicit loading, since
	    /// it is not virtual.
	    /// </summary>
	    [DataMember]
	    [ForeignKey("FkUnit")]
	    public Unit Unit
        {
            get;
            set;
        }
    }
}
