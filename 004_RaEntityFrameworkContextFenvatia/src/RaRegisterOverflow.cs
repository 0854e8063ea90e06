/*
 * Maps RaRegisterOverflow rows to entries holding a table number, a data key and an optional unit,
 * with the unit loaded through the Unit navigation.
 */
namespace RaEntityFrameworkContext.Fenvatia.Models
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Runtime.Serialization;
    using SystemResources;

    [Table("RaRegisterOverflow")]
    public class RaRegisterOverflow : DbBase
    {
        public RaRegisterOverflow() : base(RaTable.RaRegisterOverflow) { }

        [DataMember]
        [Key]
        [Column("Number")]
        public override int Id { get; set; }

        /// <summary>
        /// TableNumber and FkData are plain nullable ints with no navigation, so the row they refer
        /// to is not loaded through this entity.
        /// </summary>
        [DataMember]
        public int? TableNumber { get; set; }

        [DataMember]
        public int? FkData { get; set; }

        [DataMember]
        public int? FkUnit { get; set; }

        [DataMember]
        [NotMapped]
        public override byte[] RaSecurityGroups { get; set; }

        [DataMember]
        [ForeignKey("FkUnit")]
        public Unit Unit { get; set; }
    }
}
