/*
 * Maps a row that relates a converted drawing to the keys in fkUnitNumber and
 * fkDrawingUnitRelation, with free-form options text. Only the converted drawing has a navigation.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using SystemResources;

namespace RaEntityFrameworkContext.Fenvatia.Models
{
    [Table("DrawingConvertedUnitRelations")]
    public class DrawingConvertedUnitRelation : DbBase
    {
        public DrawingConvertedUnitRelation() : base((RaTable) 80)
        {
        }

        [DataMember]
        [Key]
        [Column("pkDrawingConvertedUnitRelations")]
        public override int Id { get; set; }

        /// <summary>
        /// fkUnitNumber and fkDrawingUnitRelation are nullable keys without navigations, so reading
        /// the related rows takes a separate query.
        /// </summary>
        [DataMember]
        public int? fkUnitNumber { get; set; }

        [DataMember]
        public int? fkDrawingConverted { get; set; }

        [DataMember]
        public int? fkDrawingUnitRelation { get; set; }

        /// <summary>
        /// ntext maps to the SQL Server ntext type, and no length limit is set here.
        /// </summary>
        [DataMember]
        [Column(TypeName = "ntext")]
        public string Options { get; set; }

        [DataMember]
        [StringLength(100)]
        public string RaSecurityField { get; set; }

        [DataMember]
        [StringLength(100)]
        public string RaStamp { get; set; }

        [DataMember]
        [MaxLength(32)]
        public override byte[] RaSecurityGroups { get; set; }


        [DataMember]
        public virtual DrawingConverted DrawingConverted { get; set; }
    }
}
