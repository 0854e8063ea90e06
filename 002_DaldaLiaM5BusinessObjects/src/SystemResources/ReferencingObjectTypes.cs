// Which kinds of objects a referencing-objects query asks for (combinable).
namespace SystemResources
{
    [System.Flags]
    public enum ReferencingObjectTypes
    {
        None = 0,
        Drawing = 1,
        DrawingItem = 2,
        All = Drawing | DrawingItem
    }
}
