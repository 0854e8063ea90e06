/*
 * Carries one zone of a connection as a WCF data contract: id, name, type code, the connection's
 * id, an options string and RaSystem, with ChangedTimeStamp inherited from TransferObject.
 */
using System.Runtime.Serialization;

namespace DaldaLia.M5.RcardService.DataTransferObjects
{
    /// <summary>
    /// Zone of a connection.
    /// </summary>
    [DataContract]
    public class ZoneTransferObject : TransferObject
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int Type { get; set; }

        [DataMember]
        public int ConnectionId { get; set; }

        [DataMember]
        public string Options { get; set; }

        [DataMember]
        public int RaSystem { get; set; }
    }
}
