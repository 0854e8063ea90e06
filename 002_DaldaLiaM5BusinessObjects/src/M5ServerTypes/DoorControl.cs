// Command sent to a door; its number becomes the command number of a DoorCommand.
namespace M5ServerTypes.Types
{
    public enum DoorControl
    {
        Normal,
        Unlock,
        Lock,
        OpenMomentarily
    }
}
