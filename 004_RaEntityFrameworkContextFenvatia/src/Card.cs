/*
 * Maps rows of the Cards table, keyed on PkCardCounter, holding a card's identity, PIN settings,
 * validity dates, access groups, booking, phone and offline status data. The constructor stamps
 * each new instance with a fresh RefGuid; Entity Framework calls that same parameterless
 * constructor when it materializes a row and then overwrites the value with the stored one. The
 * card links to a User, to a required ZBookCardGroup through FkBookCardGroup, and to a collection
 * of AccessGroup entities.
 */
#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using SystemResources;

namespace RaEntityFrameworkContext.Fenvatia.Models
{

    [Table("Cards")]
    public class Card : DbBase
    {
        public Card()
            : base(RaTable.Card)
        {
            // A new Guid per instance means a card created in code has a non-empty RefGuid before
            // it is first saved, while loaded cards replace it with the column value.
            RefGuid = Guid.NewGuid();
        }

        [Key]
        [DataMember]
        [Column("PkCardCounter")]
        public override int Id { get; set; }

        [DataMember]
        public int? FkUserNumber { get; set; }

        [DataMember]
        [StringLength(30)]
        public string Name { get; set; }

        [DataMember]
        public int? Type { get; set; }

        [DataMember]
        public int? ParentCard { get; set; }

        /// <summary>
        /// CardIdentity is limited to 40 characters here, while BookingCard allows 64 for its field
        /// of the same name.
        /// </summary>
        [DataMember]
        [StringLength(40)]
        public string CardIdentity { get; set; }

        [DataMember]
        public int? Blocked { get; set; }

        [DataMember]
        [StringLength(6)]
        public string PinCode { get; set; }

        [DataMember]
        public int? PinCodeType { get; set; }

        /// <summary>
        /// Start and end dates are strings of up to 15 characters, not DateTime columns, so any
        /// parsing or date ordering is left to the code that reads them.
        /// </summary>
        [DataMember]
        [StringLength(15)]
        public string StartDate { get; set; }

        [DataMember]
        [StringLength(15)]
        public string EndDate { get; set; }

        /// <summary>
        /// Access group references are held as unbounded ntext text, separate from the AccessGroups
        /// navigation collection below.
        /// </summary>
        [DataMember]
        [Column(TypeName = "ntext")]
        public string FkAccessGroups { get; set; }

        [DataMember]
        [Column(TypeName = "ntext")]
        public string AlarmOff { get; set; }

        [DataMember]
        [Column(TypeName = "ntext")]
        public string AlarmOn { get; set; }

        [DataMember]
        public int? CardOnly { get; set; }

        [DataMember]
        public int? PinCodeOnly { get; set; }

        [DataMember]
        public int? TwoCardAccess1 { get; set; }

        [DataMember]
        public int? TwoCardAccess2 { get; set; }

        [DataMember]
        public int? Vacation { get; set; }

        [DataMember]
        public int? PassCount { get; set; }

        [DataMember]
        public int? PassAccessGroup { get; set; }

        [DataMember]
        public int? TimeCode { get; set; }

        [DataMember]
        public int? TimeCodeType { get; set; }

        [DataMember]
        public int? TimeLimit { get; set; }

        [DataMember]
        [StringLength(30)]
        public string UserText { get; set; }

        [DataMember]
        public int? PassCountUpdate { get; set; }

        [DataMember]
        public int? TimeLimitUpdate { get; set; }

        [DataMember]
        [StringLength(1000)]
        public string TimeBookings { get; set; }

        [DataMember]
        [StringLength(510)]
        public string DatePeriods { get; set; }

        [DataMember]
        [StringLength(100)]
        public string RaStamp { get; set; }

        [DataMember]
        [StringLength(100)]
        public string RaSecurityField { get; set; }

        [DataMember]
        public int? AllocStatus { get; set; }

        [DataMember]
        [StringLength(16)]
        public string RCleanID { get; set; }

        [DataMember]
        [StringLength(4)]
        public string RCleanORG { get; set; }

        [DataMember]
        [Column(TypeName = "ntext")]
        public string RCleanAccessgroups { get; set; }

        /// <summary>
        /// FkBookCardGroup is a non-nullable int, so each card must reference a book card group; it
        /// is the foreign key named by BookCardGroup's ForeignKey attribute, and a new card starts
        /// with 0.
        /// </summary>
        [DataMember]
        public int FkBookCardGroup { get; set; }

        [DataMember]
        [StringLength(40)]
        public string RaPkExternal { get; set; }

        [DataMember]
        [StringLength(255)]
        public string PathPhotoFile { get; set; }

        [DataMember]
        [StringLength(255)]
        public string PathLayoutFile { get; set; }

        [DataMember]
        [StringLength(6)]
        public string PhoneShort { get; set; }

        [DataMember]
        public int? PhoneDomain { get; set; }

        [DataMember]
        [StringLength(16)]
        public string PhoneTele { get; set; }

        [DataMember]
        [StringLength(20)]
        public string PhoneTeleAll { get; set; }

        [DataMember]
        public int? PhoneUseExternal { get; set; }

        /// <summary>
        /// Stored as binary of at most 32 bytes, unlike BookingCard, where this override is
        /// NotMapped.
        /// </summary>
        [MaxLength(32)]
        [DataMember]
        public override byte[] RaSecurityGroups { get; set; }

        [DataMember]
        public int? Disability { get; set; }

        [DataMember]
        public int? BlockRegInfo { get; set; }

        [DataMember]
        [StringLength(40)]
        public string FieldEx1 { get; set; }

        [DataMember]
        [StringLength(30)]
        public string FieldEx2 { get; set; }

        [DataMember]
        public int? FkVisitor { get; set; }

        [DataMember]
        [Column(TypeName = "ntext")]
        public string FkAccessGroupsVisitor { get; set; }

        /// <summary>
        /// Raw card identity bytes, capped at 16 by MaxLength.
        /// </summary>
        [MaxLength(16)]
        [DataMember]
        public byte[] CardIdentityRaw{ get; set; }

        [DataMember]
        [Column(TypeName = "ntext")]
        public string ReaderAccesses { get; set; }

        [DataMember]
        [StringLength(15)]
        public string OfflineTime { get; set; }

        [DataMember]
        [StringLength(100)]
        public string OfflineStatus { get; set; }

        [DataMember]
        [StringLength(15)]
        public string OfflinePropChanged { get; set; }

        [DataMember]
        [StringLength(20)]
        public string BookType { get; set; }

        [DataMember]
        public int? BookFkBookingCard { get; set; }

        [DataMember]
        [StringLength(100)]
        public string RefId { get; set; }

        [DataMember]
        public string CardType { get; set; }

        [DataMember]
        [StringLength(100)]
        public string RefUserRefId { get; set; }

        /// <summary>
        /// Non-nullable, so a card always carries a RefGuid value; the constructor sets it.
        /// </summary>
        [DataMember]
        public Guid RefGuid { get; set; }

        [DataMember]
        [StringLength(255)]
        public string PanelExtraInformation { get; set; }

        /// <summary>
        /// SortOrder and SelectPinWarn are non-nullable ints that default to 0 on a new card.
        /// </summary>
        [DataMember]
        public int SortOrder { get; set; }

        [DataMember]
        public int SelectPinWarn { get; set; }

        /// <summary>
        /// SelectPinDateTime is the card's only DateTime column and may be null.
        /// </summary>
        [DataMember]
        public DateTime? SelectPinDateTime { get; set; }

        [DataMember]
        [StringLength(50)]
        public string ApiReference { get; set; }

        [DataMember]
        [StringLength(50)]
        public string RegNumber { get; set; }

        /// <summary>
        /// IsRequired = false lets data-contract deserialization accept input where User is absent.
        /// </summary>
        [DataMember(IsRequired = false)]
        public User User { get; set; }

        /// <summary>
        /// BookCardGroup has no DataMember, so it is left out wherever members are picked by that
        /// attribute.
        /// </summary>
        [ForeignKey("FkBookCardGroup")]
        public ZBookCardGroup BookCardGroup { get; set; }

        /// <summary>
        /// As with User, AccessGroups may be missing from serialized input.
        /// </summary>
        [DataMember(IsRequired = false)]
        public ICollection<AccessGroup> AccessGroups { get; set; }
    }
}
