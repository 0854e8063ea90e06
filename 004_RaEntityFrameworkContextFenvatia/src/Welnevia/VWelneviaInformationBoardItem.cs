/*
 * Maps one row of VSABOInformationBoardItem, a card shown for an object together with the holder's
 * name, phone, access group, ordering and audit fields. Its key is composite: the inherited Id in
 * the CardId column plus ObjectNumber. The same card id may repeat across objects, but each pair
 * is unique.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using SystemResources;

namespace RaEntityFrameworkContext.Fenvatia.Models.Welnevia {
  [Table("VSABOInformationBoardItem")]
  public class VWelneviaInformationBoardItem : DbBase {
    public VWelneviaInformationBoardItem() : base(RaTable.None) {}
        
    /// <summary>
    /// Column Order 0 makes CardId the first part of the composite key. DatabaseGenerated None
    /// means the application supplies the value rather than the database generating it.
    /// </summary>
    [DataMember]
    [Key]
    [Column("CardId", Order = 0)]
    [DatabaseGenerated(DatabaseGeneratedOption.None)]
    public override  int Id { get; set; }
    
    [DataMember] 
    public  string FirstName { get; set; }
    
    [DataMember] 
    public  string LastName { get; set; }
    
    [DataMember] 
    public  int CardType { get; set; }
    
    [DataMember] 
    public  string Phone { get; set; }
    
    /// <summary>
    /// Order 1 makes ObjectNumber the second key part, so a key lookup needs both values, for
    /// example CardId 12 with ObjectNumber 3.
    /// </summary>
    [DataMember]
    [Key]
    [Column("ObjectNumber", Order = 1)]
    public  int ObjectNumber { get; set; }
        
    [DataMember]
    [StringLength(100)]
    public  string RaStamp { get; set; }
      
    /// <summary>
    /// This override has no MaxLength, unlike the other types, so the byte array is not
    /// size-limited by this class.
    /// </summary>
    [DataMember]
    public override  byte[] RaSecurityGroups { get; set; }
    
    [DataMember] 
    public  string AccessGroupName { get; set; }
    
    [DataMember] 
    public  DateTime? ChangedDate { get; set; }
    
    [DataMember] 
    public  string ChangedBy { get; set; }
    
    [DataMember] 
    public  DateTime? CreatedDate { get; set; }
    
    [DataMember] 
    public  string CreatedBy { get; set; }
    
    [DataMember] 
    public  int AccessGroupType { get; set; }
    
    [DataMember] 
    public  Guid? CardGuid { get; set; }
    
    [DataMember] 
    public  Guid? AccessGroupGuid { get; set; }
    
    [DataMember] 
    public  string PanelExtraInformation { get; set; }
    
    /// <summary>
    /// SortOrder is nullable here but non-nullable on the Els card type, so a row without it loads
    /// as null.
    /// </summary>
    [DataMember] 
    public  int? SortOrder { get; set; }
  }
}
