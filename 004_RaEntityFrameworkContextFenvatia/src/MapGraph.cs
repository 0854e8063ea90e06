/*
 * Maps the MapGraph table: a named row with MapGraphData stored as ntext, optionally linked to a
 * Connection through FkCon, plus an FkUnit value with no navigation property.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using SystemResources;

namespace RaEntityFrameworkContext.Fenvatia.Models {
	[Table("MapGraph")]
	public class MapGraph : DbBase {
		public MapGraph(
		) : base(RaTable.MapGraph){}

		[DataMember][Key][Column("PkMapGraph")] public override int Id { get; set; }
		[DataMember][StringLength(30)] public string Name { get; set; }
		[DataMember] public int? FkCon { get; set; }
		[DataMember] public int? FkUnit { get; set; }
		[DataMember][Column(TypeName = "ntext")] public string MapGraphData { get; set; }

		/// <summary>
		/// [NotMapped] keeps these security bytes out of the MapGraph table, so EF never loads or
		/// saves them here.
		/// </summary>
		[DataMember][NotMapped] public override byte[] RaSecurityGroups { get; set; }

		#region -------   REF   ---------------------------

		[DataMember]
		[ForeignKey("FkCon")]
		public Connection Connection { get; set; }

		#endregion
	}
}
