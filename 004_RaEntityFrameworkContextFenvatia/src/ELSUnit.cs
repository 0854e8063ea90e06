/*
 * Maps an ELSUnits row describing a unit by address, port, type and system values. It links to a
 * price list, a book object and an error through three optional navigations bound by attributes,
 * while FkUnit stays a bare key.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using SystemResources;

namespace RaEntityFrameworkContext.Fenvatia.Models
{
    [Table("ELSUnits")]
    public class ELSUnit : DbBase
    {
        public ELSUnit() : base((RaTable) 30)
        {
        }

        [DataMember]
        [Key]
        [Column("PkELSUnit")]
        public override int Id { get; set; }

        /// <summary>
        /// Name is limited to 30 characters, shorter than the 50 used by the drawing entities.
        /// </summary>
        [DataMember]
        [StringLength(30)]
        public string Name { get; set; }

        [DataMember]
        public int? FkUnit { get; set; }

        [DataMember]
        public int? FkELSError { get; set; }

        /// <summary>
        /// Address and Port are stored as nullable integers.
        /// </summary>
        [DataMember]
        public int? Address { get; set; }

        [DataMember]
        public int? Port { get; set; }

        [DataMember]
        public int? Type { get; set; }

        [DataMember]
        public int? FkObject { get; set; }

        [DataMember]
        public int? RaSystem { get; set; }

        [DataMember]
        [StringLength(100)]
        public string RaStamp { get; set; }

        [DataMember]
        [StringLength(100)]
        public string RaSecurityField { get; set; }

        [DataMember]
        [Column(TypeName = "ntext")]
        public string Options { get; set; }

        [DataMember]
        [MaxLength(32)]
        public override byte[] RaSecurityGroups { get; set; }

        [DataMember]
        public int? FkDEBPriceList { get; set; }

        [DataMember]
        [Column(TypeName = "ntext")]
        public string UnitInfo { get; set; }


        /// <summary>
        /// Each ForeignKey names the nullable property holding its key, so all three relations are
        /// optional. None is virtual, so each stays null until loaded with Include or explicitly.
        /// </summary>
        [DataMember]
        [ForeignKey("FkDEBPriceList")]
        public DEBPriceList DebPriceList { get; set; }

        [DataMember]
        [ForeignKey("FkObject")]
        public ZBookObject BookObject { get; set; }

        [DataMember]
        [ForeignKey("FkELSError")]
        public ELSError ElsError { get; set; }
    }
}
