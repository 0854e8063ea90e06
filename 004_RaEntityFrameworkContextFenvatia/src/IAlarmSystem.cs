/*
 * Entity Framework entity for IAlarmSystems, keyed by the PkNumber column. Beside the stamp and
 * security columns it holds a name, an FkCon value, ntext options, send options, a resistor level,
 * a Disconnected value and an OpcXmlNodeId value. The nullable RaSystem column backs the System
 * navigation, which, unlike the one in IAlarmReceiver, is marked [DataMember].
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using SystemResources;
using System.Runtime.Serialization;

namespace RaEntityFrameworkContext.Fenvatia.Models
{
    [Table("IAlarmSystems")]
    public class IAlarmSystem : DbBase
    {
        public IAlarmSystem() : base(RaTable.IAlarmSystem)
        {

        }
        [Key]
        [Column("PkNumber")]
        [DataMember]
        public override int Id { get; set; }

        [DataMember]
        [StringLength(30)]
        public string Name { get; set; }
        /// <summary>
        /// FkCon is a plain nullable integer with no ForeignKey or navigation declared for it.
        /// </summary>
        [DataMember]
        public int? FkCon { get; set; }
        [DataMember]
        [Column(TypeName = "ntext")]
        public string Options { get; set; }
        [DataMember]
        [StringLength(100)]
        public string RaStamp { get; set; }
        [DataMember]
        [StringLength(100)]
        public string RaSecurityField { get; set; }
        [DataMember]
        public int? RaSystem { get; set; }
        [DataMember]
        public int? SendOptions { get; set; }
        [DataMember]
        public int? FkResistorLevel { get; set; }
        [DataMember]
        [MaxLength(32)]
        public override byte[] RaSecurityGroups { get; set; }
        /// <summary>
        /// Disconnected is a nullable integer rather than a bool, so null and any integer value can
        /// be stored and read back.
        /// </summary>
        [DataMember]
        public int? Disconnected { get; set; }
        [DataMember]
        public int? OpcXmlNodeId { get; set; }

        #region Navigations
        /// <summary>
        /// ForeignKey with nameof(RaSystem) binds this navigation to the integer property of that
        /// name, and System is null whenever RaSystem is null.
        /// </summary>
        [DataMember]
        [ForeignKey(nameof(RaSystem))]
        public RaSystem System { get; set; } 
        #endregion Navigations
    }
}
