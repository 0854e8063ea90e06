/*
 * Alarm system as sent over the service. It carries both the connection id and, in
 * CentralUnitConnection, the connection object, which is null if the sender left it unset.
 */
using System.Runtime.Serialization;

namespace DaldaLia.M5.RcardService.DataTransferObjects
{
    /// <summary>
    /// Alarm system of a connection.
    /// </summary>
    [DataContract]
    public class AlarmSystemTransferObject : TransferObject
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int ConnectionId { get; set; }

        [DataMember]
        public CentralUnitConnectionTransferObject CentralUnitConnection { get; set; }
    }
}
