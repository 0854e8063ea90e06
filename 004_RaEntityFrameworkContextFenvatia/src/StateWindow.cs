/*
 * Maps the StateWindows table to a DbBase entity with a type, a name, a system code and generic
 * columns. Field1 is held in an image column, Field2 through Field6 in ntext columns, and Field7
 * is a nullable int. Template declares the same properties with the same attributes but maps them
 * to the Templates table.
 */
namespace RaEntityFrameworkContext.Fenvatia.Models
{
    using SystemResources;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Runtime.Serialization;

    [Table("StateWindows")]
    public class StateWindow : DbBase
    {
        public StateWindow() : base(RaTable.StateWindow) { }

        /// <summary>
        /// Id is read from AutoPrimaryKey, and with no DatabaseGenerated attribute, the int key
        /// follows Entity Framework's convention of being generated by the database.
        /// </summary>
        [DataMember]
        [Key]
        [Column("AutoPrimaryKey")]
        public override int Id { get; set; }
        [DataMember]
        public int? Type { get; set; }
        [DataMember]
        [StringLength(50)]
        public string Name { get; set; }
        [DataMember]
        [Column(TypeName = "image")]
        public byte[] Field1 { get; set; }
        [DataMember]
        [Column(TypeName = "ntext")]
        public string Field2 { get; set; }
        [DataMember]
        [Column(TypeName = "ntext")]
        public string Field3 { get; set; }
        [DataMember]
        [Column(TypeName = "ntext")]
        public string Field4 { get; set; }
        [DataMember]
        [Column(TypeName = "ntext")]
        public string Field5 { get; set; }
        [DataMember]
        [StringLength(100)]
        public string RaStamp { get; set; }
        [DataMember]
        [StringLength(100)]
        public string RaSecurityField { get; set; }
        [DataMember]
        [Column(TypeName = "ntext")]
        public string Field6 { get; set; }
        [DataMember]
        public int? RaSystem { get; set; }
        [DataMember]
        public int? Field7 { get; set; }
        /// <summary>
        /// When the entity is validated, MaxLength limits the security groups byte array to 32
        /// bytes.
        /// </summary>
        [DataMember]
        [MaxLength(32)]
        public override byte[] RaSecurityGroups { get; set; }
    }
}
