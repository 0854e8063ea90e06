/*
 * Maps the RaSecurityGroups table, keyed by GroupNumber, to a named group with a permissions
 * string of up to 1000 characters and ntext options.
 */
namespace RaEntityFrameworkContext.Fenvatia.Models
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Runtime.Serialization;
    using SystemResources;

    [Table("RaSecurityGroups")]
    public class RaSecurityGroup : DbBase
    {
        public RaSecurityGroup() : base(RaTable.RaSecurityGroup) { }

        [DataMember]
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        [Column("GroupNumber")]
        public override int Id { get; set; }

        [DataMember]
        [StringLength(100)]
        public string GroupName { get; set; }

        [DataMember]
        [StringLength(1000)]
        public string Permissions { get; set; }

        [DataMember]
        [Column(TypeName = "ntext")]
        public string Options { get; set; }

        [DataMember]
        [NotMapped]
        public override byte[] RaSecurityGroups { get; set; }
    }
}
