/*
 * Maps each row of the VAdminAccessGroups table for Entity Framework, keyed on the Number column.
 * A group is described through schedule text, many nullable int settings, ntext lists and audit
 * fields. The constructor passes RaTable.AccessGroupsAdmin to DbBase and gives the instance a
 * fresh RefGuid. The Cards, Users and Units collections link the group to VAdminCard, VAdminUser
 * and VAdminUnit, and VAdminCard holds a matching AccessGroups collection on its side.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using RaEntityFrameworkContext.Fenvatia.Models;
using SystemResources;

namespace RaEntityFrameworkContext.Fenvatia.Models
{
	[Table("VAdminAccessGroups")]
	public class VAdminAccessGroup : DbBase
	{
		public VAdminAccessGroup() : base(RaTable.AccessGroupsAdmin)
		{
			// This runs for every new instance, including those Entity Framework builds while
			// loading. When loading, EF then overwrites RefGuid with the stored value, so only
			// unsaved objects keep the generated one.
			RefGuid = Guid.NewGuid();
		}

		[Key]
		[DataMember]
		[Column("Number")]
		public override int Id { get; set; }

		[DataMember]
		public int? NumberType { get; set; }

		[DataMember]
		public int? Parent { get; set; }

		[DataMember]
		public int? Reference { get; set; }

		[DataMember]
		[StringLength(15)]
		public string Activedays { get; set; }

		[DataMember]
		[StringLength(64)]
		public string Name { get; set; }

		[DataMember]
		public int? Blocked { get; set; }

		[StringLength(15)]
		[DataMember]
		public string StartDate { get; set; }

		[StringLength(15)]
		[DataMember]
		public string EndDate { get; set; }

		/// <summary>
		/// Times allows up to 2000 characters and TimePeriods up to 300. These limits set column
		/// sizes and validation, so longer text fails validation on save.
		/// </summary>
		[StringLength(2000)]
		[DataMember]
		public string Times { get; set; }

		[StringLength(300)]
		[DataMember]
		public string TimePeriods { get; set; }

		[DataMember]
		public int? Antipassback { get; set; }

		[DataMember]
		public int? CardOnly { get; set; }

		[DataMember]
		public int? PinCodeOnly { get; set; }

		[DataMember]
		public int? AlarmOff { get; set; }

		[DataMember]
		public int? AlarmOn { get; set; }

		[DataMember]
		public int? Vacation { get; set; }

		[DataMember]
		public int? TimeCodeType { get; set; }

		[DataMember]
		public int? TimeCode { get; set; }

		[DataMember]
		public int? TwoCardAccess1 { get; set; }

		[DataMember]
		public int? TwoCardAccess2 { get; set; }

		[DataMember]
		public int? UserAssigned { get; set; }

		[DataMember]
		public int? FunctionAssigned { get; set; }

		[DataMember]
		public int? PinCodeAssigned { get; set; }

		[DataMember]
		public int? AccessZone { get; set; }

		[DataMember]
		public int? TimeZone { get; set; }

		[StringLength(100)]
		[DataMember]
		public string RaStamp { get; set; }

		[StringLength(100)]
		[DataMember]
		public string RaSecurityField { get; set; }

		[DataMember]
		public int? RaSystem { get; set; }

		[DataMember]
		public  int? AllocStatus { get; set; }

		/// <summary>
		/// ntext columns carry no length limit, unlike the string fields above that declare
		/// StringLength.
		/// </summary>
		[Column(TypeName = "ntext")]
		[DataMember]
		public string Zones { get; set; }

		[DataMember]
		public  int? DefaultZone { get; set; }

		[Column(TypeName = "ntext")]
		[DataMember]
		public string BookObjects { get; set; }

		[DataMember]
		public  int? ELSAssigned { get; set; }

		[StringLength(50)]
		[DataMember]
		public string AccessMonth { get; set; }

		[StringLength(50)]
		[DataMember]
		public string AccessMax { get; set; }

		[DataMember]
		public int? CardType { get; set; }

		[DataMember]
		public int? AlarmAccessLevel { get; set; }

		[DataMember]
		public int? FlagEx { get; set; }

		/// <summary>
		/// This property overrides RaSecurityGroups of the base type, so code that holds a DbBase
		/// reference reads the stored value.
		/// </summary>
		[MaxLength(32)]
		[DataMember]
		public override byte[] RaSecurityGroups { get; set; }

		[DataMember]
		public  int? RegisterInfo { get; set; }

		[DataMember]
		public int? UserByMaxDelayTime { get; set; }

		[DataMember]
		public  int? IgnoreCounters { get; set; }

		[Column(TypeName = "ntext")]
		[DataMember]
		public string AttendanceAreas { get; set; }

		[DataMember]
		public int? OfflineTimeLimit { get; set; }

		[DataMember]
		public int? OfflineNoRtc { get; set; }

		[DataMember]
		public Guid RefGuid { get; set; }

		/// <summary>
		/// SelectPinCode and NoStdDoorManover are plain int, so their columns are required and a
		/// new group holds 0 in them until they are set.
		/// </summary>
		[DataMember]
		public int SelectPinCode { get; set; }

		[DataMember]
		public int NoStdDoorManover { get; set; }

		[DataMember]
		public int? ApiDoorAccess { get; set; }

		/// <summary>
		/// The audit strings have no length annotation, so this class declares no length limit for
		/// them.
		/// </summary>
		[DataMember]
		public string ChangedBy { get; set; }

		[DataMember]
		public DateTime? ChangedDate { get; set; }

		[DataMember]
		public string CreatedBy { get; set; }

		[DataMember]
		public DateTime? CreatedDate { get; set; }


		/// <summary>
		/// These are marked IsRequired = false, so a serialized group may omit these collections,
		/// for example when they were not loaded.
		/// </summary>
		[DataMember(IsRequired = false)]
		public ICollection<VAdminCard> Cards { get; set; }

		[DataMember(IsRequired = false)]
		public ICollection<VAdminUser> Users { get; set; }

		[DataMember(IsRequired = false)]
		public ICollection<VAdminUnit> Units { get; set; }

	}
}
