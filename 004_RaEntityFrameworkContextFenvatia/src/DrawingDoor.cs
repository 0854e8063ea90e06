/*
 * Maps a door placed on a drawing, tied to a unit and to optional closed and opened icons. The
 * drawing and unit keys are required, and the icon keys are nullable.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using SystemResources;

namespace RaEntityFrameworkContext.Fenvatia.Models
{
    [Table("DrawingDoors")]
    public class DrawingDoor : DbBase
    {
        public DrawingDoor() : base((RaTable) 71)
        {
        }

        [DataMember]
        [Key]
        [Column("PkDrawingDoor")]
        public override int Id { get; set; }

        [DataMember]
        public int FkDrawing { get; set; }

        /// <summary>
        /// FkClosedIcon and FkOpenedIcon are both nullable, and no attribute here connects either
        /// of them to DrawingItemIcons.
        /// </summary>
        [DataMember]
        public int? FkClosedIcon { get; set; }

        [DataMember]
        public int FkUnit { get; set; }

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
        public int? FkOpenedIcon { get; set; }


        [DataMember]
        public virtual DrawingItemIcon DrawingItemIcons { get; set; }

        [DataMember]
        public virtual Drawing Drawings { get; set; }

        /// <summary>
        /// ForeignKey binds Unit to FkUnit, and with FkUnit non-nullable the relation is required.
        /// Unit is not virtual, so it is loaded only on request.
        /// </summary>
        [DataMember]
        [ForeignKey("FkUnit")]
        public Unit Unit { get; set; }
    }
}
