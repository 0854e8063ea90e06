/*
 * Carries one connection entry as a data contract. State and BaseAddress are nullable, so an
 * unknown value serializes as null rather than 0.
 */
using System.Web;

namespace WebAppELS.Models
{
    using System.Runtime.Serialization;

    [DataContract]
    public class WConnection: IWConnection
    {
        [DataMember]
        public int Id { get; set; }
        [DataMember]
        public string  Name { get; set; }
        [DataMember]
        public int? State { get; set; }
        [DataMember]
        public int? BaseAddress { get; set; }
    }
}
