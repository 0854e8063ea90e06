/*
 * Holds a unit on the terminal bus: id, name, firmware version and unit type. It also holds the
 * physical locations of the main and slave readers and whether the slave reader has a keyboard.
 */
namespace DaldaLia.M5.BusinessObjects
{
    using SystemResources.Unit;

    public class TerminalBusUnit : BusinessObject
    {
        public TerminalBusUnit()
        {
        }

        public int Id { get; set; }
        public string Name { get; set; }
        public int FirmwareVersion { get; set; }
        public UnitType UnitType { get; set; }
        public ReaderPhysicalLocation ReaderPhysicalLocation { get; set; }
        public ReaderPhysicalLocation ReaderPhysicalLocationSlave { get; set; }
        public bool ReaderSlaveHasKeyboard { get; set; }

    }
}
