/*
 * Entity Framework entity for the WebDevice table, holding a device identifier and client
 * information tied to a user number, with a status, an optional lease date and a stamp.
 */
namespace RaEntityFrameworkContext.Fenvatia.Models
{
    using SystemResources;
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Runtime.Serialization;

    [Table("WebDevice")]
    public class WebDevice : DbBase
    {
        public WebDevice() : base(RaTable.WebDevice)
        {
        }

        [Key]
        [DataMember]
        [Column("PkWebDevice")]
        public override int Id { get; set; }

        /// <summary>
        /// Non-nullable, so a row created without setting it stores user number 0.
        /// </summary>
        [DataMember]
        public int FkUser { get; set; }

        [DataMember]
        [MaxLength(100)]
        public string DeviceId { get; set; }

        [DataMember]
        [MaxLength(500)]
        public string ClientInfo { get; set; }

        [DataMember]
        public int Status { get; set; }

        [DataMember]
        public DateTime? LeaseDate { get; set; }

        [DataMember]
        [StringLength(100)]
        public string RaStamp { get; set; }
        
    }
}
