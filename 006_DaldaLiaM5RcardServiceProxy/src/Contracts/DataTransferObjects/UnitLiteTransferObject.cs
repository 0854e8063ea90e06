/*
 * Carries the short form of a unit as a WCF data contract. UnitTransferObject extends this class,
 * so any member added here also appears in every full unit and in its serialized form.
 */
using System.Runtime.Serialization;
using SystemResources.Unit;

namespace DaldaLia.M5.RcardService.DataTransferObjects
{
    /// <summary>
    /// Short form of a unit.
    /// </summary>
    [DataContract]
    public class UnitLiteTransferObject : TransferObject
    {
        [DataMember]
        public UnitType Type { get; set; }

        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int UnitId { get; set; }

        [DataMember]
        public int CentralUnitConnectionId { get; set; }

        [DataMember]
        public string Position { get; set; }
    }
}
