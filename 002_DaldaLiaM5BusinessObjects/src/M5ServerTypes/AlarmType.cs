// Whether a drawing item was fired by an event or by an alarm.
namespace M5ServerTypes.Types
{
    public enum AlarmType
    {
        Unknown,
        Event,
        Alarm
    }
}
