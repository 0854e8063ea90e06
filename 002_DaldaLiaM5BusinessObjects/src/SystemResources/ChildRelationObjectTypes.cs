// Which kinds of child objects a child-relation or children query asks for (combinable).
namespace SystemResources
{
    [System.Flags]
    public enum ChildRelationObjectTypes
    {
        None = 0,
        Domain = 1,
        CentralUnitConnection = 2,
        CentralUnit = 4,
        Unit = 8,
        AlarmSystem = 16,
        AlarmArea = 32,
        AttendanceArea = 64,
        All = Domain | CentralUnitConnection | CentralUnit | Unit | AlarmSystem | AlarmArea | AttendanceArea
    }
}
