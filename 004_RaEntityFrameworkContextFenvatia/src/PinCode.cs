/*
 * Maps one row of the PinCodes table to an entity with a name, a code of up to six characters,
 * text start and end dates and an access group list, and passes RaTable.PinCode to the DbBase
 * constructor.
 */
namespace RaEntityFrameworkContext.Fenvatia.Models
{
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Runtime.Serialization;
    using SystemResources;

    [Table("PinCodes")]
    public class PinCode : DbBase
    {
        public PinCode() : base(RaTable.PinCode) { }

        [Key]
        [DataMember]
        [Column("PkPinCodeNumber")]
        public override int Id { get; set; }

        [StringLength(30)]
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        [StringLength(6)]
        public string Code { get; set; }

        /// <summary>
        /// The column named AccessGroups is bound to this string, while the property named
        /// AccessGroups at the end is the navigation collection; nothing here ties the two
        /// together.
        /// </summary>
        [DataMember]
        [Column("AccessGroups", TypeName = "ntext")]
        public string AccessGroupIds { get; set; }

        [DataMember]
        [Column(TypeName = "ntext")]
        public string Type { get; set; }

        [DataMember]
        [StringLength(15)]
        public string StartDate { get; set; }

        [DataMember]
        [StringLength(15)]
        public string EndDate { get; set; }

        [DataMember]
        [StringLength(100)]
        public string RaStamp { get; set; }

        [DataMember]
        [StringLength(100)]
        public string RaSecurityField { get; set; }

        [DataMember]
        public int? AllocStatus { get; set; }

        /// <summary>
        /// Unlike most entities in this set, these security group bytes are stored, in a column
        /// limited to 32 bytes.
        /// </summary>
        [DataMember]
        [MaxLength(32)]
        public override byte[] RaSecurityGroups { get; set; }

        [DataMember]
        public ICollection<AccessGroup> AccessGroups { get; set; }
    }
}
