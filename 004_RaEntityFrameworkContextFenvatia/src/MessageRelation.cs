/*
 * Maps the MessageRelations table: each row links a message (FkMessage) to a relation (FkRelation)
 * and a card group (FkCardGroup), with RelationType and State codes. None of these keys has a
 * navigation property, so EF sets up no relationships for them and the related rows are never
 * loaded with this entity.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using SystemResources;

namespace RaEntityFrameworkContext.Fenvatia.Models
{
	[Table("MessageRelations")]
	public class MessageRelation : DbBase
	{
		#region --- CONSTRUCTOR ---
		public MessageRelation() : base(RaTable.MessageReation) { }
		#endregion

		[DataMember]
		[Key]
		[Column("PkMessageRelation")]
		public override int Id { get; set; }

		[DataMember]
		public int? RelationType { get; set; }

		[DataMember]
		public int? FkMessage { get; set; }

		[DataMember]
		public int? FkRelation { get; set; }

		[DataMember]
		public int? FkCardGroup { get; set; }

		/// <summary>
		/// Signed holds at most 14 characters.
		/// </summary>
		[DataMember]
		[StringLength(14)]
		public string Signed { get; set; }

		[DataMember]
		[StringLength(100)]
		public string RaStamp { get; set; }

		[DataMember]
		[StringLength(100)]
		public string RaSecurityField { get; set; }

		[DataMember]
		public int? State { get; set; }

		[DataMember]
		[MaxLength(32)]
		public override byte[] RaSecurityGroups { get; set; }
	}
}
