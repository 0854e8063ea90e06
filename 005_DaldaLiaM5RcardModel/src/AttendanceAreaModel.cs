/*
 * Plain data for an attendance area and its parent area link; no property raises change
 * notifications.
 */
using Microsoft.Practices.Prism.ViewModel;

namespace DaldaLia.M5.RcardModel
{
    public class AttendanceAreaModel : BaseModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Name2 { get; set; }
        public int UnitId { get; set; }
        public int CentralUnitConnectionId { get; set; }
        public int ParentAttendanceAreaId { get; set; }
    }
}
