/*
 * Maps one row of the DrawingAttendanceAreas table to an Entity Framework entity that ties an
 * attendance area to a drawing. The attributes set each column's name, length and type, and the
 * constructor hands DbBase this entity's table identifier.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using SystemResources;

namespace RaEntityFrameworkContext.Fenvatia.Models
{
    [Table("DrawingAttendanceAreas")]
    public class DrawingAttendanceArea : DbBase
    {
        /// <summary>
        /// Passes DbBase the table identifier, an integer cast to RaTable; each entity class here
        /// passes its own value the same way.
        /// </summary>
        public DrawingAttendanceArea() : base((RaTable) 76)
        {
        }

        [DataMember]
        [Key]
        [Column("PkDrawingAttendanceArea")]
        public override int Id { get; set; }

        [DataMember]
        public int FkDrawing { get; set; }

        [DataMember]
        public int FkAttendanceAreas { get; set; }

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
        /// Virtual, so a lazy-loading proxy can fetch the drawing on first access when lazy loading
        /// is on; no attribute ties it to FkDrawing here.
        /// </summary>
        [DataMember]
        public virtual Drawing Drawings { get; set; }
    }
}
