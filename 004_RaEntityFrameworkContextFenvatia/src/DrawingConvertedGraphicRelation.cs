/*
 * Maps a link row that joins a converted drawing to a graphic, with a connection number, a drawing
 * item key and a source table. Both links are nullable and exposed through virtual navigations.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using SystemResources;

namespace RaEntityFrameworkContext.Fenvatia.Models
{
    [Table("DrawingConvertedGraphicRelations")]
    public class DrawingConvertedGraphicRelation : DbBase
    {
        public DrawingConvertedGraphicRelation() : base((RaTable) 81)
        {
        }

        [DataMember]
        [Key]
        [Column("pkDrawingConvertedGraphicRelations")]
        public override int Id { get; set; }

        [DataMember]
        public int? fkDrawingConverted { get; set; }

        /// <summary>
        /// From here to the end of the class, members carry no DataMember attribute, unlike Id and
        /// fkDrawingConverted.
        /// </summary>
        public int? fkDrawingConvertedGraphics { get; set; }

        public int? ConnectionNr { get; set; }

        [StringLength(100)]
        public string RaSecurityField { get; set; }

        [StringLength(100)]
        public string RaStamp { get; set; }

        [MaxLength(32)]
        public override byte[] RaSecurityGroups { get; set; }

        public int? FkDrawingItem { get; set; }

        public int? SourceTable { get; set; }


        /// <summary>
        /// Both navigations are virtual and carry no attribute; no attribute in this class pairs
        /// them with fkDrawingConverted and fkDrawingConvertedGraphics.
        /// </summary>
        public virtual DrawingConverted DrawingConverted { get; set; }

        public virtual DrawingConvertedGraphic DrawingConvertedGraphics { get; set; }
    }
}
