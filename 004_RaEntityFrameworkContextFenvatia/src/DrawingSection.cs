/*
 * Maps a section on a drawing that can point at an icon, a zone and a unit with a UnitIONumber.
 * Only the drawing key is required; the rest are nullable, so a section may carry any subset of
 * them.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using SystemResources;

namespace RaEntityFrameworkContext.Fenvatia.Models
{
    [Table("DrawingSections")]
    public class DrawingSection : DbBase
    {
        public DrawingSection() : base((RaTable) 74)
        {
        }

        [DataMember]
        [Key]
        [Column("PkDrawingSection")]
        public override int Id { get; set; }

        [DataMember]
        public int FkDrawing { get; set; }

        /// <summary>
        /// Nullable, unlike the icon key in DrawingCamera, so a section can have no icon, and then
        /// DrawingItemIcons stays null.
        /// </summary>
        [DataMember]
        public int? FkDrawingItemIcon { get; set; }

        [DataMember]
        [StringLength(50)]
        public string Name { get; set; }

        [DataMember]
        [StringLength(250)]
        public string Description { get; set; }

        [DataMember]
        [Column(TypeName = "ntext")]
        public string Options { get; set; }

        /// <summary>
        /// Type is a plain integer, and nothing in this class limits its values.
        /// </summary>
        [DataMember]
        public int? Type { get; set; }

        [DataMember]
        public int? FkZone { get; set; }

        [DataMember]
        public int? FkUnit { get; set; }

        [DataMember]
        public int? UnitIONumber { get; set; }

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
        /// ForeignKey ties Zone to FkZone and Unit to FkUnit. Both keys are nullable, so both
        /// relations are optional. Neither navigation is virtual, so each loads only through
        /// Include or an explicit load.
        /// </summary>
        [DataMember]
        [ForeignKey("FkZone")]
        public Zone Zone { get; set; }

        [DataMember]
        [ForeignKey("FkUnit")]
        public Unit Unit { get; set; }
    }
}
