using System.Runtime.Serialization;

namespace WebAppELS.Models
{
	[DataContract]
	public class WBookSlot
	{
		/// <summary>
		/// BookId is nullable; BookError carries a code when the request for this slot failed.
		/// </summary>
		[DataMember]
		public int? BookId { get; set; }			// Pk i ZBookArea
		[DataMember]
		public string BookDate { get; set; }		// i formatet "YYYYMMDD"
		[DataMember]
		public int? SlotIndex { get; set; }			// Time slot, från 0
		[DataMember]
		public int? BookError { get; set; }			// Felkod om begäran ej lyckets
	}
}
