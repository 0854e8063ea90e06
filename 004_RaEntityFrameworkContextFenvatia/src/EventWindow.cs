/*
 * Entity Framework entity for a row of EventWindows with a name, numeric type, behavior and AndOr
 * settings, plus the stamp and security columns. EventWindowConnection reaches it through its
 * FkEventWindow navigation.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using SystemResources;

namespace RaEntityFrameworkContext.Fenvatia.Models
{
    [Table("EventWindows")]
    public class EventWindow : DbBase
    {
        public EventWindow() : base(RaTable.EventWindow)
        {
        }
        [DataMember]
        [Key]
        [Column("PkEventWindow")]
        public override int Id { get; set; }
        [DataMember]
        [StringLength(50)]
        public string EventWindowName { get; set; }
        [DataMember]
        public int? EventWindowType { get; set; }
        [DataMember]
        public int? Behavior { get; set; }
        [DataMember]
        [StringLength(100)]
        public string RaStamp { get; set; }
        [DataMember]
        [StringLength(100)]
        public string RaSecurityField { get; set; }
        /// <summary>
        /// The classes that mark this override [NotMapped] do not store it, but here the inherited
        /// security groups are persisted as a binary column capped at 32 bytes.
        /// </summary>
        [DataMember]
        [MaxLength(32)]
        public override byte[] RaSecurityGroups { get; set; }
        [DataMember]
        public int? AndOr { get; set; }
    }
}
