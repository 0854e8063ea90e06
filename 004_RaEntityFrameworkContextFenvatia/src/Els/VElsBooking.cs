/*
 * Maps one row of VElsBookings into a single flat record keyed by the Number column. The record
 * combines slot, state and card-group fields with object, selection, user-name and validity
 * fields. Like the other Els types it only carries data: it derives from DbBase, overrides Id and
 * adds no behavior beyond attributes.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using SystemResources;

namespace RaEntityFrameworkContext.Fenvatia.Models.Els {
  [Table("VElsBookings")]
  public class VElsBooking : DbBase {
    public VElsBooking() : base(RaTable.None) {}
    
    /// <summary>
    /// Id is stored in the Number column, and every other member maps to a column of the same name.
    /// </summary>
    [Key]
    [DataMember]
    [Column("Number")]
    public override   int Id { get; set; }
    
    /// <summary>
    /// The booking date is text, not DateTime, so ordering or comparing by it follows string order
    /// rather than calendar order.
    /// </summary>
    [DataMember] public  string BookDate { get; set; }
    
    /// <summary>
    /// Non-nullable int columns like this one must hold a value in every row, and a NULL in the
    /// source fails when the row is materialized.
    /// </summary>
    [DataMember] public  int SlotIndex { get; set; }
    
    [DataMember] public  int Bits { get; set; }
    
    [DataMember] public  int State { get; set; }
    
    [DataMember] public  int FkCardGroup { get; set; }
    
    [DataMember] public  int PkObject { get; set; }
    
    [DataMember] public  string ObjectName { get; set; }
    
    [DataMember] public  int FkConNr { get; set; }
    
    [DataMember] public  int FkDEBPriceList { get; set; }
    
    [DataMember] public  int PkSelection { get; set; }
    
    [DataMember] public  string SelectionName { get; set; }
    
    [DataMember] public  int RaSystem { get; set; }
    
    [DataMember] public  string CardGroupName { get; set; }
    
    [DataMember] public  int Unit { get; set; }
    
    [DataMember] public  int PkUserNumber { get; set; }
    
    [DataMember] public  int Status { get; set; }
    
    /// <summary>
    /// Unlike BookDate, the user's validity period is a nullable DateTime.
    /// </summary>
    [DataMember] public  DateTime? StartDate { get; set; }
    
    [DataMember] public  DateTime? EndDate { get; set; }
    
    [DataMember] public  int Type { get; set; }
    
    [DataMember] public  string FirstName { get; set; }
    
    [DataMember] public  string LastName { get; set; }
  }
}
