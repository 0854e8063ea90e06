/*
 * Serializable central unit connection; as a concrete TransferObject subclass it inherits
 * ChangedTimeStamp and is found by both known-type scans.
 */
using System.Runtime.Serialization;

namespace DaldaLia.M5.RcardService.DataTransferObjects
{
    /// <summary>
    /// Connection to a central unit.
    /// </summary>
    [DataContract]
    public class CentralUnitConnectionTransferObject : TransferObject
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Name { get; set; }
    }
}
