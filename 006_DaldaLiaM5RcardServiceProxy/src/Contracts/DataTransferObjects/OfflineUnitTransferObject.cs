/*
 * Carries one offline unit as a WCF data contract. DomainId and SyncTime travel as strings rather
 * than numbers or dates, so the receiving side has to convert them. Type uses UnitType from
 * SystemResources.Unit, which both sides must be able to serialize.
 */
using System.Runtime.Serialization;
using SystemResources.Unit;

namespace DaldaLia.M5.RcardService.DataTransferObjects
{
    /// <summary>
    /// Offline unit. The domain id travels as text.
    /// </summary>
    [DataContract]
    public class OfflineUnitTransferObject : TransferObject
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Address { get; set; }

        [DataMember]
        public UnitType Type { get; set; }

        [DataMember]
        public string DomainId { get; set; }

        [DataMember]
        public string Position { get; set; }

        [DataMember]
        public int SyncStatus { get; set; }

        [DataMember]
        public string SyncTime { get; set; }
    }
}
