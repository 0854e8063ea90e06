/*
 * Maps rows of VUserWebUser: a user's web login record, keyed by the PkUserNumber column. It holds
 * a reference Guid, a web user name and a password of up to 100 characters each, and integer
 * IsApiSuperUser and HasValidWebPass values.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;

namespace RaEntityFrameworkContext.Fenvatia.Models
{
	[Table("VUserWebUser")]
	public class VUserWebUser : DbBase
	{
		public VUserWebUser() : base(SystemResources.RaTable.User) { }

		[Key]
		[DataMember]
		[Column("PkUserNumber")]
		public override int Id { get; set; }

		/// <summary>
		/// RefGuid is a non-nullable Guid, so a null in that column fails when the row is loaded.
		/// </summary>
		[DataMember] public Guid RefGuid { get; set; }
		[DataMember][StringLength(100)] public string RaStamp { get; set; }

		[MaxLength(32)]
		[DataMember]
		public override byte[] RaSecurityGroups { get; set; }

		[DataMember][StringLength(100)] public string WebUser { get; set; }
		[DataMember][StringLength(100)] public string WebPass { get; set; }
		[DataMember] public int IsApiSuperUser { get; set; }
		[DataMember] public int HasValidWebPass { get; set; }
	}
}
