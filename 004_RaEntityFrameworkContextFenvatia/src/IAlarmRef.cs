/*
 * Entity Framework entity for IAlarmRefs, keyed by the PkNumber column. It ties an alarm reference
 * to a zone and a unit, together with an I/O number, an in/out type, an alarm address and ntext
 * options. FkZone and FkUnit each back a navigation, and the class has no stamp or security
 * columns.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using SystemResources;
using System.Runtime.Serialization;

namespace RaEntityFrameworkContext.Fenvatia.Models
{
    [Table("IAlarmRefs")]
    public class IAlarmRef : DbBase
    {
        public IAlarmRef() : base(RaTable.IAlarmRefs)
        {

        }
        [Key]
        [Column("PkNumber")]
        [DataMember]
        public override int Id
        { get; set; }

        [DataMember]
        public int? Type { get; set; }
        [DataMember]
        public int? FkZone { get; set; }

        [DataMember]
        public int? FkUnit { get; set; }

        [DataMember]
        public int? UnitIONumber { get; set; }

        /// <summary>
        /// Unlike FkZone and FkUnit, FkInOutType is a plain nullable integer with no navigation.
        /// </summary>
        [DataMember]
        public int? FkInOutType { get; set; }

        [DataMember]
        public int? AlarmAddress { get; set; }

        [Column(TypeName = "ntext")]
        [DataMember]
        public string Options { get; set; }
        /// <summary>
        /// [NotMapped] leaves the inherited security groups unpersisted, consistent with this table
        /// having no other security columns.
        /// </summary>
        [NotMapped]
        [DataMember]
        public override byte[] RaSecurityGroups { get; set; }

        #region Navigations
        /// <summary>
        /// Both navigations are optional because their keys are nullable, and each one is null
        /// unless it is loaded or assigned.
        /// </summary>
        [DataMember]
        [ForeignKey(nameof(FkZone))]
        public Zone Zone { get; set; } 
        [DataMember]
        [ForeignKey(nameof(FkUnit))]
        public Unit Unit { get; set; } 
        #endregion Navigations


    }
}
