/*
 * Maps the OfflineData table: a named set of card settings. These are card type, key type and
 * sector key, card size, start sector, block length, Filename, maximum size, AID, KeyID and Flags.
 * Every numeric field is nullable, so an unset value reads back as null rather than zero.
 * OfflinedataProfileRelation and OfflinedataUnitRelation rows point here through fkOfflineData.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;

namespace RaEntityFrameworkContext.Fenvatia.Models
{
	[Table("OfflineData")]
	public class OfflineData : DbBase
	{
		public OfflineData() : base(SystemResources.RaTable.OfflineData) { }

		[Key]
		[DataMember]
		[Column("PkOfflineData")]
		public override int Id { get; set; }

		[DataMember][StringLength(50)] public string Name { get; set; }
		[DataMember] public int? CardType { get; set; }
		[DataMember] public int? KeyType { get; set; }
		[DataMember][StringLength(50)] public string SectorKey { get; set; }
		[DataMember] public int? CardSize { get; set; }
		[DataMember] public int? StartSector { get; set; }
		[DataMember] public int? BlockLength { get; set; }
		/// <summary>
		/// Filename is an int column, not text.
		/// </summary>
		[DataMember] public int? Filename { get; set; }
		[DataMember] public int? MaxSize { get; set; }
		[DataMember][StringLength(10)] public string AID { get; set; }
		[DataMember][StringLength(10)] public string KeyID { get; set; }
		[DataMember][StringLength(100)] public string RaStamp { get; set; }
		[DataMember][StringLength(100)] public string RaSecurityField { get; set; }

		[MaxLength(32)]
		[DataMember]
		public override byte[] RaSecurityGroups { get; set; }

		[DataMember] public int? Flags { get; set; }
	}
}
