/*
 * Maps rows of VUserTimeCode: a per-user time code tied to a unit and a card. It holds a validity
 * window, a use count, a PIN code, a token and smallint option flags. Unlike most entities here,
 * its key columns, count and flags are non-nullable, so a null in any of them fails when EF
 * materializes the row.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;

namespace RaEntityFrameworkContext.Fenvatia.Models
{
	[Table("VUserTimeCode")]
	public class VUserTimeCode : DbBase
	{
		/// <summary>
		/// Passes RaTable.User, the same value VUserTimeCodeAccess, VUserWebDevice and VUserWebUser
		/// pass.
		/// </summary>
		public VUserTimeCode() : base(SystemResources.RaTable.User) { }

		[Key]
		[DataMember]
		[Column("PkTimeCode")]
		public override int Id { get; set; }

		[DataMember] public int FkUnit { get; set; }
		[DataMember] public int FkUser { get; set; }
		[DataMember] public int FkCard { get; set; }
		[DataMember] public Int16 Type { get; set; }
		[DataMember] public Int16 Status { get; set; }
		/// <summary>
		/// Only the two window bounds are nullable, so either may read back as null; Count cannot.
		/// </summary>
		[DataMember] public DateTime? TimeStart { get; set; }		[DataMember] public DateTime? TimeEnd { get; set; }		[DataMember] public int Count { get; set; }
		[DataMember] public Int16 DoorUnlocked { get; set; }
		[DataMember] public Int16 EnableCode { get; set; }
		[DataMember] public Int16 FollowCard { get; set; }
		[DataMember] public Int16 OnlyOnce { get; set; }
		[DataMember] public Int16 Disability { get; set; }
		/// <summary>
		/// PinCode, Token and Description carry no length attribute here.
		/// </summary>
		[DataMember] public string PinCode { get; set; }
		[DataMember] public string Token { get; set; }
		[DataMember] public string Description { get; set; }

		[MaxLength(32)]
		[DataMember]
		public override byte[] RaSecurityGroups { get; set; }
	}
}
