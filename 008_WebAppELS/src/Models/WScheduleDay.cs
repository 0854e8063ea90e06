using System.Runtime.Serialization;
using System.Collections.Generic;

namespace WebAppELS.Models
{
	/// <summary>
	/// One day of a WScheduleRoot, holding its time slots.
	/// </summary>
	[DataContract]
	public class WScheduleDay
	{
		[DataMember]
		public string ScheduleDate { get; set; }		// i formatet "20170420"
		[DataMember]
		public int WeekDay { get; set; }		// typ RA_DATE_WEEKDAY. 0=Okänd 1=Monday 2=Tuesday 3=Wednesday 4=Thursday 5=Friday 6=Saturday 7=Sunday 
		[DataMember]
		public int SpecialDay { get; set; }        // typ RA_DATE_WORKCODE. Samma koder som resurscenterenhet RA_WORKCODE
		[DataMember]
		public bool ExtraSchedule { get; set; }
		[DataMember]
		public ICollection<WScheduleSlot> ScheduleSlots { get; set; }
	}
}
