/*
 * Links an alarm area to one numbered input or output on a unit, with Type saying which of the two
 * it is, plus its alarm address.
 */
namespace DaldaLia.M5.BusinessObjects
{
    using SystemResources.Unit;

    public class AlarmRef : BusinessObject
    {
        public int Id { get; set; }
        public InputOutputType Type { get; set; }
        public int UnitId { get; set; }
        public int AlarmAreaId { get; set; }
        public int UnitInputOutputNumber { get; set; }
        public int UnitInputOutputNumberTypeId { get; set; }
        public int AlarmAddress { get; set; }
    }
}
