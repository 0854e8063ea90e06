/*
 * Maps the NotifyListUnits link table, pairing one notification list (FkNotifyList → Notify) with
 * one Unit (FkUnit → Unit). Both keys are nullable, so a row may lack either side. The navigation
 * properties let EF load the referenced Notify and Unit along with the link row.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using SystemResources;

namespace RaEntityFrameworkContext.Fenvatia.Models {
	[Table("NotifyListUnits")]
	public class NotifyUnit : DbBase {
		#region --- CONSTRUCTOR ---
		public NotifyUnit() : base(RaTable.NotifyUnit) { }
		#endregion

		[DataMember]
		[Key]
		[Column("PkNotifyListUnit")]
		public override int Id { get; set; }

		[DataMember]
		public int? FkNotifyList { get; set; }

		[DataMember]
		public int? FkUnit { get; set; }

		[DataMember]
		[StringLength(100)]
		public string RaStamp { get; set; }

		[DataMember]
		[StringLength(100)]
		public string RaSecurityField { get; set; }

		[DataMember]
		[MaxLength(32)]
		public override byte[] RaSecurityGroups { get; set; }

		#region --- REF ---
		[DataMember]
		[ForeignKey("FkNotifyList")]
		public Notify Notify { get; set; }

		[DataMember]
		[ForeignKey("FkUnit")]
		public Unit Unit { get; set; }
		#endregion
	}
}
