// Arm state of an alarm area. NotReady is the zero value: a status object starts there and its
// constructor then sets Unknown, which counts as armed (see RcardModel.AlarmAreaStatus).
namespace M5ServerTypes.Types
{
    public enum ArmState
    {
        NotReady,
        Disarming,
        Armed,
        Arming,
        DelayedArming,
        DelayedDisarming,
        ArmedAndWaitingPassword,
        ArmingAndWaitingPassword,
        Unknown
    }
}
