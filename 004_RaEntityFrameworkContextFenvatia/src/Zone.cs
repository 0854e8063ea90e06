/*
 * Maps a zone row of the Zones table, keyed by Number. A zone holds a name, a type, free-form
 * options, five binary image columns and booking limits. Its navigations link the zone to its Unit
 * collection, a Connection, the Unit named by Owner and the RaSystem row named by the RaSystem
 * column.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using SystemResources;

namespace RaEntityFrameworkContext.Fenvatia.Models
{
    [Table("Zones")]
    public class Zone : DbBase
    {
        /// <summary>
        /// Passes RaTable.Zone to DbBase; unlike the card entities, no RefGuid is generated.
        /// </summary>
        public Zone() : base(RaTable.Zone) { }

        [Key]
        [Column("Number")]
        [DataMember]
        public override int Id { get; set; }

        [StringLength(40)]
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int? Type { get; set; }

        [DataMember]
        public int? FkConNr { get; set; }

        [DataMember]
        [Column(TypeName = "ntext")]
        public string Options { get; set; }

        [DataMember]
        public int? Owner { get; set; }

        /// <summary>
        /// Image is SQL Server's legacy large binary type. Field1 to Field4 and Filed5 are handled
        /// here only as opaque byte arrays, with no decoding.
        /// </summary>
        [Column(TypeName = "image")]
        [DataMember]
        public byte[] Field1 { get; set; }

        [Column(TypeName = "image")]
        [DataMember]
        public byte[] Field2 { get; set; }

        [Column(TypeName = "image")]
        [DataMember]
        public byte[] Field3 { get; set; }

        [Column(TypeName = "image")]
        [DataMember]
        public byte[] Field4 { get; set; }

        [DataMember]
        [Column(TypeName = "image")]
        public byte[] Filed5 { get; set; }

        [DataMember]
        [StringLength(100)]
        public string RaStamp { get; set; }

        [DataMember]
        [StringLength(100)]
        public string RaSecurityField { get; set; }

        [DataMember]
        public int? RaSystem { get; set; }

        [DataMember]
        public int? AllocStatus { get; set; }

        /// <summary>
        /// The Book values are nullable ints, so null means no value is stored, which is different
        /// from zero.
        /// </summary>
        [DataMember]
        public int? BookMaxObjects { get; set; }

        [DataMember]
        public int? BookMaxPeriods { get; set; }

        [DataMember]
        public int? BookPrimary { get; set; }

        [DataMember]
        public int? BookMaxDays { get; set; }

        [DataMember]
        public int? FkFolder { get; set; }

        [DataMember]
        public int? AlarmEx { get; set; }

        [DataMember]
        [MaxLength(32)]
        public override byte[] RaSecurityGroups { get; set; }

        [DataMember]
        public int? OpcXmlNodeId { get; set; }

        [DataMember]
        public ICollection<Unit> Units { get; set; }

        [DataMember]
        public Connection Connection { get; set; }

        /// <summary>
        /// Uses Owner as its foreign key, so Owner must be null or the Id of an existing unit.
        /// </summary>
        [DataMember]
        [ForeignKey("Owner")]
        public Unit OwnerUnit { get; set; }

        /// <summary>
        /// The RaSystem int column also serves as the foreign key for this navigation.
        /// </summary>
        [DataMember]
        [ForeignKey("RaSystem")]
        public RaSystem System { get; set; }
    }
}
