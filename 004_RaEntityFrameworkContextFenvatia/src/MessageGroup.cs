/*
 * Maps the MessageGroups table: a group name of up to 200 characters plus stamp and security
 * columns, with no navigation properties to other entities.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using SystemResources;

namespace RaEntityFrameworkContext.Fenvatia.Models
{
	[Table("MessageGroups")]
	public class MessageGroup : DbBase
	{
		#region --- CONSTRUCTOR ---
		/// <summary>
		/// Hands RaTable.None to DbBase rather than a table-specific RaTable member.
		/// </summary>
		public MessageGroup() : base(RaTable.None) { }
		#endregion

		[DataMember]
		[Key]
		[Column("PkMessageGroup")]
		public override int Id { get; set; }

		[DataMember]
		[StringLength(200)]
		public string GroupName { get; set; }

		[DataMember]
		[StringLength(100)]
		public string RaStamp { get; set; }

		[DataMember]
		[MaxLength(32)]
		public override byte[] RaSecurityGroups { get; set; }

		[DataMember]
		[StringLength(100)]
		public string RaSecurityField { get; set; }
	}
}
