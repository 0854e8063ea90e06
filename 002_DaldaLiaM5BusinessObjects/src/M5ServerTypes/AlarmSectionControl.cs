// Command sent to an alarm section; its number becomes the command number of an
// AlarmSectionCommand.
namespace M5ServerTypes.Types
{
    public enum AlarmSectionControl
    {
        Connect,
        Disconnect,
        Reset,
        Sign
    }
}
