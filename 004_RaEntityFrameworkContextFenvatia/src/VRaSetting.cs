/*
 * Maps name and value settings twice: VRaSetting reads VRaSettings with an integer key, and
 * RaSetting reads RaSettings keyed by the name string.
 */
namespace RaEntityFrameworkContext.Fenvatia.Models
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Runtime.Serialization;
    using SystemResources;

    [Table("VRaSettings")]
    public class VRaSetting : DbBase
    {
        public VRaSetting() : base(RaTable.VRaSetting) { }

        [DataMember]
        [Key]
        [Column("PkRaSetting")]
        public override int Id { get; set; }

        [DataMember]
        [StringLength(50)]
        public string Name { get; set; }

        [DataMember]
        [StringLength(1000)]
        public string Setting { get; set; }

        [DataMember]
        [NotMapped]
        public override byte[] RaSecurityGroups { get; set; }
    }

    [Table("RaSettings")]
    public class RaSetting : DbBase
    {
        /// <summary>
        /// Passes the same RaTable.VRaSetting value as the class above.
        /// </summary>
        public RaSetting() : base(RaTable.VRaSetting) { }

        /// <summary>
        /// Name is the primary key here, so each setting needs a unique, present name; this class
        /// does not override Id.
        /// </summary>
        [DataMember]
        [Key]
        [StringLength(50)]
        public string Name { get; set; }

        [DataMember]
        [StringLength(1000)]
        public string Setting { get; set; }

        [DataMember]
        [NotMapped]
        public override byte[] RaSecurityGroups { get; set; }
    }
}
