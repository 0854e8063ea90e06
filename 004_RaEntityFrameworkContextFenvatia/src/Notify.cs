/*
 * Maps the NotifyLists table: a notification list with NotifyTitle, a second title
 * NotifyTitleLocal, AccessBits and ShowIndex. It may point to another NotifyLists row through
 * FkNotify.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using SystemResources;

namespace RaEntityFrameworkContext.Fenvatia.Models
{
	[Table("NotifyLists")]
	public class Notify : DbBase
	{
		#region --- CONSTRUCTOR ---
		public Notify() : base(RaTable.Notify){}
		#endregion

		[DataMember]
		[Key]
		[Column("PkNotify")]
		public override int Id { get; set; }

		[DataMember]
		[StringLength(50)]
		public string NotifyTitle { get; set; }

		[DataMember]
		[StringLength(50)]
		public string NotifyTitleLocal { get; set; }

		[DataMember]
		public int? FkNotify { get; set; }

		[DataMember]
		[StringLength(100)]
		public string RaStamp { get; set; }

		[DataMember]
		[MaxLength(32)]
		public override byte[] RaSecurityGroups { get; set; }

		[DataMember]
		[StringLength(100)]
		public string RaSecurityField { get; set; }

		[DataMember]
		public int? AccessBits { get; set; }

		[DataMember]
		public int? ShowIndex { get; set; }

		#region --- REF ---
		/// <summary>
		/// A self-reference resolved through FkNotify. Unlike every other property of this class,
		/// it carries no [DataMember].
		/// </summary>
		[ForeignKey("FkNotify")]
		public Notify ChildNotify { get; set; }
		#endregion
	}
}
