/*
 * Maps rows of the AlarmActionTextRefs table, linking an AlarmActionText to a unit, zone or
 * connection through nullable foreign keys. ForeignKey attributes tie each key to its navigation
 * property. The constructor passes RaTable.AlarmTextRef to DbBase.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.Spatial;
using System.Runtime.Serialization;

namespace RaEntityFrameworkContext.Fenvatia.Models
{
    [Table("AlarmActionTextRefs")]
    public class AlarmActionTextRef : DbBase
    {
        public AlarmActionTextRef()
        : base(SystemResources.RaTable.AlarmTextRef)
        {
        }

        #region Primitive properties

        [DataMember]
	    [Key]
	    [Column("PkAlarmActionTextRef")]
	    public override int Id
        {
            get;
            set;
        }

	    /// <summary>
	    /// Non-nullable, so every row refers to an AlarmActionText; if it is never set, 0 is saved.
	    /// </summary>
	    [DataMember]
	    public int FkAlarmActionText
        {
            get;
            set;
        }

	    /// <summary>
	    /// FkSource has no navigation property here. SourceTableNumber is stored beside it as a
	    /// required int.
	    /// </summary>
	    [DataMember]
	    public int? FkSource
        {
            get;
            set;
        }

	    [DataMember]
	    public int SourceTableNumber
        {
            get;
            set;
        }

	    [DataMember]
	    public int ActionTextType
        {
            get;
            set;
        }

	    [DataMember]
	    public int? FkConnection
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
	    public int? Type
        {
            get;
            set;
        }

	    [DataMember]
	    public int? FkZone
        {
            get;
            set;
        }

	    /// <summary>
	    /// When FkUnit, FkZone or FkConnection is null, the matching navigation stays null.
	    /// </summary>
	    [DataMember]
	    public int? FkUnit
        {
            get;
            set;
        }

	    [DataMember]
	    public int? UnitIONumber
        {
            get;
            set;
        }

        #endregion
        #region Navigation properties

	    /// <summary>
	    /// These navigations are not virtual, so they load only through Include or explicit
	    /// loading, never lazily.
	    /// </summary>
	    [DataMember]
	    [ForeignKey("FkUnit")]
	    public Unit Unit
        {
            get;
            set;
        }

	    [DataMember]
	    [ForeignKey("FkZone")]
	    public Zone Zone
        {
            get;
            set;
        }

	    [DataMember]
	    [ForeignKey("FkConnection")]
	    public Connection Connection
        {
            get;
            set;
        }

	    [DataMember]
	    [ForeignKey("FkAlarmActionText")]
	    public AlarmActionText AlarmActionText
        {
            get;
            set;
        }

        #endregion
    }
}
