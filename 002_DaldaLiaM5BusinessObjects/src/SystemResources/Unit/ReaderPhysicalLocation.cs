// Where a reader of a terminal bus unit is mounted relative to its door.
namespace SystemResources.Unit
{
    public enum ReaderPhysicalLocation
    {
        Unknown,
        Inside,
        Outside
    }
}
