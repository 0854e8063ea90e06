/*
 * Maps one row of VSABOUsers, keyed by PkUserNumber. Each row holds a person's contact details,
 * employment, department and group links, custom fields, validity period, audit fields and
 * reference identifiers. The constructor gives each new instance a fresh RefGuid, which Entity
 * Framework overwrites with the stored value when it loads a row. A Cards collection exposes
 * related VWelneviaCard rows as a navigation property. Beyond the constructor, the class holds no
 * logic.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Security.AccessControl;
using SystemResources;

namespace RaEntityFrameworkContext.Fenvatia.Models.Welnevia {
  [Table("VSABOUsers")]
  public class VWelneviaUser : DbBase {
    /// <summary>
    /// Starting from a new Guid means a user built in code has a distinct RefGuid instead of
    /// Guid.Empty before it is saved.
    /// </summary>
    public VWelneviaUser() : base(RaTable.None) => RefGuid = Guid.NewGuid();

    /// <summary>
    /// The inherited Id is the key and maps to PkUserNumber.
    /// </summary>
    [Key]
    [DataMember]
    [Column("PkUserNumber")]
    public override  int Id { get; set; }
    
    /// <summary>
    /// Length caps differ between fields: FirstName allows 40 and LastName 30. A 35-character last
    /// name fails validation, while the same length passes as a first name.
    /// </summary>
    [DataMember]
    [StringLength(40)]
    public  string FirstName { get; set; }
    
    [DataMember]
    [StringLength(30)]
    public  string LastName { get; set; }
    
    [DataMember]
    [StringLength(40)]
    public  string Address { get; set; }
    
    [DataMember]
    [StringLength(30)]
    public  string City { get; set; }
    
    [DataMember]
    [StringLength(30)]
    public  string PostalCode { get; set; }
    
    [DataMember]
    [StringLength(30)]
    public  string Phone1 { get; set; }
    
    [DataMember]
    [StringLength(30)]
    public  string Phone2 { get; set; }
    
    [DataMember]
    [StringLength(30)]
    public  string Phone3 { get; set; }
    
    [DataMember]
    public  int? PhoneConnectionNumber { get; set; }
    
    [DataMember]
    [StringLength(50)]
    public  string PhoneConnectionText { get; set; }
    
    [DataMember]
    [StringLength(255)]
    public  string PathPhotoFile { get; set; }
    
    [DataMember]
    [StringLength(60)]
    public  string Email { get; set; }
    
    [DataMember]
    public  int? EmploymentNumber { get; set; }
    
    [DataMember]
    [StringLength(30)]
    public  string EmploymentText { get; set; }
    
    [DataMember]
    public  int? FkDepartment { get; set; }
    
    [DataMember]
    public  int? FkUserGroup { get; set; }
    
    /// <summary>
    /// Extra and several later strings have no StringLength, so their length is bounded only by the
    /// database column.
    /// </summary>
    [DataMember]
    public  string Extra { get; set; }
    
    [DataMember]
    public  int? CardAmount { get; set; }
    
    [DataMember]
    [StringLength(30)]
    public  string CustomField1 { get; set; }
    
    [DataMember]
    [StringLength(30)]
    public  string CustomField2 { get; set; }
    
    [DataMember]
    [StringLength(30)]
    public  string CustomField3 { get; set; }
    
    [DataMember]
    [StringLength(30)]
    public  string CustomField4 { get; set; }
    
    [DataMember]
    [StringLength(30)]
    public  string CustomField5 { get; set; }
    
    [DataMember]
    [StringLength(100)]
    public  string RaStamp { get; set; }
    
    [DataMember]
    [StringLength(40)]
    public  string RaPkExternal { get; set; }
    
    /// <summary>
    /// Type and Status are non-nullable, so every row needs a value; most other numeric fields in
    /// this class are nullable.
    /// </summary>
    [DataMember]
    public  int Type { get; set; }
    
    [DataMember]
    [StringLength(100)]
    public  string WebPassword { get; set; }
      
    /// <summary>
    /// Capped at 32 bytes, like the security groups on the Els types.
    /// </summary>
    [DataMember]
    [MaxLength(32)]
    public override  byte[] RaSecurityGroups { get; set; }
        
    [DataMember]
    public  int? FkDEBPriceList { get; set; }
    
    /// <summary>
    /// A nullable double, with no rounding or currency handling applied here.
    /// </summary>
    [DataMember]
    public  double? DebFreeSum { get; set; }
    
    [DataMember]
    public  int? FkFloor { get; set; }
    
    [DataMember]
    public  int? FkFolder { get; set; }
    
    [DataMember]
    public  int? IsPOC { get; set; }
    
    /// <summary>
    /// Start and end are nullable DateTime, unlike the text dates on the Els card type, so missing
    /// dates load as null.
    /// </summary>
    [DataMember]
    public  DateTime? StartDate { get; set; }
    
    [DataMember]
    public  DateTime? EndDate { get; set; }
    
    [DataMember]
    public  int Status { get; set; }
    
    [DataMember]
    public  int? FkParent { get; set; }
    
    /// <summary>
    /// Change and creation times and users are plain properties, and nothing in this class fills
    /// them.
    /// </summary>
    [DataMember]
    public  DateTime? ChangedDate { get; set; }
    
    [DataMember]
    public  string ChangedBy { get; set; }
    
    [DataMember]
    public  DateTime? CreatedDate { get; set; }
    
    [DataMember]
    public  string CreatedBy { get; set; }
    
    [DataMember]
    [StringLength(100)]
    public  string RefId { get; set; }
    
    /// <summary>
    /// A required Guid column; the constructor value stands until a loaded or assigned value
    /// replaces it.
    /// </summary>
    [DataMember]
    public  Guid RefGuid { get; set; }
    
    [DataMember]
    public  string Reference { get; set; }
    
    [DataMember]
    public  string Web { get; set; }
    
    [DataMember]
    public  string ClassType { get; set; }
    
    [DataMember]
    public  string Ssn { get; set; }
    
    [DataMember]
    public  string OrgIdCode { get; set; }
    
    /// <summary>
    /// IsRequired = false lets a serialized user omit Cards. The collection is not created in the
    /// constructor, so it stays null until it is loaded or assigned.
    /// </summary>
    [DataMember(IsRequired = false)]
    public ICollection<VWelneviaCard> Cards { get; set; }
  }
}
