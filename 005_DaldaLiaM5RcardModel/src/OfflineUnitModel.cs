/*
 * Data for one offline unit, including its type, domain, and sync status and time. All are plain
 * auto-properties with no change notification.
 */
using SystemResources;

namespace DaldaLia.M5.RcardModel
{
    public class OfflineUnitModel : BaseModel
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public string Address { get; set; }

        public Unit.UnitType Type { get; set; }

        public int DomainId { get; set; }

        public string Position { get; set; }

        public int SyncStatus { get; set; }

        public string SyncTime { get; set; }
    }
}
