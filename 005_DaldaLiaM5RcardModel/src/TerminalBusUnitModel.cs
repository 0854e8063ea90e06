/*
 * Data for one unit on a terminal bus: id, name, firmware version, unit type, main and slave
 * reader locations, and whether the slave reader has a keyboard.
 */
using SystemResources;

namespace DaldaLia.M5.RcardModel
{
    public class TerminalBusUnitModel : BaseModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int FirmwareVersion { get; set; }
        public Unit.UnitType UnitType { get; set; }
        public Unit.ReaderPhysicalLocation ReaderPhysicalLocation { get; set; }
        public Unit.ReaderPhysicalLocation ReaderPhysicalLocationSlave { get; set; }
        public bool ReaderSlaveHasKeyboard { get; set; }
    }
}
