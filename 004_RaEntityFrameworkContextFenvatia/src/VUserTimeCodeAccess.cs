/*
 * Maps rows of VUserTimeCodeAccess: one access entry that brings together a user, unit, card and
 * time code. It holds access number and type, Times text, unit type, keyboard state, boolean
 * option flags and time-code limits. Every int and bool is non-nullable, so a null in those
 * columns fails on load.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;

namespace RaEntityFrameworkContext.Fenvatia.Models
{
	[Table("VUserTimeCodeAccess")]
	public class VUserTimeCodeAccess : DbBase
	{
		public VUserTimeCodeAccess() : base(SystemResources.RaTable.User) { }

		/// <summary>
		/// EF tracks rows by this single CompositeId value. Two rows sharing a CompositeId would be
		/// treated as the same entity, even when their PkUserNumber or PkUnitNumber differ.
		/// </summary>
		[Key]
		[DataMember]
		[Column("CompositeId")]
		public override int Id { get; set; }

		[DataMember] public int PkUserNumber { get; set; }		[DataMember] public int PkUnitNumber { get; set; }		[DataMember] public int RaSystem { get; set; }		[DataMember] public int AccessNumber { get; set; }		[DataMember] public int AccessType { get; set; }		[DataMember] public string Times { get; set; }		[DataMember] public int PkCardCounter { get; set; }		[DataMember] public string CardName { get; set; }

		[MaxLength(32)]
		[DataMember]
		public override byte[] RaSecurityGroups { get; set; }

		/// <summary>
		/// The option flags are bool here but Int16 in VUserTimeCode. Copying between the two
		/// classes needs an explicit conversion, such as value != 0.
		/// </summary>
		[DataMember] public string UnitType { get; set; }		[DataMember] public int KeyboardActive { get; set; }		[DataMember] public bool Disability { get; set; }		[DataMember] public bool DoorUnlocked { get; set; }		[DataMember] public bool EnableCode { get; set; }		[DataMember] public bool FollowCard { get; set; }		[DataMember] public bool OnlyOnce { get; set; }		[DataMember] public int TimeCode { get; set; }		[DataMember] public int TimeCodesLeft { get; set; }		[DataMember] public int MaxTimeCodeLength { get; set; }		[DataMember] public int MaxTimeCodeAdvance { get; set; }
	}
}
