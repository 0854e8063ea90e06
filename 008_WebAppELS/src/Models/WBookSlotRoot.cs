using System.Runtime.Serialization;
using System.Collections.Generic;

namespace WebAppELS.Models
{
	/// <summary>
	/// A booking request or reply for one book object; one entry in BookSlots for each day and
	/// slot.
	/// </summary>
	[DataContract]
    public class WBookSlotRoot
    {
		[DataMember]
		public int BookObjectId { get; set; }		// Pk i Ra_DEBPriceList_Object
		[DataMember]
		public int? BookUserId { get; set; }		// Userns Pk i Ra_User. Kan ej saknas för att användaren ska finnas i selektionen.
		[DataMember]
		public ICollection<WBookSlot> BookSlots { get; set; }
	}
}
