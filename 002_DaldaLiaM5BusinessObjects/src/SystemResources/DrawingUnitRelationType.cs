// Kind of unit a drawing is linked to by a drawing-unit relation.
namespace SystemResources
{
    public enum DrawingUnitRelationType
    {
        Unknown,
        Unit,
        CentralUnit,
        AlarmArea,
        AttendanceArea,
        Camera
    }
}
