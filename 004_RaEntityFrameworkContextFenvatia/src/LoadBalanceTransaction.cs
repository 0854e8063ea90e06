/*
 * Maps each row of LoadBalanceTransactions for Entity Framework, keyed on the Number column. A row
 * records an amount, a state and a currency against an optional user, along with first and last
 * name fields and start and end times held as text.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using RaEntityFrameworkContext.Fenvatia.Models;
using SystemResources;

namespace RaEntityFrameworkContext.Fenvatia.Models
{
	[Table("LoadBalanceTransactions")]
	public class LoadBalanceTransaction : DbBase
	{
		public LoadBalanceTransaction() : base(RaTable.LoadBalanceTransaction)
		{
		}

		[DataMember]
		[Key]
		[Column("Number")]
		public override int Id { get; set; }

		[DataMember]
		public int? FkUser { get; set; }

		[DataMember]
		public int? Amount { get; set; }

		[DataMember]
		public int? State { get; set; }

		[DataMember]
		public int? Currency { get; set; }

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
		[StringLength(30)]
		public string StartTime { get; set; }

		[DataMember]
		[StringLength(30)]
		public string EndTime { get; set; }

		[DataMember]
		[StringLength(40)]
		public string FirstName { get; set; }

		[DataMember]
		[StringLength(30)]
		public string LastName { get; set; }

		/// <summary>
		/// The ForeignKey attribute names FkUser as this link's key, so a null FkUser leaves User
		/// empty. Unlike the other properties, this one carries no DataMember attribute.
		/// </summary>
		[ForeignKey("FkUser")]
		public User User { get; set; }
	}
}
