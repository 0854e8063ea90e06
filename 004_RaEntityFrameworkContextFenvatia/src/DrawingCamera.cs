/*
 * Maps a DrawingCameras row that places a camera on a drawing with an icon. It holds three
 * non-nullable integer keys and a navigation for each.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using SystemResources;

namespace RaEntityFrameworkContext.Fenvatia.Models
{
    [Table("DrawingCameras")]
    public class DrawingCamera : DbBase
    {
        public DrawingCamera() : base((RaTable) 73)
        {
        }

        /// <summary>
        /// Overrides the DbBase member so the key maps to the PkDrawingCamera column instead of a
        /// column named Id.
        /// </summary>
        [DataMember]
        [Key]
        [Column("PkDrawingCamera")]
        public override int Id { get; set; }

        [DataMember]
        public int FkDrawing { get; set; }

        [DataMember]
        public int FkDrawingItemIcon { get; set; }

        /// <summary>
        /// Non-nullable, so EF treats the Camera relation below as required.
        /// </summary>
        [DataMember]
        public int FkCamera { get; set; }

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


        [DataMember]
        public virtual DrawingItemIcon DrawingItemIcons { get; set; }

        [DataMember]
        public virtual Drawing Drawings { get; set; }

        /// <summary>
        /// ForeignKey names FkCamera as the key for this navigation. It is not virtual, so it stays
        /// null unless loaded with Include or an explicit load.
        /// </summary>
        [DataMember]
        [ForeignKey("FkCamera")]
        public Camera Camera { get; set; }
    }
}
