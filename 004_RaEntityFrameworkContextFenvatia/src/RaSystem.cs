/*
 * Maps RaSystems rows to named systems with ntext options, stored security group bytes of up to 32
 * bytes and a collection of related Unit entities.
 */
namespace RaEntityFrameworkContext.Fenvatia.Models
{
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Runtime.Serialization;
    using SystemResources;

    [Table("RaSystems")]
    public class RaSystem : DbBase
    {
        public RaSystem() : base(RaTable.RaSystem) { }

        [DataMember]
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        [Column("Number")]
        public override int Id { get; set; }

        [DataMember]
        [StringLength(50)]
        public string Name { get; set; }

        [DataMember]
        [Column(TypeName = "ntext")]
        public string Options { get; set; }

        [DataMember]
        [MaxLength(32)]
        public override byte[] RaSecurityGroups { get; set; }

        [DataMember]
        public ICollection<Unit> Units { get; set; }
    }
}
