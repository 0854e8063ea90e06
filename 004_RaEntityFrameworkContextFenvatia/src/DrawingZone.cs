/*
 * Maps the placement of a zone on a drawing. Both keys are required integers, and the zone
 * navigation is bound by an attribute while the drawing navigation is not.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using SystemResources;

namespace RaEntityFrameworkContext.Fenvatia.Models
{
    [Table("DrawingZones")]
    public class DrawingZone : DbBase
    {
        public DrawingZone() : base((RaTable) 72)
        {
        }

        [DataMember]
        [Key]
        [Column("PkDrawingZone")]
        public override int Id { get; set; }

        [DataMember]
        public int FkDrawing { get; set; }

        /// <summary>
        /// Non-nullable, so EF treats the Zone relation as required.
        /// </summary>
        [DataMember]
        public int FkZone { get; set; }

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
        /// Virtual for lazy loading; no attribute pairs it with FkDrawing.
        /// </summary>
        [DataMember]
        public virtual Drawing Drawings { get; set; }

        /// <summary>
        /// ForeignKey names FkZone. Without virtual, this navigation loads only through Include or
        /// an explicit load.
        /// </summary>
        [DataMember]
        [ForeignKey("FkZone")]
        public Zone Zone { get; set; }
    }
}
