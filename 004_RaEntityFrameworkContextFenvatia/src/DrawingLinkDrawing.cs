/*
 * Maps a link between two drawings through FkDrawing and FkDrawingLink, both required, with a
 * name, a description and options.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using SystemResources;

namespace RaEntityFrameworkContext.Fenvatia.Models
{
    [Table("DrawingLinkDrawings")]
    public class DrawingLinkDrawing : DbBase
    {
        public DrawingLinkDrawing() : base((RaTable) 75)
        {
        }

        [DataMember]
        [Key]
        [Column("PkDrawingLinkDrawing")]
        public override int Id { get; set; }

        [DataMember]
        public int FkDrawing { get; set; }

        /// <summary>
        /// Points at a second Drawing row, so this table holds two keys into the same table and
        /// each needs its own navigation.
        /// </summary>
        [DataMember]
        public int FkDrawingLink { get; set; }

        [DataMember]
        [StringLength(50)]
        public string Name { get; set; }

        [DataMember]
        [StringLength(250)]
        public string Description { get; set; }

        [DataMember]
        [Column(TypeName = "ntext")]
        public string Options { get; set; }

        [DataMember]
        [StringLength(100)]
        public string RaStamp { get; set; }

        [DataMember]
        [MaxLength(32)]
        public override byte[] RaSecurityGroups { get; set; }

        [DataMember]
        [StringLength(100)]
        public string RaSecurityField { get; set; }


        /// <summary>
        /// Drawings and Drawings1 both reference Drawing, and no attribute here says which follows
        /// FkDrawing and which follows FkDrawingLink.
        /// </summary>
        [DataMember]
        public virtual Drawing Drawings { get; set; }


        [DataMember]
        public virtual Drawing Drawings1 { get; set; }
    }
}
