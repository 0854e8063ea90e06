/*
 * Entity Framework entity that links an administrator to an event window, with a bit mask and a
 * ShowAsTab value for each link. FkAdmin is bound to the RaAdministrator navigation. FkEventWindow
 * is a plain nullable key with no navigation in this class.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using SystemResources;

namespace RaEntityFrameworkContext.Fenvatia.Models
{
    /// <summary>
    /// The table name comes from nameof, so renaming the class also changes the table it maps to.
    /// </summary>
    [Table(nameof(EventWindowAdminRef))]
    public class EventWindowAdminRef : DbBase
    {
        public EventWindowAdminRef() : base(RaTable.EventWindowAdminRef)
        {
        }
        [DataMember]
        [Key]
        [Column("PkEventWindowAdminRef")]
        public override int Id { get; set; }
        [DataMember]
        public int? FkAdmin { get; set; }
        [DataMember]
        public int? FkEventWindow { get; set; }
        [DataMember]
        public int? BitMask { get; set; }
        [DataMember]
        [StringLength(100)]
        public string RaStamp { get; set; }
        [DataMember]
        [StringLength(100)]
        public string RaSecurityField { get; set; }
        [DataMember]
        [MaxLength(32)]
        public override byte[] RaSecurityGroups { get; set; }
        [DataMember]
        public int? ShowAsTab { get; set; }
        /// <summary>
        /// ForeignKey ties this navigation to FkAdmin. Because FkAdmin is nullable, the link is
        /// optional, and RaAdministrator is null when no administrator is set or the navigation was
        /// not loaded.
        /// </summary>
        [DataMember]
        [ForeignKey(nameof(FkAdmin))]
        public RaAdministrator RaAdministrator { get; set; }
    }
}
