/*
 * Maps the Mifare table as a tree. Each row may point to a parent row through FkParent, and
 * ExeOrder, Type and an ntext Options blob describe the node. A null FkParent marks a row with no
 * parent.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using SystemResources;

namespace RaEntityFrameworkContext.Fenvatia.Models {
	[Table("Mifare")]
	public class Mifare : DbBase {
		#region --- CONSTRUCTOR ---
		public Mifare() : base(RaTable.Mifare) { }
		#endregion

		[DataMember]
		[Key]
		[Column("PkMifare")]
		public override int Id { get; set; }

		[DataMember] public int? FkParent { get; set; }
		[DataMember] public int? ExeOrder { get; set; }
		[DataMember] public int? Type { get; set; }

		[DataMember][StringLength(30)]
		public string Name { get; set; }

		[DataMember][Column(TypeName = "ntext")]
		public string Options { get; set; }

		[DataMember][StringLength(100)]
		public string RaStamp { get; set; }

		[DataMember][StringLength(100)]
		public string RaSecurityField { get; set; }

		[DataMember]
		public int? AllocStatus { get; set; }

		[DataMember]
		[MaxLength(32)]
		public override byte[] RaSecurityGroups { get; set; }

		#region --- REF ---
		/// <summary>
		/// Points back into the same table through FkParent. It stays null when FkParent is null or
		/// the parent was not loaded.
		/// </summary>
		[DataMember]
		[ForeignKey("FkParent")]
		public Mifare ParentMifare { get; set; }
		#endregion
	}
}
