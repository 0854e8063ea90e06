/*
 * Describes an alarm section and the unit that carries it. A section is keyed by
 * AlarmSectionCompositeId rather than by a single int. That key combines the alarm area, whether
 * it is an input or an output, the unit, and the unit's input/output number. UnitName and
 * UnitPosition hold details of that unit.
 */
namespace DaldaLia.M5.BusinessObjects
{
    using SystemResources.Unit;
    
    public class AlarmSection : BusinessObject
    {
        public AlarmSectionCompositeId CompositeId { get; set; }
        public int UnitId { get; set; }
        public string Name { get; set; }
        public string TypeName { get; set; }
        public int AlarmAddress { get; set; }
        public int InputPortNumber { get; set; }
        public bool IsVirtualConnection { get; set; }
        public int IconId { get; set; }
        public int CentralUnitConnectionId { get; set; }

        public string UnitName { get; set; }
        public string UnitPosition { get; set; }
    }

    public class AlarmSectionCompositeId : BusinessObject
    {
        public int AlarmAreaId { get; set; }
        public InputOutputType InputOrOutput { get; set; }
        public int UnitId { get; set; }
        public int UnitInputOutputNumber { get; set; }
    }
}
