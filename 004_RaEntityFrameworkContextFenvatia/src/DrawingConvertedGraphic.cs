/*
 * Maps a stored graphic object with its type and icon source, plus the relation rows that place it
 * on converted drawings. The constructor creates that collection empty.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using SystemResources;

namespace RaEntityFrameworkContext.Fenvatia.Models
{
    [Table("DrawingConvertedGraphics")]
    public class DrawingConvertedGraphic : DbBase
    {
        public DrawingConvertedGraphic() : base((RaTable) 79)
        {
            // Created empty so a new graphic can collect relation rows at once, before it is
            // saved.
            DrawingConvertedGraphicRelations = new HashSet<DrawingConvertedGraphicRelation>();
        }

        [DataMember]
        [Key]
        [Column("pkDrawingConvertedGraphics")]
        public override int Id { get; set; }

        /// <summary>
        /// No length attribute, so the column size comes from the provider's default for byte
        /// arrays.
        /// </summary>
        [DataMember]
        public byte[] GraphicObject { get; set; }

        [DataMember]
        public int? GraphicType { get; set; }

        [DataMember]
        [StringLength(100)]
        public string RaSecurityField { get; set; }

        [DataMember]
        [StringLength(100)]
        public string RaStamp { get; set; }

        [DataMember]
        [MaxLength(32)]
        public override byte[] RaSecurityGroups { get; set; }

        /// <summary>
        /// fkIconId and IconSourceTable are plain nullable columns with no navigation, so loading
        /// the icon is left to the caller.
        /// </summary>
        [DataMember]
        public int? fkIconId { get; set; }

        [DataMember]
        public int? IconSourceTable { get; set; }

        [DataMember]
        [StringLength(100)]
        public string RaStampSync { get; set; }


        [DataMember]
        public virtual ICollection<DrawingConvertedGraphicRelation> DrawingConvertedGraphicRelations { get; set; }
    }
}
