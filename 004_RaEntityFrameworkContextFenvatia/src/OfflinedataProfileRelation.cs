/*
 * Maps the OfflinedataProfileRelation link table, joining an OfflineData row (fkOfflineData) to a
 * Mifare row used as a profile (fkProfile). Both keys are nullable. Each has a navigation
 * property, so EF can load either end together with the link.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;

namespace RaEntityFrameworkContext.Fenvatia.Models
{
	[Table("OfflinedataProfileRelation")]
	public class OfflinedataProfileRelation : DbBase
	{
		public OfflinedataProfileRelation() : base(SystemResources.RaTable.OfflinedataProfileRelation) { }

		[Key]
		[DataMember]
		[Column("PkOfflinedataProfileRelation")]
		public override int Id { get; set; }

		[DataMember]
		public int? fkOfflineData { get; set; }

		[DataMember]
		public int? fkProfile { get; set; }

		[DataMember][StringLength(100)] public string RaStamp { get; set; }
		[DataMember][StringLength(100)] public string RaSecurityField { get; set; }

		[MaxLength(32)]
		[DataMember]
		public override byte[] RaSecurityGroups { get; set; }

		#region ---------------------  REF  ------------------------------

		[DataMember]
		[ForeignKey("fkOfflineData")]
		public OfflineData OfflineData { get; set; }

		/// <summary>
		/// fkProfile refers to the Mifare table; there is no separate profile entity.
		/// </summary>
		[DataMember]
		[ForeignKey("fkProfile")]
		public Mifare MifareProfile { get; set; }
		#endregion

	}
}
