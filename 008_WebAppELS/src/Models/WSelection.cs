/*
 * Serializable description of one selection: its id, name, system, unit and type as integers. It
 * also holds the bookable objects it contains, each a WBookObject with its own id, name and price
 * list key.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Web;
using RaEntityFrameworkContext.Fenvatia.Models;

namespace WebAppELS.Models
{
	// Data contract som skickas mellan klienterna, webb och i webb/service

	[DataContract]
	public class WSelection
	{
        [DataMember]
        public int SelectionId { get; set; }
        [DataMember]
        public string SelectionName { get; set; }
        [DataMember]
        public int RaSystem { get; set; }
        [DataMember]
        public int Unit { get; set; }
        [DataMember]
        public int Type { get; set; }
        [DataMember]
        public ICollection<WBookObject> BookObjects { get; set; }
	}
}
