/*
 * Maps an ELSErrors row with a name, an error type and error data, keyed by the PkELSerror column;
 * ELSUnit points to it through FkELSError.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using SystemResources;

namespace RaEntityFrameworkContext.Fenvatia.Models
{
    [Table("ELSErrors")]
    public class ELSError : DbBase
    {
        public ELSError() : base((RaTable) 31)
        {
        }

        [DataMember]
        [Key]
        [Column("PkELSerror")]
        public override int Id { get; set; }

        [DataMember]
        [StringLength(50)]
        public string Name { get; set; }

        /// <summary>
        /// ntext holds error data of any length, while Name is capped at 50 characters by
        /// StringLength.
        /// </summary>
        [DataMember]
        [Column(TypeName = "ntext")]
        public string ErrData { get; set; }

        [DataMember]
        [StringLength(100)]
        public string RaStamp { get; set; }

        [DataMember]
        [StringLength(100)]
        public string RaSecurityField { get; set; }

        [DataMember]
        [MaxLength(32)]
        public override byte[] RaSecurityGroups { get; set; }

        /// <summary>
        /// Nullable, so a row can exist without an error type.
        /// </summary>
        [DataMember]
        public int? ErrType { get; set; }
    }
}
