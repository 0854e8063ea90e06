/*
 * Maps the Companies table, one company name of up to 50 characters per row keyed on PkCompany,
 * with the same stamp and security fields as Camera and ColorTheme.
 */
#pragma warning disable 1591

using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using SystemResources;

namespace RaEntityFrameworkContext.Fenvatia.Models
{

    [Table("Companies")]
    public class Company : DbBase
    {
        public Company()
            : base(RaTable.Company)
        { }

        [DataMember]
        [Key]
        [Column("PkCompany")]
        public override int Id { get; set; }

        [DataMember]
        [StringLength(50)]
        public string CompanyName { get; set; }

        [DataMember]
        [StringLength(100)]
        public string RaStamp { get; set; }

        [DataMember]
        [StringLength(100)]
        public string RaSecurityField { get; set; }

        /// <summary>
        /// Mapped as binary limited to 32 bytes rather than excluded.
        /// </summary>
        [DataMember]
        [MaxLength(32)]
        public override byte[] RaSecurityGroups { get; set; }
    }
}
