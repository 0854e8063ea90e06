/*
 * Holds one floor's Id, FloorName and RaStamp; WUser refers to it through FkFloor and its Floor
 * property.
 */
using System.Web;

namespace WebAppELS.Models
{
    using System.Runtime.Serialization;

    [DataContract]
    public class WFloor
    {
        [DataMember]
        public string FloorName { get; set; }
        [DataMember]
        public int Id { get; set; }
        [DataMember]
        public string RaStamp { get; set; }
    }
}
