/*
 * Maps each row of the VAdminCards table for Entity Framework, keyed on PkCardCounter. A card is
 * described through its identity, PIN, validity dates, access settings, phone fields, offline
 * state and audit columns. The constructor passes RaTable.CardsAdmin to DbBase and sets a fresh
 * RefGuid. A card points to a VAdminUser through User. It points to access groups in two ways:
 * through the AccessGroups collection and through the ntext FkAccessGroups and
 * FkAccessGroupsVisitor columns, which this class does not keep in step.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using RaEntityFrameworkContext.Fenvatia.Models;
using SystemResources;

namespace RaEntityFrameworkContext.Fenvatia.Models
{
	[Table("VAdminCards")]
	public class VAdminCard : DbBase
	{
		public VAdminCard() : base(RaTable.CardsAdmin)
		{
			// Each new card gets its own Guid. When a card is loaded from the database, the stored
			// value replaces it after construction.
			RefGuid = Guid.NewGuid();
		}

		[Key]
		[DataMember]
		[Column("PkCardCounter")]
		public override int Id { get; set; }

		/// <summary>
		/// This is nullable, so a card can exist without a user number. No ForeignKey attribute in
		/// this class ties it to the User navigation.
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

		[DataMember]
		[StringLength(40)]
		public string CardIdentity { get; set; }

		[DataMember]
		public  int? Blocked { get; set; }

		/// <summary>
		/// StringLength(6) caps the PIN at six characters. Because it is stored as text, leading
		/// zeros are kept.
		/// </summary>
		[DataMember]
		[StringLength(6)]
		public string PinCode { get; set; }

		[DataMember]
		public  int? PinCodeType { get; set; }

		[StringLength(15)]
		[DataMember]
		public string StartDate { get; set; }

		[StringLength(15)]
		[DataMember]
		public string EndDate { get; set; }

		/// <summary>
		/// Access groups also appear here as plain ntext. Changing this text does not change the
		/// AccessGroups collection, and changing the collection does not change the text.
		/// </summary>
		[Column(TypeName = "ntext")]
		[DataMember]
		public string FkAccessGroups { get; set; }

		[Column(TypeName = "ntext")]
		[DataMember]
		public string AlarmOff { get; set; }

		[Column(TypeName = "ntext")]
		[DataMember]
		public string AlarmOn { get; set; }

		[DataMember]
		public  int? CardOnly { get; set; }

		[DataMember]
		public  int? PinCodeOnly { get; set; }

		[DataMember]
		public  int? TwoCardAccess1 { get; set; }

		[DataMember]
		public  int? TwoCardAccess2 { get; set; }

		[DataMember]
		public int? Vacation { get; set; }

		[DataMember]
		public  int? PassCount { get; set; }

		[DataMember]
		public  int? PassAccessGroup { get; set; }

		[DataMember]
		public  int? TimeCode { get; set; }

		[DataMember]
		public  int? TimeCodeType { get; set; }

		[DataMember]
		public  int? TimeLimit { get; set; }

		[StringLength(30)]
		[DataMember]
		public string UserText { get; set; }

		[DataMember]
		public  int? PassCountUpdate { get; set; }

		[DataMember]
		public  int? TimeLimitUpdate { get; set; }

		[StringLength(1000)]
		[DataMember]
		public string TimeBookings { get; set; }

		[StringLength(510)]
		[DataMember]
		public string DatePeriods { get; set; }

		[StringLength(100)]
		[DataMember]
		public string RaStamp { get; set; }

		[StringLength(100)]
		[DataMember]
		public string RaSecurityField { get; set; }

		[DataMember]
		public  int? AllocStatus { get; set; }

		[StringLength(16)]
		[DataMember]
		public  string RCleanID { get; set; }

		[StringLength(4)]
		[DataMember]
		public  string RCleanORG { get; set; }

		[Column(TypeName = "ntext")]
		[DataMember]
		public string RCleanAccessgroups { get; set; }

		/// <summary>
		/// This is plain int, so the column is required and a new card holds 0 here until a book
		/// card group is set.
		/// </summary>
		[DataMember]
		public  int FkBookCardGroup { get; set; }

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

		[MaxLength(32)]
		[DataMember]
		public override byte[] RaSecurityGroups { get; set; }

		[DataMember]
		public int? Disability { get; set; }

		[DataMember]
		public  int? BlockRegInfo { get; set; }

		[StringLength(40)]
		[DataMember]
		public  string FieldEx1 { get; set; }

		[StringLength(30)]
		[DataMember]
		public  string FieldEx2 { get; set; }

		[DataMember]
		public  int? FkVisitor { get; set; }

		[Column(TypeName = "ntext")]
		[DataMember]
		public string FkAccessGroupsVisitor { get; set; }

		/// <summary>
		/// MaxLength(100) limits this field for column size and validation, as StringLength does on
		/// the other fields.
		/// </summary>
		[MaxLength(100)]
		[DataMember]
		public string CardIdentityRaw { get; set; }

		[Column(TypeName = "ntext")]
		[DataMember]
		public string ReaderAccesses { get; set; }

		[StringLength(15)]
		[DataMember]
		public string OfflineTime { get; set; }

		[StringLength(100)]
		[DataMember]
		public string OfflineStatus { get; set; }

		[StringLength(15)]
		[DataMember]
		public string OfflinePropChanged { get; set; }

		[StringLength(20)]
		[DataMember]
		public string BookType { get; set; }

		[DataMember]
		public int? BookFkBookingCard { get; set; }

		[StringLength(100)]
		[DataMember]
		public string RefId { get; set; }

		/// <summary>
		/// CardType is a string here but an int? on VAdminAccessGroup, and it has no length
		/// annotation.
		/// </summary>
		[DataMember]
		public string CardType { get; set; }

		[StringLength(100)]
		[DataMember]
		public string RefUserRefId { get; set; }

		[DataMember]
		public Guid RefGuid { get; set; }

		[StringLength(255)]
		[DataMember]
		public string PanelExtraInformation { get; set; }

		[DataMember]
		public int SortOrder { get; set; }

		[DataMember]
		public int SelectPinWarn { get; set; }

		[DataMember]
		public DateTime? SelectPinDateTime { get; set; }

		[StringLength(50)]
		[DataMember]
		public string ApiReference { get; set; }

		[DataMember]
		public string ChangedBy { get; set; }

		[DataMember]
		public DateTime? ChangedDate { get; set; }

		[DataMember]
		public string CreatedBy { get; set; }

		[DataMember]
		public DateTime? CreatedDate { get; set; }

		/// <summary>
		/// AsciiCard, ShowRegister, PinBlocked and InheritUserAccess are plain int, so they are
		/// required columns and start at 0 on a new card. IsBlocked is nullable and starts as null.
		/// </summary>
		[DataMember]
		public int AsciiCard { get; set; }

		[DataMember]
		public int ShowRegister { get; set; }

		[DataMember]
		public int PinBlocked { get; set; }

		[DataMember]
		public int? IsBlocked { get; set; }

		[DataMember]
		public int InheritUserAccess { get; set; }

		/// <summary>
		/// Both navigations are marked IsRequired = false, so a serialized card may leave them out
		/// when they were not loaded.
		/// </summary>
		[DataMember(IsRequired = false)]
		public VAdminUser User { get; set; }

		[DataMember(IsRequired = false)]
		public ICollection<VAdminAccessGroup> AccessGroups { get; set; }
	}
}
