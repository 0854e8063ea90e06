using System.Runtime.Serialization;

namespace WebAppELS.Models
{
	/// <summary>
	/// One time slot of a day; the booking fields are left unset when nobody has booked it.
	/// </summary>
	[DataContract]
    public class WScheduleSlot
    {
		[DataMember]
		public int SlotIndex { get; set; }
		[DataMember]
		public string StartTime { get; set; }		// i formatet "HH:MM"
		[DataMember]
		public string EndTime { get; set; }
		[DataMember]
		public bool Bookable { get; set; }		// Kan bokas
		/// <summary>
		/// The nullable booking fields (BookId, BookUserId, Type, Status, BookCardGroupId) can be
		/// null, which is how an unbooked slot is told apart from a booked one.
		/// </summary>
		[DataMember]
		public int? BookId { get; set; }		// PK från bokning
		[DataMember]
		public int? BookUserId { get; set; }		// PK från användare som har bokning
		[DataMember]
		public string FirstName { get; set; }       // Från användare som har bokning
		[DataMember]
		public string LastName { get; set; }        // Från användare som har bokning
		[DataMember]
		public int? Type { get; set; }              // Status för aktuellt tillfälle RA_BOOKAREA_STATES_1:   BOOKAREA_TYPE_TICKET_USED			= 100
		[DataMember]
		public int? Status { get; set; }            // Status för lås ZBookArea2.State 0=not sent 1=sent 2=deleted not sent
		[DataMember]
		public int? BookCardGroupId { get; set; }		// Id i Ra_ZBookCardGroup
	}
}
