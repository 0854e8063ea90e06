/*
 * Maps one row of VElsCards, keyed by PkCardCounter. Each row holds a card's identity, PIN,
 * validity, alarm, phone, offline, booking and reference fields. The constructor gives each new
 * instance a fresh RefGuid; when Entity Framework loads a row, it runs that constructor and then
 * sets properties from the columns, so the stored RefGuid replaces the generated one. Two
 * navigation properties reach the user and the book card group, and only the second is tied to a
 * named key property, FkBookCardGroup. Apart from the constructor, the class only carries data.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using SystemResources;

namespace RaEntityFrameworkContext.Fenvatia.Models.Els {
  [Table("VElsCards")]
  public class VElsCard : DbBase {
    /// <summary>
    /// Guid.NewGuid gives a random value per instance, so each card created in code starts with its
    /// own RefGuid instead of Guid.Empty.
    /// </summary>
    public VElsCard() : base(RaTable.None) => RefGuid = Guid.NewGuid();
    
    /// <summary>
    /// The inherited Id is the key and maps to PkCardCounter.
    /// </summary>
    [Key]
    [DataMember]
    [Column("PkCardCounter")]
    public override   int Id { get; set; }
    
    [DataMember] public  int? FkUserNumber { get; set; }
    
    [DataMember]
    [StringLength(30)]
    public  string Name { get; set; }
    
    /// <summary>
    /// Most scalar columns here are nullable ints, so a missing value reads as null.
    /// FkBookCardGroup, SortOrder, SelectPinWarn, HasPanel and HasBooking are not nullable and need
    /// a value in every row.
    /// </summary>
    [DataMember] public  int? Type { get; set; }
    
    [DataMember] public  int? ParentCard { get; set; }
    
    [DataMember]
    [StringLength(40)]
    public  string CardIdentity { get; set; }
    
    [DataMember] public  int? Blocked { get; set; }
    
    /// <summary>
    /// StringLength(6) limits the PIN text to six characters, and a seven-character value fails
    /// data-annotation validation.
    /// </summary>
    [DataMember]
    [StringLength(6)]
    public  string PinCode { get; set; }
    
    [DataMember] public  int? PinCodeType { get; set; }
    
    /// <summary>
    /// Start and end dates are text of at most 15 characters, not DateTime, so nothing here parses
    /// them.
    /// </summary>
    [DataMember]
    [StringLength(15)]
    public  string StartDate { get; set; }
    
    [DataMember]
    [StringLength(15)]
    public  string EndDate { get; set; }
    
    /// <summary>
    /// The ntext type maps the value to an unbounded SQL Server text column, which is why no
    /// StringLength is given.
    /// </summary>
    [DataMember]
    [Column(TypeName = "ntext")]
    public  string AlarmOff { get; set; }
    
    [DataMember]
    [Column(TypeName = "ntext")]
    public  string AlarmOn { get; set; }
    
    [DataMember] public  int? CardOnly { get; set; }
    
    [DataMember] public  int? PinCodeOnly { get; set; }
    
    [DataMember] public  int? TwoCardAccess1 { get; set; }
    
    [DataMember] public  int? TwoCardAccess2 { get; set; }
    
    [DataMember] public  int? Vacation { get; set; }
    
    [DataMember] public  int? PassCount { get; set; }
    
    [DataMember] public  int? PassAccessGroup { get; set; }
    
    [DataMember] public  int? TimeCode { get; set; }
    
    [DataMember] public  int? TimeCodeType { get; set; }
    
    [DataMember] public  int? TimeLimit { get; set; }
    
    [DataMember]
    [StringLength(30)]
    public  string UserText { get; set; }
    
    [DataMember] public  int? PassCountUpdate { get; set; }
    
    [DataMember] public  int? TimeLimitUpdate { get; set; }
    
    /// <summary>
    /// Time bookings and date periods are held as single strings of up to 1000 and 510 characters,
    /// and the class does not split or check their content.
    /// </summary>
    [DataMember]
    [StringLength(1000)]
    public  string TimeBookings { get; set; }
    
    [DataMember]
    [StringLength(510)]
    public  string DatePeriods { get; set; }
    
    [DataMember]
    [StringLength(100)]
    public  string RaStamp { get; set; }
    
    [DataMember] public  int? AllocStatus { get; set; }
    
    /// <summary>
    /// This is the key property named by the ForeignKey attribute on BookCardGroup; because it is
    /// non-nullable, every card must point at a book card group row.
    /// </summary>
    [DataMember] public  int FkBookCardGroup { get; set; }
    
    [DataMember]
    [StringLength(40)]
    public  string RaPkExternal { get; set; }
    
    [DataMember]
    [StringLength(255)]
    public  string PathPhotoFile { get; set; }
    
    [DataMember]
    [StringLength(255)]
    public  string PathLayoutFile { get; set; }
    
    [DataMember]
    [StringLength(6)]
    public  string PhoneShort { get; set; }
    
    [DataMember] public  int? PhoneDomain { get; set; }
    
    [DataMember]
    [StringLength(16)]
    public  string PhoneTele { get; set; }
    
    [DataMember]
    [StringLength(20)]
    public  string PhoneTeleAll { get; set; }
    
    [DataMember] public  int? PhoneUseExternal { get; set; }
      
    /// <summary>
    /// The inherited security-group bytes are capped at 32.
    /// </summary>
    [DataMember]
    [MaxLength(32)]
    public override  byte[] RaSecurityGroups { get; set; }
        
    [DataMember] public  int? Disability { get; set; }
    
    [DataMember] public  int? BlockRegInfo { get; set; }
    
    [DataMember]
    [StringLength(40)]
    public  string FieldEx1 { get; set; }
    
    [DataMember]
    [StringLength(30)]
    public  string FieldEx2 { get; set; }
    
    [DataMember] public  int? FkVisitor { get; set; }
    
    [DataMember]
    [Column(TypeName = "ntext")]
    public  string FkAccessGroupsVisitor { get; set; }
    
    /// <summary>
    /// Raw card identity bytes are limited to 16, separate from the 40-character CardIdentity text.
    /// </summary>
    [DataMember]
    [MaxLength(16)]
    public  byte[] CardIdentityRaw { get; set; }
    
    [DataMember]
    [Column(TypeName = "ntext")]
    public  string ReaderAccesses { get; set; }
    
    [DataMember]
    [StringLength(15)]
    public  string OfflineTime { get; set; }
    
    [DataMember]
    [StringLength(100)]
    public  string OfflineStatus { get; set; }
    
    [DataMember]
    [StringLength(15)]
    public  string OfflinePropChanged { get; set; }
    
    [DataMember]
    [StringLength(20)]
    public  string BookType { get; set; }
    
    [DataMember] public  int? BookFkBookingCard { get; set; }
    
    [DataMember]
    [Column(TypeName = "ntext")]
    public  string FkAccessGroups { get; set; }
    
    [DataMember]
    [StringLength(100)]
    public  string RefId { get; set; }
    
    /// <summary>
    /// A non-nullable Guid column whose value comes from the constructor for new cards and from the
    /// stored column for loaded ones.
    /// </summary>
    [DataMember]
    public  Guid RefGuid { get; set; }
    
    [DataMember]
    [StringLength(100)]
    public  string RefUserRefId { get; set; }

    [StringLength(255)]
    [DataMember]
    public  string CardType { get; set; }
    
    [StringLength(255)]
    [DataMember]
    public  string PanelExtraInformation { get; set; }

    [DataMember]
    public  int SortOrder { get; set; }
    
    [DataMember]
    public  int SelectPinWarn { get; set; }
    
    [DataMember]
    public  DateTime? SelectPinDateTime { get; set; }
    
    [DataMember]
    [StringLength(50)]
    public  string ApiReference { get; set; }
    
    [DataMember]
    [StringLength(50)]
    public  string RegNumber { get; set; }
    
    [DataMember]
    public  int HasPanel { get; set; }
    
    [DataMember]
    public  int HasBooking { get; set; }

    #region Navigation Properties

    /// <summary>
    /// IsRequired = false lets a serialized card omit the user, which then stays null.
    /// </summary>
    [DataMember(IsRequired = false)] 
    public VElsUser User { get; set; }

    /// <summary>
    /// ForeignKey ties this navigation to FkBookCardGroup, so that property holds the key of the
    /// related group row.
    /// </summary>
    [ForeignKey("FkBookCardGroup")]
    public ZBookCardGroup BookCardGroup { get; set; }

    #endregion
  }
}
