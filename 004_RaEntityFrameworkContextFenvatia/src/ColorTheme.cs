/*
 * Maps named color themes in the ColorTheme table, keyed on PkColorTheme, with theme options kept
 * as unbounded ntext text.
 */
#pragma warning disable 1591

using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using SystemResources;

namespace RaEntityFrameworkContext.Fenvatia.Models
{

    [Table("ColorTheme")]
    public class ColorTheme : DbBase
    {
        public ColorTheme()
            : base(RaTable.ColorTheme)
        { }

        [DataMember]
        [Key]
        [Column("PkColorTheme")]
        public override int Id { get; set; }

        /// <summary>
        /// Theme names are capped at 30 characters.
        /// </summary>
        [DataMember]
        [StringLength(30)]
        public string ColorThemeName { get; set; }

        [DataMember]
        [Column(TypeName = "ntext")]
        public string ColorThemeOptions { get; set; }

        [DataMember]
        [StringLength(100)]
        public string RaStamp { get; set; }

        /// <summary>
        /// RaSecurityGroups is stored here as binary of up to 32 bytes, next to the RaStamp and
        /// RaSecurityField strings.
        /// </summary>
        [DataMember]
        [MaxLength(32)]
        public override byte[] RaSecurityGroups { get; set; }

        [DataMember]
        [StringLength(100)]
        public string RaSecurityField { get; set; }
    }
}
