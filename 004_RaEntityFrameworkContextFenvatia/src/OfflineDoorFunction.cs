/*
 * Maps the OfflineDoorFunctions table: a name, an ntext Options blob, IsDefault and RaSystem
 * integer values, and the usual stamp and security columns. It has no navigation properties.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;

namespace RaEntityFrameworkContext.Fenvatia.Models
{
	[Table("OfflineDoorFunctions")]
	public class OfflineDoorFunction : DbBase
	{
		public OfflineDoorFunction() : base(SystemResources.RaTable.OfflineDoorFunction) { }

		[Key]
		[DataMember]
		[Column("PkOfflineDoorFunction")]
		public override int Id { get; set; }

		[DataMember][StringLength(30)] public string Name { get; set; }
		[DataMember][Column(TypeName = "ntext")] public string Options { get; set; }
		/// <summary>
		/// IsDefault is a nullable int rather than a bool, so readers must handle null as well as
		/// numeric values.
		/// </summary>
		[DataMember] public int? IsDefault { get; set; }
		[DataMember] public int? RaSystem { get; set; }
		[DataMember][StringLength(100)] public string RaStamp { get; set; }
		[DataMember][StringLength(100)] public string RaSecurityField { get; set; }

		[MaxLength(32)]
		[DataMember]
		public override byte[] RaSecurityGroups { get; set; }
	}
}
