// State of an alarm section (one alarm input). Undefinied is the zero value; the others follow
// the order of their texts (62168-62179, see RcardModel.AlarmSectionStatus).
namespace M5ServerTypes.Types
{
    public enum AlarmSectionState
    {
        Undefinied,
        Looking,
        Looked,
        NotLooking,
        NotLooked,
        Opening,
        Opened,
        Closing,
        Closed,
        SabotageAlarm,
        AlarmShortCircuit,
        AlarmOpenCircuit,
        HlAlarm
    }
}
