/*
 * Link record between one drawing and one unit, with the relation type and flags for how the
 * drawing is used for that unit. All members are plain auto-properties that raise no change
 * notification.
 */
using SystemResources;

namespace DaldaLia.M5.RcardModel
{
    public class DrawingUnitRelationModel : BaseModel
    {
        public int Id { get; set; }
        public int DrawingId { get; set; }
        public int UnitId { get; set; }
        public DrawingUnitRelationType DrawingUnitRelationType { get; set; }

        public bool IsDefaultDrawing { get; set; }
        public bool IsEvacuationPlan { get; set; }
        public bool IsLogonRequired { get; set; }
        public bool BringToFrontOnAlarm { get; set; }
        public bool IsPublicDoorStatePlan { get; set; }
        public bool IsPublicAlarmZonePlan { get; set; }
    }
}
