/*
 * Maps a row that relates a drawing key to a unit, with a unit type and options; both keys are
 * nullable.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using SystemResources;

namespace RaEntityFrameworkContext.Fenvatia.Models
{
    [Table("DrawingUnitRelations")]
    public class DrawingUnitRelation : DbBase
    {
        public DrawingUnitRelation() : base((RaTable) 82)
        {
        }

        [DataMember]
        [Key]
        [Column("PkDrawingUnitRelation")]
        public override int Id { get; set; }

        /// <summary>
        /// Holds the Unit key named in the ForeignKey attribute below; when it is null, Unit stays
        /// empty.
        /// </summary>
        [DataMember]
        public int? FkUnitNumber { get; set; }

        /// <summary>
        /// No navigation to Drawing is declared, so only the key value is available.
        /// </summary>
        [DataMember]
        public int? FkDrawing { get; set; }

        [DataMember]
        [StringLength(100)]
        public string RaStamp { get; set; }

        [DataMember]
        [MaxLength(32)]
        public override byte[] RaSecurityGroups { get; set; }

        [DataMember]
        [StringLength(100)]
        public string RaSecurityField { get; set; }

        [DataMember]
        public int? UnitType { get; set; }

        [DataMember]
        [Column(TypeName = "ntext")]
        public string Options { get; set; }


        /// <summary>
        /// Not virtual, so it is filled only when loaded explicitly or through Include.
        /// </summary>
        [DataMember]
        [ForeignKey("FkUnitNumber")]
        public Unit Unit { get; set; }
    }
}
