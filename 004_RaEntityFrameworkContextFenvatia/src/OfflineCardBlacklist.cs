/*
 * Maps the OfflineCardsBlacklist table, one entry per blacklisted card. An entry holds a number
 * and reason code, a text stamp, and the card's type. It stores the card's identity twice: as text
 * of up to 40 characters and as raw bytes of up to 16. It also holds an offline time limit, ntext
 * owner details and comments. FkCardCounter optionally ties the entry to a Card row, which can be
 * loaded through Card.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using SystemResources;

namespace RaEntityFrameworkContext.Fenvatia.Models
{
	[Table("OfflineCardsBlacklist")]
	public class OfflineCardBlacklist : DbBase
	{
		#region --- CONSTRUCTOR ---
		public OfflineCardBlacklist() : base(RaTable.OffLineCardBlackList) { }
		#endregion

		[DataMember]
		[Key]
		[Column("PkOfflineCardsBlacklist")]
		public override int Id { get; set; }

		[DataMember]
		public int? FkCardCounter { get; set; }

		[DataMember]
		public int? BlacklistNumber { get; set; }

		[DataMember]
		public int? BlacklistReason { get; set; }

		[DataMember]
		[StringLength(15)]
		public string BlacklistStamp { get; set; }

		[DataMember]
		public int? CardType { get; set; }

		[DataMember]
		[StringLength(40)]
		public string CardIdentity { get; set; }

		/// <summary>
		/// MaxLength(16) sizes the stored binary column to 16 bytes, so longer arrays do not fit.
		/// </summary>
		[DataMember]
		[MaxLength(16)]
		public byte[] CardIdentityRaw { get; set; }
		
		/// <summary>
		/// Kept as 15-character text, not a DateTime, like BlacklistStamp.
		/// </summary>
		[DataMember]
		[StringLength(15)]
		public string OfflineTimeLimit { get; set; }

		[DataMember]
		[Column(TypeName = "ntext")]
		public string OwnerInfo { get; set; }

		[DataMember]
		[StringLength(250)]
		public string Comments { get; set; }

		[DataMember]
		[MaxLength(32)]
		public override byte[] RaSecurityGroups { get; set; }

		[DataMember]
		[StringLength(100)]
		public string RaStamp { get; set; }

		#region --- REF ---
		[DataMember]
		[ForeignKey("FkCardCounter")]
		public Card Card { get; set; }
		#endregion

	}
}
