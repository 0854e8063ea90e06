/*
 * Maps one row of VElsBookingSchedules: a time slot for a selection on a day number, with an
 * optional extra schedule date and a bookable value, keyed by CompositeId.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using SystemResources;

namespace RaEntityFrameworkContext.Fenvatia.Models.Els {
  [Table("VElsBookingSchedules")]
  public class VElsBookingSchedule : DbBase {
    public VElsBookingSchedule() : base(RaTable.None) {}
    
    [Key]
    [DataMember]
    [Column("CompositeId")]
    public override   int Id { get; set; }
    
    [DataMember] public  int ExtraSchedule { get; set; }
    
    [DataMember] public  string ExtraDate { get; set; }
    
    [DataMember] public  int PkSelection { get; set; }
    
    [DataMember] public  int DayNumber { get; set; }
    
    [DataMember] public  int SlotIndex { get; set; }
    
    /// <summary>
    /// Hours and minutes are separate integers, so a slot from 8:30 to 9:15 is stored as StartHour
    /// 8, StartMin 30, EndHour 9 and EndMin 15.
    /// </summary>
    [DataMember] public  int StartHour { get; set; }
    
    [DataMember] public  int StartMin { get; set; }
    
    [DataMember] public  int EndHour { get; set; }
    
    [DataMember] public  int EndMin { get; set; }
    
    [DataMember] public  int Bookable { get; set; }
  }
}
