/*
 * Entity Framework entity that attaches an item to an event window. FkEventWindow selects the
 * window through a navigation, while FkItem and ItemType are stored as plain integers with no
 * navigation. It also carries the stamp and security columns.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using SystemResources;

namespace RaEntityFrameworkContext.Fenvatia.Models
{
    [Table("EventWindowConnections")]
    public class EventWindowConnection : DbBase
    {
        public EventWindowConnection() : base(RaTable.EventWindowConnection)
        {
        }
        [DataMember]
        [Key]
        [Column("PkEventWindowConnection")]
        public override int Id { get; set; }
        [DataMember]
        public int? FkEventWindow { get; set; }
        [DataMember]
        public int? FkItem { get; set; }
        [DataMember]
        public int? ItemType { get; set; }
        [DataMember]
        [StringLength(100)]
        public string RaStamp { get; set; }
        [DataMember]
        [StringLength(100)]
        public string RaSecurityField { get; set; }
        [DataMember]
        [MaxLength(32)]
        public override byte[] RaSecurityGroups { get; set; }

        /// <summary>
        /// This navigation has no [DataMember], although the scalar columns do. ForeignKey binds it
        /// to the nullable FkEventWindow, so a connection row can exist without a window.
        /// </summary>
        [ForeignKey(nameof(FkEventWindow))]
        public EventWindow EventWindow { get; set; }

    }
}
