/*
 * Maps an icon image with a name, a description and a read-only flag, plus the cameras, doors and
 * sections on drawings that use it. The three collections form the icon side of those relations
 * and start empty.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using SystemResources;

namespace RaEntityFrameworkContext.Fenvatia.Models
{
    [Table("DrawingItemIcons")]
    public class DrawingItemIcon : DbBase
    {
        public DrawingItemIcon() : base((RaTable) 77)
        {
            // Empty sets keep the collections non-null for a new icon, so children can be added
            // before the first save.
            DrawingCameras = new HashSet<DrawingCamera>();
            DrawingDoors = new HashSet<DrawingDoor>();
            DrawingSections = new HashSet<DrawingSection>();
        }

        [DataMember]
        [Key]
        [Column("PkDrawingItemIcon")]
        public override int Id { get; set; }

        [DataMember]
        public byte[] Icon { get; set; }

        [DataMember]
        [StringLength(50)]
        public string Name { get; set; }

        [DataMember]
        [StringLength(250)]
        public string Description { get; set; }

        /// <summary>
        /// A nullable bool, so the column can hold null as a third state besides true and false.
        /// </summary>
        [DataMember]
        public bool? ReadOnly { get; set; }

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
        /// Virtual collections can be filled by a lazy-loading proxy on first access when lazy
        /// loading is on.
        /// </summary>
        [DataMember]
        public virtual ICollection<DrawingCamera> DrawingCameras { get; set; }

        [DataMember]
        public virtual ICollection<DrawingDoor> DrawingDoors { get; set; }


        [DataMember]
        public virtual ICollection<DrawingSection> DrawingSections { get; set; }
    }
}
