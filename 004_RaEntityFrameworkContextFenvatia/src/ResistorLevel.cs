/*
 * Maps the ResistorLevels table to a DbBase entity keyed by the PkResistorLevel column, with a
 * name, two pairs of high and low integer values, and type, edit and default-name codes.
 */
namespace RaEntityFrameworkContext.Fenvatia.Models
{
    using SystemResources;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Runtime.Serialization;

    [Table("ResistorLevels")]
    public class ResistorLevel : DbBase
    {
        public ResistorLevel() : base(RaTable.ResistorLevel) { }

        /// <summary>
        /// There is no DatabaseGenerated attribute, so Entity Framework's convention for a single
        /// int key applies and the database is expected to generate this value on insert.
        /// </summary>
        [DataMember]
        [Key]
        [Column("PkResistorLevel")]
        public override int Id { get; set; }
        [DataMember]
        [StringLength(50)]
        public string Name { get; set; }
        /// <summary>
        /// Every numeric column is nullable, and nothing in this class relates a high value to its
        /// low counterpart.
        /// </summary>
        [DataMember]
        public int? LevelHigh { get; set; }
        [DataMember]
        public int? LevelLow { get; set; }
        [DataMember]
        public int? SabHigh { get; set; }
        [DataMember]
        public int? SabLow { get; set; }
        [DataMember]
        public int? Type { get; set; }
        [DataMember]
        public int? Editable { get; set; }
        [DataMember]
        [StringLength(100)]
        public string RaStamp { get; set; }
        [DataMember]
        [StringLength(100)]
        public string RaSecurityField { get; set; }
        [DataMember]
        [MaxLength(32)]
        public override byte[] RaSecurityGroups { get; set; }
        [DataMember]
        public int? DefaultName { get; set; }
    }
}
