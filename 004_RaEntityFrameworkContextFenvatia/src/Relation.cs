/*
 * Maps rows of the Relations table to a DbBase entity keyed by the Number column, with a type
 * code, two nullable numbers named as foreign keys, option text in an ntext column and a unit
 * number.
 */
namespace RaEntityFrameworkContext.Fenvatia.Models
{
    using SystemResources;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Runtime.Serialization;

    [Table("Relations")]
    public class Relation : DbBase
    {
        public Relation() : base(RaTable.Relation) { }

        [DataMember]
        [Key]
        [Column("Number")]
        public override int Id { get; set; }
        [DataMember]
        public int? Type { get; set; }
        [DataMember]
        public int? FkNumber1 { get; set; }
        [DataMember]
        public int? FkNumber2 { get; set; }
        [DataMember]
        [Column(TypeName = "ntext")]
        public string Options { get; set; }
        [DataMember]
        public int? UnitIONumber { get; set; }
        
        /// <summary>
        /// NotMapped keeps this override out of the table mapping, so the Relations table needs no
        /// column for security groups.
        /// </summary>
        [NotMapped]
        public override byte[] RaSecurityGroups { get; set; }
    }
}
