/*
 * Maps a booking object type row of ZBookObjectTypes, keyed by PkObjectType. It has optional links
 * to a Connection through FkConNr and to a Selection through FkBookZone, and otherwise holds plain
 * column values such as name, options and stamp fields.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using SystemResources;

namespace RaEntityFrameworkContext.Fenvatia.Models
{
    [Table("ZBookObjectTypes")]
    public class ZBookObjectType : DbBase
    {
        public ZBookObjectType() : base(RaTable.BookObjectType)
        {
        }

        [DataMember]
        [Key]
        [Column("PkObjectType")]
        public override int Id { get; set; }

        [DataMember]
        [StringLength(40)]
        public string Name { get; set; }

        [DataMember]
        [Column(TypeName = "ntext")]
        public string Options { get; set; }

        [DataMember]
        public int? FkBookZone { get; set; }

        [DataMember]
        public int? FkCategorie { get; set; }

        [DataMember]
        public int? LocalId { get; set; }

        /// <summary>
        /// Foreign key for the Connection navigation; a null value leaves the type without a
        /// connection.
        /// </summary>
        [DataMember]
        public int? FkConNr { get; set; }

        [DataMember]
        [StringLength(100)]
        public string RaStamp { get; set; }

        [DataMember]
        [StringLength(100)]
        public string RaSecurityField { get; set; }

        [DataMember]
        public int? AllocStatus { get; set; }

        [DataMember]
        public int? RaSystem { get; set; }

        [DataMember]
        [MaxLength(32)]
        public override byte[] RaSecurityGroups { get; set; }

        [DataMember]
        [ForeignKey("FkConNr")]
        public Connection Connection { get; set; }


        /// <summary>
        /// Carries no DataMember attribute, so a serializer that follows DataMember skips it.
        /// Entity Framework still maps it through FkBookZone.
        /// </summary>
        [ForeignKey("FkBookZone")]
        public Selection Selection { get; set; }

    }
}
