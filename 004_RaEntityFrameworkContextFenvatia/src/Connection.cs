/*
 * Maps rows of the Connections table, keyed on the Number column, with type, encryption key,
 * options, address, state and version settings. Each connection can be navigated to its Units and
 * Zones collections.
 */
#pragma warning disable 1591
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using SystemResources;

namespace RaEntityFrameworkContext.Fenvatia.Models
{

    [Table("Connections")]
    public class Connection : DbBase
    {
        public Connection()
            : base(RaTable.Connection)
        { }

        /// <summary>
        /// DatabaseGeneratedOption.None means the store does not assign Number: the caller must set
        /// Id before insert, and reusing an existing number fails against the primary key.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        [DataMember]
        [Column("Number")]
        public override int Id { get; set; }

        [DataMember]
        [StringLength(50)]
        public string Name { get; set; }

        [DataMember]
        public int? Type { get; set; }

        [DataMember]
        [StringLength(30)]
        public string Cryptkey { get; set; }

        [DataMember]
        [Column(TypeName = "ntext")]
        public string Options { get; set; }

        [DataMember]
        public int? BaseAddress { get; set; }

        [DataMember]
        public int? State { get; set; }

        [DataMember]
        [StringLength(20)]
        public string Version { get; set; }

        /// <summary>
        /// The image column type stores LocalUnits as an unbounded binary blob.
        /// </summary>
        [DataMember]
        [Column(TypeName = "image")]
        public byte[] LocalUnits { get; set; }

        /// <summary>
        /// Created is a nullable bool, so it can be unset as well as true or false.
        /// </summary>
        [DataMember]
        public bool? Created { get; set; }

        [DataMember]
        [StringLength(100)]
        public string RaStamp { get; set; }

        [DataMember]
        [StringLength(100)]
        public string RaSecurityField { get; set; }

        [DataMember]
        public int? RaSystem { get; set; }

        [DataMember]
        public int? ProgLoc { get; set; }

        [DataMember]
        [StringLength(30)]
        public string NmtKey { get; set; }

        [DataMember]
        public int? NmtKeyIndex { get; set; }

        [MaxLength(32)]
        [DataMember]
        public override byte[] RaSecurityGroups { get; set; }

        [DataMember]
        public ICollection<Unit> Units { get; set; }

        /// <summary>
        /// Zones has no DataMember, so unlike Units it is left out wherever members are chosen by
        /// that attribute.
        /// </summary>
        public ICollection<Zone> Zones { get; set; }
    }
}
