/*
 * Maps each row of the InfoMessages table for Entity Framework, with PkMessage as the key and most
 * columns nullable or limited in length by data annotations. Two nullable keys, FkDocument and
 * FkHeaderDocument, each link the message to its own Document navigation. Unit links, user links
 * and an optional VMessageInfo hang off the same entity.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using RaEntityFrameworkContext.Fenvatia.Models;
using SystemResources;

namespace RaEntityFrameworkContext.Fenvatia.Models
{
	[Table("InfoMessages")]
	public class InfoMessage : DbBase
	{
		public InfoMessage() : base(RaTable.InfoMessage)
		{
		}

		[DataMember]
		[Key]
		[Column("PkMessage")]
		public override int Id { get; set; }

		[DataMember]
		public int? MessageType { get; set; }

		/// <summary>
		/// The publish and creation times are kept as text of at most 14 characters rather than
		/// date types, so this class does no parsing or range checking on them.
		/// </summary>
		[DataMember]
		[StringLength(14)]
		public string TimeCreated { get; set; }

		[DataMember]
		[StringLength(14)]
		public string TimePublishStart { get; set; }

		[DataMember]
		[StringLength(14)]
		public string TimePublishEnd { get; set; }

		[DataMember]
		public int? ShowIndex { get; set; }

		[DataMember]
		[StringLength(50)]
		public string MessageTitel { get; set; }

		[DataMember]
		[StringLength(50)]
		public string MessageTitelLocal { get; set; }

		[DataMember]
		[Column(TypeName="ntext")]
		public string MessageOptions { get; set; }

		[DataMember]
		public int? FkDocument { get; set; }

		[DataMember]
		public int? FkHeaderDocument { get; set; }

		[DataMember]
		[StringLength(100)]
		public string RaStamp { get; set; }

		[DataMember]
		[StringLength(100)]
		public string RaSecurityField { get; set; }

		[DataMember]
		[MaxLength(32)]
		public override byte[] RaSecurityGroups { get; set; }

		[DataMember]
		public int ? ShowWeb { get; set; }

		[DataMember]
		[ForeignKey("FkDocument")]
		public Document Document { get; set; }

		/// <summary>
		/// Both navigations point at Document, so the ForeignKey attributes tell Entity Framework
		/// which key column backs each one.
		/// </summary>
		[DataMember]
		[ForeignKey("FkHeaderDocument")]
		public Document HeaderDocument { get; set; }

		/// <summary>
		/// Unlike the navigations above, these two collections carry no DataMember attribute.
		/// </summary>
		public ICollection<VMessageUnit> VMessageUnits { get; set; }
		public ICollection<VMessageUser> VMessageUsers { get; set; }

		[DataMember(IsRequired = false)]
		public VMessageInfo VMessageInfo { get; set; }
	}
}
