/*
 * Serializable schedule for one bookable object in a selection, carrying its ids, name, unit,
 * start and end dates as strings, and the collection of scheduled days.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace WebAppELS.Models
{
	[DataContract]
    public class WScheduleRoot
    {
		[DataMember]
		public int SelectionId { get; set; }
		[DataMember]
		public int BookObjectId { get; set; }
		[DataMember]
		public string ObjectName { get; set; }
		[DataMember]
		public int Unit { get; set; }
		[DataMember]
		public string StartDate { get; set; }
		[DataMember]
		public string EndDate { get; set; }
		[DataMember]
		public ICollection<WScheduleDay> ScheduleDays { get; set; }
	}
}
