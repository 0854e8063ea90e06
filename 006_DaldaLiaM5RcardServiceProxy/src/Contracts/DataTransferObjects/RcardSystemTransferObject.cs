using System.Runtime.Serialization;

namespace DaldaLia.M5.RcardService.DataTransferObjects
{
    /// <summary>
    /// A system served by the service, known by its name.
    /// </summary>
    [DataContract]
    public class RcardSystemTransferObject : TransferObject
    {
        [DataMember]
        public string SystemName { get; set; }
    }
}
