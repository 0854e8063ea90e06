/*
 * Serializable wrapper that holds a collection of selections together with a separate Count value.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace WebAppELS.Models
{
	[DataContract]
	public class WSelectionRoot
	{
		[DataMember]
		public int Count { get; set; }				// Antal Selections (dvs avläsningspunkter)
		[DataMember]
		public ICollection<WSelection> Selections { get; set; }
	}
}
