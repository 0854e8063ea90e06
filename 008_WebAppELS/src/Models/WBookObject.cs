using System.Runtime.Serialization;
using System.Web;
using RaEntityFrameworkContext.Fenvatia.Models;

namespace WebAppELS.Models
{
	// Data contract som skickas mellan klienterna, webb och i webb/service

	[DataContract]
    public class WBookObject
	{
		/// <summary>
		/// Bookable object offered inside a WSelection.
		/// </summary>
		[DataMember]
        public int PkObject { get; set; }
		[DataMember]
        public string ObjectName { get; set; }
        [DataMember]
        public int FkDEBPriceList { get; set; }
	}
}
