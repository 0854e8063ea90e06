/*
 * Domain as sent over the service; only its id and name are data members, so no other domain data
 * reaches the client.
 */
using System.Runtime.Serialization;

namespace DaldaLia.M5.RcardService.DataTransferObjects
{
    /// <summary>
    /// Domain.
    /// </summary>
    [DataContract]
    public class DomainTransferObject : TransferObject
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Name { get; set; }
    }
}
