/*
 * Maps rows of the Cameras table, keyed on PkId, holding each camera's address, port, free-form
 * options and stamp and security fields.
 */
#pragma warning disable 1591

using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using SystemResources;

namespace RaEntityFrameworkContext.Fenvatia.Models
{

    [Table("Cameras")]
    public class Camera : DbBase
    {
        public Camera()
            : base(RaTable.Camera)
        { }

        [DataMember]
        [Key]
        [Column("PkId")]
        public override int Id { get; set; }

        [DataMember]
        [StringLength(30)]
        public string Name { get; set; }

        [DataMember]
        public int? Type { get; set; }

        [DataMember]
        [StringLength(50)]
        public string IPAddress { get; set; }

        [DataMember]
        public int? Port { get; set; }

        /// <summary>
        /// The ntext type gives Options no length cap, unlike the StringLength-bounded columns.
        /// </summary>
        [DataMember]
        [Column(TypeName = "ntext")]
        public string Options { get; set; }

        [DataMember]
        public int? FkParent { get; set; }

        [DataMember]
        [StringLength(100)]
        public string RaStamp { get; set; }

        [DataMember]
        [StringLength(100)]
        public string RaSecurityField { get; set; }

        [DataMember]
        [StringLength(100)]
        public string CameraId { get; set; }

        /// <summary>
        /// Here RaSecurityGroups is stored, limited to 32 bytes, rather than excluded as on the
        /// booking entities.
        /// </summary>
        [DataMember]
        [MaxLength(32)]
        public override byte[] RaSecurityGroups { get; set; }

        /// <summary>
        /// Active is a non-nullable int, so a new camera starts at 0 unless it is set.
        /// </summary>
        [DataMember]
        public int Active { get; set; }

        /// <summary>
        /// With no length attribute, URL is mapped with the provider's default unbounded string
        /// size.
        /// </summary>
        [DataMember]
        public string URL { get; set; }
    }
}
