/*
 * Maps one row of the database object named VElsBookUsers into a flat record that pairs a user's
 * names and department and group links with booking fields such as access group, book object,
 * selection and unit. The class derives from DbBase and overrides its key and security-group
 * members. It has no logic: every member is an auto-property whose column mapping comes only from
 * its attributes.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using SystemResources;

namespace RaEntityFrameworkContext.Fenvatia.Models.Els {
  [Table("VElsBookUsers")]
  public class VElsBookUser : DbBase {
    /// <summary>
    /// Passes RaTable.None to the DbBase constructor and does nothing else.
    /// </summary>
    public VElsBookUser() : base(RaTable.None) {}
    
    /// <summary>
    /// The inherited Id is the primary key and maps to the PkUserNumber column, so a query on Id
    /// filters on that column.
    /// </summary>
    [Key]
    [DataMember]
    [Column("PkUserNumber")]
    public override   int Id { get; set; }
    
    [DataMember]
    [StringLength(100)]
    public  string FirstName { get; set; }
    
    [DataMember]
    [StringLength(100)]
    public  string LastName { get; set; }
    
    [DataMember] public  int? FkDepartment { get; set; }
    
    [DataMember] public  int? FkUserGroup { get; set; }
    
    [DataMember]
    [StringLength(100)]
    public  string RaStamp { get; set; }
    
    [DataMember] public  int Type { get; set; }
      
    /// <summary>
    /// MaxLength caps the inherited security-group bytes at 32, so a longer array fails
    /// data-annotation validation.
    /// </summary>
    [DataMember]
    [MaxLength(32)]
    public override  byte[] RaSecurityGroups { get; set; }
        
    [DataMember] public  int? FkDEBPriceList { get; set; }
    
    [DataMember] public  int Status { get; set; }
    
    [DataMember] public  int? FkParent { get; set; }
    
    /// <summary>
    /// These dates are nullable, so a row with no start or end date loads as null instead of
    /// failing.
    /// </summary>
    [DataMember] public  DateTime? StartDate { get; set; }
    
    [DataMember] public  DateTime? EndDate { get; set; }
    
    [DataMember] public  int PkAccessGroup { get; set; }
    
    /// <summary>
    /// Access dates are plain text with no length limit, unlike StartDate and EndDate, so nothing
    /// here parses or checks them.
    /// </summary>
    [DataMember] public  string AccessStartDate { get; set; }
    
    [DataMember] public  string AccessEndDate { get; set; }
    
    [DataMember] public  int BookObjectId { get; set; }
    
    [DataMember] public  int SelectionId { get; set; }
    
    [DataMember] public  int RaSystem { get; set; }
    
    [DataMember] public  int Unit { get; set; }
  }
}
