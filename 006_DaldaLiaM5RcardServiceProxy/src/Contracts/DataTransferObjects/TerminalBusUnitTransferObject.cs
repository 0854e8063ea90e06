/*
 * Carries one unit of a terminal bus as a WCF data contract: firmware version, unit type, and the
 * placement of its reader and slave reader. The enum members come from SystemResources.Unit and
 * must map to the same values on both ends of the channel.
 */
using System.Runtime.Serialization;
using SystemResources.Unit;

namespace DaldaLia.M5.RcardService.DataTransferObjects
{
    /// <summary>
    /// Unit on a terminal bus with its reader placement.
    /// </summary>
    [DataContract]
    public class TerminalBusUnitTransferObject : TransferObject
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int FirmwareVersion { get; set; }

        [DataMember]
        public UnitType UnitType { get; set; }

        [DataMember]
        public ReaderPhysicalLocation ReaderPhysicalLocation { get; set; }

        [DataMember]
        public ReaderPhysicalLocation ReaderPhysicalLocationSlave { get; set; }

        [DataMember]
        public bool ReaderSlaveHasKeyboard { get; set; }
    }
}
