// State of an alarm as the server reports it. NotExecuted..Disabled follow the order of their
// texts (62012-62020, see RcardModel.RaAlarmLang); the remaining states follow in order.
namespace M5ServerTypes.Types
{
    public enum AlarmState
    {
        NotExecuted,
        Executed,
        NotAcknowledged,
        Idle,
        NotAccepted,
        InService,
        Issued,
        Inactive,
        Disabled,
        Active,
        ActiveSigning,
        ActiveAfterPwd,
        SigningActive,
        InactiveNotSigned,
        WaitingForPassword,
        Undefinied
    }
}
