// State of a drawing-unit relation as the server judges it.
namespace SystemResources
{
    public enum RelationStatus
    {
        Unknown,
        Ok,
        UnitMissing,
        DrawingMissing
    }
}
