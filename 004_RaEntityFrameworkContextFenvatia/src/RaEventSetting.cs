/*
 * Maps RaEventSettings rows, keyed by PkNumber, to per-event-type settings with two bit setting
 * integers, a priority, option and info text, and a required group name.
 */
namespace RaEntityFrameworkContext.Fenvatia.Models
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Runtime.Serialization;
    using SystemResources;

    [Table("RaEventSettings")]
    public class RaEventSetting : DbBase
    {
        public RaEventSetting() : base(RaTable.RaEventSetting) { }

        [DataMember]
        [Key]
        [Column("PkNumber")]
        public override int Id { get; set; }

        [DataMember]
        public int EventType { get; set; }

        [DataMember]
        public int BitSetting { get; set; }

        [DataMember]
        public int Priority { get; set; }

        [DataMember]
        [Column(TypeName = "ntext")]
        public string Options { get; set; }

        [DataMember]
        [Column(TypeName = "ntext")]
        public string InfoText { get; set; }

        [DataMember]
        public int UcBitSetting { get; set; }

        [DataMember]
        public int? Unit { get; set; }

        [DataMember]
        public int? ActionOn { get; set; }

        /// <summary>
        /// Required makes this column non-nullable in the model, and the value may hold at most 100
        /// characters.
        /// </summary>
        [DataMember]
        [Required]
        [StringLength(100)]
        public string GroupName { get; set; }

        /// <summary>
        /// Not mapped, so this table stores no security group bytes.
        /// </summary>
        [DataMember]
        [NotMapped]
        public override byte[] RaSecurityGroups { get; set; }
    }
}
