/*
 * Maps rows of VUserWebDevice: one device registered to a user (FkUser) with a DeviceId of up to
 * 100 characters, a Status and lease values.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;

namespace RaEntityFrameworkContext.Fenvatia.Models
{
	[Table("VUserWebDevice")]
	public class VUserWebDevice : DbBase
	{
		/// <summary>
		/// Unlike the other VUser classes, it declares no RaSecurityGroups override and keeps that
		/// member as DbBase defines it.
		/// </summary>
		public VUserWebDevice() : base(SystemResources.RaTable.User) { }

		[Key]
		[DataMember]
		[Column("PkWebDevice")]
		public override int Id { get; set; }

		[DataMember] public int FkUser { get; set; }
		[DataMember] [MaxLength(100)] public string DeviceId { get; set; }
		/// <summary>
		/// Only LeaseDate is nullable; LeaseLeft, UpdateLease and ActiveLease must always hold a
		/// value.
		/// </summary>
		[DataMember] public int Status { get; set; }		[DataMember] public DateTime? LeaseDate { get; set; }		[DataMember] public int LeaseLeft { get; set; }
		[DataMember] public int UpdateLease { get; set; }
		[DataMember] public int ActiveLease { get; set; }
		[DataMember] [StringLength(100)] public string RaStamp { get; set; }
	}
}
