/*
 * Maps one row of VElsBookingRights as flat data on a DbBase subclass. Each row links a user
 * number to a card group, access group, object and selection, along with a validity period.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using SystemResources;

namespace RaEntityFrameworkContext.Fenvatia.Models.Els {
  [Table("VElsBookingRights")]
  public class VElsBookingRight : DbBase {
    public VElsBookingRight() : base(RaTable.None) {}
    
    /// <summary>
    /// The key lives in the CompositeId column. The Pk fields below are plain ints with no key or
    /// foreign-key attributes, so this class configures no relationships.
    /// </summary>
    [Key]
    [DataMember]
    [Column("CompositeId")]
    public override   int Id { get; set; }
    
    [DataMember] public  int PkUserNumber { get; set; }
    
    [DataMember] public  int PkCardGroup { get; set; }
    
    [DataMember] public  int CardType { get; set; }
    
    [DataMember] public  int PkAccessGroup { get; set; }
    
    [DataMember] public  int NumberType { get; set; }
    
    /// <summary>
    /// Start and end dates are text with no length cap.
    /// </summary>
    [DataMember] public  string StartDate { get; set; }
    
    [DataMember] public  string EndDate { get; set; }
    
    [DataMember] public  int ELSAssigned { get; set; }
    
    [DataMember] public  int PkObject { get; set; }
    
    [DataMember] public  int SelectionId { get; set; }
    
    [DataMember] public  int RaSystem { get; set; }
    
    [DataMember] public  int Unit { get; set; }
  }
}
