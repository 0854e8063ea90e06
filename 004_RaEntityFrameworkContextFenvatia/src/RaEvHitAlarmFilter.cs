/*
 * Links one Event row to an optional AlarmFilter row through the RaEvHitAlarmFilter table,
 * exposing both the raw keys and the navigation objects they resolve to.
 */
namespace RaEntityFrameworkContext.Fenvatia.Models
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Runtime.Serialization;
    using SystemResources;

    [Table("RaEvHitAlarmFilter")]
    public class RaEvHitAlarmFilter : DbBase
    {
        public RaEvHitAlarmFilter() : base(RaTable.RaEvHitAlarmFilter) { }

        [DataMember]
        [Key]
        [Column("Number")]
        public override int Id { get; set; }

        [DataMember]
        public int FkEvent { get; set; }

        /// <summary>
        /// Nullable, so a row may hold an event with no alarm filter; FkEvent is a non-nullable
        /// int, which makes the Event link required.
        /// </summary>
        [DataMember]
        public int? FkAlarmFilter { get; set; }

        [DataMember]
        [NotMapped]
        public override byte[] RaSecurityGroups { get; set; }

        [DataMember]
        [ForeignKey("FkEvent")]
        public Event Event { get; set; }

        [DataMember]
        [ForeignKey("FkAlarmFilter")]
        public AlarmFilter AlarmFilter { get; set; }
    }
}
