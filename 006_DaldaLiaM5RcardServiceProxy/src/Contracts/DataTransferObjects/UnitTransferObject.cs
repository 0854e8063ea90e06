/*
 * Carries a complete unit as a WCF data contract by adding bus, domain, parent, state, version,
 * address and I/O counts to UnitLiteTransferObject. It can be sent where either base type is
 * declared, because TransferObject lists every non-abstract subclass in its assembly as a known
 * type. VisualStyle comes from DaldaLia.M5.BusinessObjects and must itself be serializable.
 */
using System.Runtime.Serialization;
using DaldaLia.M5.BusinessObjects;

namespace DaldaLia.M5.RcardService.DataTransferObjects
{
    /// <summary>
    /// Complete unit: the short form plus bus, domain, state and I/O data.
    /// </summary>
    [DataContract]
    public class UnitTransferObject : UnitLiteTransferObject
    {
        [DataMember]
        public UnitVisualStyle VisualStyle { get; set; }

        [DataMember]
        public int BusType { get; set; }

        [DataMember]
        public int DomainId { get; set; }

        [DataMember]
        public string LastEvent { get; set; }

        [DataMember]
        public int ParentUnitId { get; set; }

        [DataMember]
        public int State { get; set; }

        [DataMember]
        public int Version { get; set; }

        [DataMember]
        public int Address { get; set; }

        [DataMember]
        public int NumberOfInputs { get; set; }

        [DataMember]
        public int NumberOfOutputs { get; set; }
    }
}
