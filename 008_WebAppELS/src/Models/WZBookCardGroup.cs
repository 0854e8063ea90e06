using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Web;
using RaEntityFrameworkContext.Fenvatia.Models;

namespace WebAppELS.Models
{
	// Data contract som skickas mellan klienter webb och i webb/service
	// Korten bokas via denna kortgrupp och ej enskilt kort
	[DataContract]
	public class WZBookCardGroupRoot
	{
		/// <summary>
		/// Count is nullable and is sent alongside the CardGroups list.
		/// </summary>
		[DataMember]
		public ICollection<WZBookCardGroup> CardGroups { get; set; }
		[DataMember]
		public long? Count { get; set; }	// Antal kort som skulle svara mot urvalet
	}

	/// <summary>
	/// A card group used for booking; the Cards belong to the group, and booking is done through
	/// the group.
	/// </summary>
	[DataContract]
	public class WZBookCardGroup : IWZBookCardGroup
	{
	    [DataMember]
        public string CardGroupName { get; set; }
	    [DataMember] 
        public int? CardType { get; set; }
	    /// <summary>
	    /// Id 0 means a new group, for which ValidateCardGroup does not require RaStamp.
	    /// </summary>
	    [DataMember]
	    public int Id { get; set; }
	    [DataMember]
	    public string Message { get; set; }
	    [DataMember]
	    public string Name { get; set; }
	    [DataMember]
	    public string Options { get; set; }
	    [DataMember]
	    public string RaStamp { get; set; }
	    [DataMember]
	    public WUser User { get; set; }
        [DataMember]
        public ICollection<WCard> Cards { get; set; }
        [DataMember]
        public Boolean ShowBooked { get; set; }
	}
}
