/*
 * Maps one card row of VSABOCards, keyed by PkCardCounter, for Entity Framework and data-contract
 * serialization. The class carries no logic. StringLength and MaxLength limits size the columns
 * and apply to validation, ntext columns hold longer free-form text, and the constructor stamps a
 * fresh RefGuid. Two navigations tie a card to its owning user through FkUserNumber and to its
 * access-group assignments through VWelneviaCardsAccessGroup rows, whose key starts with the card
 * counter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using SystemResources;

namespace RaEntityFrameworkContext.Fenvatia.Models.Welnevia
{
    [Table("VSABOCards")]
    public class VWelneviaCard : DbBase
    {
        /// <summary>
        /// Follows the same pattern as the access group entity: RaTable.Card goes to DbBase and
        /// each new card gets a new RefGuid. A row loaded from the database replaces that value
        /// with its stored one.
        /// </summary>
        public VWelneviaCard() : base(RaTable.Card)
        {
            RefGuid = Guid.NewGuid();
        }

        [Key]
        [DataMember]
        [Column("PkCardCounter")]
        public override int Id { get; set; }

        /// <summary>
        /// Nullable, so a card may exist without an owning user. This value is the key used by the
        /// User navigation.
        /// </summary>
        [DataMember]
        public int? FkUserNumber { get; set; }

        [StringLength(30)]
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int? Type { get; set; }

        [DataMember]
        public int? ParentCard { get; set; }

        [StringLength(40)]
        [DataMember]
        public string CardIdentity { get; set; }

        [DataMember]
        public int? Blocked { get; set; }

        /// <summary>
        /// The column length limits the PIN code to six characters.
        /// </summary>
        [StringLength(6)]
        [DataMember]
        public string PinCode { get; set; }

        [DataMember]
        public int? PinCodeType { get; set; }

        [StringLength(15)]
        [DataMember]
        public string StartDate { get; set; }

        [StringLength(15)]
        [DataMember]
        public string EndDate { get; set; }

        [Column(TypeName = "ntext")]
        [DataMember]
        public string AlarmOff { get; set; }

        [Column(TypeName = "ntext")]
        [DataMember]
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

        [StringLength(30)]
        [DataMember]
        public string UserText { get; set; }

        [DataMember]
        public int? PassCountUpdate { get; set; }

        [DataMember]
        public int? TimeLimitUpdate { get; set; }

        [StringLength(1000)]
        [DataMember]
        public string TimeBookings { get; set; }

        [StringLength(510)]
        [DataMember]
        public string DatePeriods { get; set; }

        [StringLength(100)]
        [DataMember]
        public string RaStamp { get; set; }

        [DataMember]
        public int? AllocStatus { get; set; }

        /// <summary>
        /// Unlike most columns this is a non-nullable int, so a new card writes 0 unless it is set.
        /// </summary>
        [DataMember]
        public int FkBookCardGroup { get; set; }

        [StringLength(40)]
        [DataMember]
        public string RaPkExternal { get; set; }

        [StringLength(255)]
        [DataMember]
        public string PathPhotoFile { get; set; }

        [StringLength(255)]
        [DataMember]
        public string PathLayoutFile { get; set; }


        [StringLength(6)]
        [DataMember]
        public string PhoneShort { get; set; }

        [DataMember]
        public int? PhoneDomain { get; set; }

        [StringLength(16)]
        [DataMember]
        public string PhoneTele { get; set; }

        [StringLength(20)]
        [DataMember]
        public string PhoneTeleAll { get; set; }


        [DataMember]
        public int? PhoneUseExternal { get; set; }


        /// <summary>
        /// Overrides the DbBase member to cap the stored security group bytes at 32.
        /// </summary>
        [MaxLength(32)]
        [DataMember]
        public override byte[] RaSecurityGroups { get; set; }

        [DataMember]
        public int? Disability { get; set; }

        [DataMember]
        public int? BlockRegInfo { get; set; }

        [StringLength(40)]
        [DataMember]
        public string FieldEx1 { get; set; }

        [StringLength(30)]
        [DataMember]
        public string FieldEx2 { get; set; }

        [DataMember]
        public int? FkVisitor { get; set; }

        /// <summary>
        /// FkAccessGroupsVisitor and FkAccessGroups are free ntext strings. They are separate from
        /// the VWelneviaCardsAccessGroup rows and are not constrained by them.
        /// </summary>
        [Column(TypeName = "ntext")]
        [DataMember]
        public string FkAccessGroupsVisitor { get; set; }

        /// <summary>
        /// Binary form of the card identity, at most 16 bytes. Nothing in this class keeps it in
        /// step with the CardIdentity string.
        /// </summary>
        [DataMember]
        [MaxLength(16)]
        public byte[] CardIdentityRaw { get; set; }

        [Column(TypeName = "ntext")]
        [DataMember]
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

        [Column(TypeName = "ntext")]
        [DataMember]
        public string FkAccessGroups { get; set; }

        [StringLength(100)]
        [DataMember]
        public string RefId { get; set; }

        [DataMember]
        public Guid RefGuid { get; set; }

        [StringLength(100)]
        [DataMember]
        public string RefUserRefId { get; set; }

        [DataMember]
        public DateTime? ChangedDate { get; set; }

        [DataMember]
        public string ChangedBy { get; set; }

        [DataMember]
        public DateTime? CreatedDate { get; set; }

        [DataMember]
        public string CreatedBy { get; set; }

        /// <summary>
        /// Stored as a string here, while VWelneviaAccessGroup keeps its CardType as a nullable
        /// int.
        /// </summary>
        [DataMember]
        public string CardType { get; set; }

        /// <summary>
        /// Resolved through FkUserNumber, and it stays null when that number is null.
        /// </summary>
        [DataMember(IsRequired = false)]
        [ForeignKey("FkUserNumber")]
        public VWelneviaUser User { get; set; }

        /// <summary>
        /// The inverse side of VWelneviaCardsAccessGroup.Card. Each element is one access group
        /// assignment of this card.
        /// </summary>
        [DataMember(IsRequired = false)]
        public ICollection<VWelneviaCardsAccessGroup> VWelneviaCardsAccessGroup { get; set; }
    }
}
