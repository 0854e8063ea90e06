/*
 * Groups the fields that together identify an alarm section; having no Id property, its
 * BaseModel.Equals returns false.
 */
using SystemResources;

namespace DaldaLia.M5.RcardModel
{
    public class AlarmSectionCompositeIdModel : BaseModel
    {
        public int AlarmAreaId { get; set; }
        public int UnitInputOutputNumber { get; set; }
        public int UnitId { get; set; }
        public Unit.InputOutputType InputOrOutput { get; set; }
    }
}
