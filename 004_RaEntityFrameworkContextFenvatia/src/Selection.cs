/*
 * Maps the Selections table to a DbBase entity that links to other entities as well as holding
 * scalar columns. FkConNr is the foreign key behind Connection, and Owner is the foreign key
 * behind OwnerUnit. Units is a collection of Unit entities whose relationship Entity Framework
 * infers by convention. When these navigation properties are loaded, a selection can be read
 * together with its connection, owning unit and member units. Booking limits, folder and
 * allocation status are plain nullable integers.
 */
namespace RaEntityFrameworkContext.Fenvatia.Models
{
    using SystemResources;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Runtime.Serialization;

    [Table("Selections")]
    public class Selection : DbBase
    {
        public Selection() : base(RaTable.Selection) { }

        [DataMember]
        [Key]
        [Column("Number")]
        public override int Id { get; set; }
        [DataMember]
        [StringLength(40)]
        public string Name { get; set; }
        [DataMember]
        public int? Type { get; set; }
        [DataMember]
        public int? FkConNr { get; set; }
        /// <summary>
        /// The raw Units column is exposed as UnitsBytes because the C# name Units is already taken
        /// by the navigation collection below.
        /// </summary>
        [Column("Units", TypeName = "image")]
        [DataMember]
        public byte[] UnitsBytes { get; set; }
        [DataMember]
        [Column(TypeName = "ntext")]
        public string Options { get; set; }
        [DataMember]
        public int? Owner { get; set; }
        [DataMember]
        [Column(TypeName = "image")]
        public byte[] Field1 { get; set; }
        [DataMember]
        [Column(TypeName = "image")]
        public byte[] Field2 { get; set; }
        [DataMember]
        [Column(TypeName = "image")]
        public byte[] Field3 { get; set; }
        [DataMember]
        [Column(TypeName = "image")]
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
        [MaxLength(32)]
        public override byte[] RaSecurityGroups { get; set; }

        /// <summary>
        /// ForeignKey names the nullable FkConNr property, so the relationship is optional and a
        /// row without an FkConNr value has a null Connection.
        /// </summary>
        [DataMember]
        [ForeignKey("FkConNr")]
        public Connection Connection { get; set; }

        [DataMember]
        [ForeignKey("Owner")]
        public Unit OwnerUnit { get; set; }

        [DataMember]
        public ICollection<Unit> Units { get; set; }
    }
}
