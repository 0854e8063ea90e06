/*
 * Maps the OfflinedataUnitRelation link table, joining an OfflineData row to a Unit through the
 * nullable fkOfflineData and fkUnit keys. Both ends have navigation properties. UnitType and
 * TerminalId are extra values stored on each link and have no relationship of their own.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;

namespace RaEntityFrameworkContext.Fenvatia.Models
{
	[Table("OfflinedataUnitRelation")]
	public class OfflinedataUnitRelation : DbBase
	{
		public OfflinedataUnitRelation() : base(SystemResources.RaTable.OfflinedataUnitRelation) { }

		[Key]
		[DataMember]
		[Column("PkOfflinedataUnitRelation")]
		public override int Id { get; set; }

		[DataMember]
		public int? fkOfflineData { get; set; }

		[DataMember]
		public int? fkUnit { get; set; }

		/// <summary>
		/// Stored on the link itself and not read from the referenced Unit.
		/// </summary>
		[DataMember]
		public int? UnitType { get; set; }

		[DataMember][StringLength(100)] public string RaStamp { get; set; }
		[DataMember][StringLength(100)] public string RaSecurityField { get; set; }

		[MaxLength(32)]
		[DataMember]
		public override byte[] RaSecurityGroups { get; set; }

		[DataMember]
		public int? TerminalId { get; set; }

		#region ---------------------  REF  ------------------------------

		[DataMember]
		[ForeignKey("fkOfflineData")]
		public OfflineData OfflineData { get; set; }

		[DataMember]
		[ForeignKey("fkUnit")]
		public Unit Unit { get; set; }

		#endregion

	}
}
