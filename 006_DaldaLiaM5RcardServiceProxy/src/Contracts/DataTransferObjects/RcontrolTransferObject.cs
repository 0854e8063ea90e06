using System.Runtime.Serialization;
using DaldaLia.M5.DataAccessContract.RaCliCommand;

namespace DaldaLia.M5.RcardService.DataTransferObjects
{
    /// <summary>
    /// Carries a unit control command to the service.
    /// </summary>
    [DataContract]
    public class RcontrolTransferObject : TransferObject
    {
        [DataMember]
        public AbstractRaCliCommand RaCliCommand { get; set; }
    }
}
