/*
 * Maps RaSysAlloc rows, keyed by AutoPrimaryKey, to allocation records that tie a data key,
 * system, table number and unit together with update, delete and last-used markers.
 */
namespace RaEntityFrameworkContext.Fenvatia.Models
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Runtime.Serialization;
    using SystemResources;

    [Table("RaSysAlloc")]
    public class RaSysAlloc : DbBase
    {
        public RaSysAlloc() : base(RaTable.RaSysAlloc) { }

        [DataMember]
        [Key]
        [Column("AutoPrimaryKey")]
        public override int Id { get; set; }

        [DataMember]
        public int? FkData { get; set; }

        [DataMember]
        public int? RaSystem { get; set; }

        [DataMember]
        public int? TableNumber { get; set; }

        [DataMember]
        public int? SysNumber { get; set; }

        /// <summary>
        /// Unit is the only required value column; every other column apart from the key is
        /// nullable, and none of them has a navigation property.
        /// </summary>
        [DataMember]
        public int Unit { get; set; }

        [DataMember]
        public int? AgIndex { get; set; }

        [DataMember]
        public int? Updated { get; set; }

        [DataMember]
        public int? Deleted { get; set; }

        [DataMember]
        public int? LastUsed { get; set; }

        [DataMember]
        [NotMapped]
        public override byte[] RaSecurityGroups { get; set; }
    }
}
