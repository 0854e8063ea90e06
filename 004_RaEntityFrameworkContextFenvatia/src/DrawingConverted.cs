/*
 * Maps a DrawingConverted row holding a drawing's converted binary data, name and type. It also
 * holds the relation rows linking it to graphics and to units, and the constructor creates both
 * child collections as empty sets.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using SystemResources;

namespace RaEntityFrameworkContext.Fenvatia.Models
{
    [Table("DrawingConverted")]
    public class DrawingConverted : DbBase
    {
        public DrawingConverted() : base((RaTable) 78)
        {
            // Empty collections let callers add relation rows to a new instance without null
            // checks, and HashSet skips an item equal to one already present.
            DrawingConvertedGraphicRelations = new HashSet<DrawingConvertedGraphicRelation>();
            DrawingConvertedUnitRelations = new HashSet<DrawingConvertedUnitRelation>();
        }

        [DataMember]
        [Key]
        [Column("pkDrawingConverted")]
        public override int Id { get; set; }

        /// <summary>
        /// Nullable, so a converted drawing can exist without a source drawing; no navigation is
        /// declared for this key.
        /// </summary>
        [DataMember]
        public int? fkDrawing { get; set; }

        [DataMember]
        public byte[] DrawingData { get; set; }

        [DataMember]
        [StringLength(50)]
        public string DrawingName { get; set; }

        [DataMember]
        public int? DrawingType { get; set; }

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
        public virtual ICollection<DrawingConvertedGraphicRelation> DrawingConvertedGraphicRelations { get; set; }

        [DataMember]
        public virtual ICollection<DrawingConvertedUnitRelation> DrawingConvertedUnitRelations { get; set; }
    }
}
