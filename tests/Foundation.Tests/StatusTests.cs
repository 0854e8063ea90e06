/*
 * Tests the status classes that turn unit states into display text. Each case builds a
 * CameraStatus, DoorStatus, AlarmAreaStatus, AlarmSectionStatus or AttendanceStatus with null for
 * the first two constructor arguments and the stub language service. It then sets state properties
 * and compares flags, AlarmStatusMessage or ExtraInformation with the expected text ids.
 */
using DaldaLia.M5.LanguageServices;
using DaldaLia.M5.RcardModel;
using M5ServerTypes.Types;
using Xunit;

namespace Foundation.Tests
{
    /// <summary>
    /// Status objects turn server states into the text a client shows; texts come back as "#id".
    /// </summary>
    public class StatusTests
    {
        private class Texts : ILanguageService
        {
            public string GetText(int textId) { return "#" + textId; }
        }

        /// <summary>
        /// One instance serves every test, since Texts keeps no state.
        /// </summary>
        private static readonly Texts Lang = new Texts();

        [Theory]
        [InlineData(AlarmState.Active, true, false, false)]
        [InlineData(AlarmState.SigningActive, true, false, false)]
        [InlineData(AlarmState.ActiveSigning, true, true, false)]
        [InlineData(AlarmState.ActiveAfterPwd, true, true, true)]
        [InlineData(AlarmState.WaitingForPassword, false, true, true)]
        [InlineData(AlarmState.InactiveNotSigned, false, true, false)]
        [InlineData(AlarmState.Issued, false, false, false)]
        public void AbstractUnitStatusDerivesFlagsFromTheAlarmState(AlarmState state, bool active, bool signing, bool password)
        {
            var status = new CameraStatus(null, null, Lang) { CurrentAlarmState = state };

            // IsAlarmStateUndefinied stays false for all these defined states, and NeedPassword is
            // set only for ActiveAfterPwd and WaitingForPassword.
            Assert.Equal(new[] { active, signing, password, false }, new[] { status.IsActive, status.NeedSigning, status.NeedPassword, status.IsAlarmStateUndefinied });
        }

        [Theory]
        [InlineData(AlarmState.NotExecuted, "#62012")]
        [InlineData(AlarmState.Disabled, "#62020")]
        [InlineData(AlarmState.Active, "?")]
        public void CameraStatusShowsTheAlarmStateText(AlarmState state, string expected)
        {
            // An Active alarm gives "?" rather than a text id.
            Assert.Equal(expected, new CameraStatus(null, null, Lang) { CurrentAlarmState = state }.AlarmStatusMessage);
        }

        [Theory]
        [InlineData(null, false, false, "#62180")]
        [InlineData("IsDoorOpen", true, false, "#62139")]
        [InlineData("IsDoorOpen", true, true, "#62138")]
        [InlineData("HasDoorThreatAlarm", true, false, "#30466 (#62139)")]
        [InlineData("HasDoorSabotageTamper", true, true, "#6961 (#62138)")]
        [InlineData("HasDoorSabotageOnBalancedInput", true, false, "#7794 - #4962 (#62139)")]
        [InlineData("HasDoorBoltFault", true, false, "#12721 - #507 (#62139)")]
        [InlineData("HasDoorKeyBoardErrorLimit", true, false, "#30480 (#62139)")]
        [InlineData("IsDoorForced", true, false, "#62158 (#62139)")]
        [InlineData("IsDoorProppedOpen", true, false, "#62157 (#62139)")]
        public void DoorStatusShowsTheHighestRankingDoorAlarmWithTheLockState(string flag, bool statusKnown, bool unlocked, string expected)
        {
            // Setting IsDoorProppedOpen together with HasDoorThreatAlarm shows that the threat
            // alarm outranks propped open (#30466, not #62157).
            var door = new DoorStatus(null, null, Lang) { IsDoorUnLocked = unlocked, IsDoorProppedOpen = flag == "HasDoorThreatAlarm" };
            // HasComError is cleared only when the status is known; left alone with no flag set,
            // the door gives #62180, the same text other tests get for Undefinied or HasComError.
            if (statusKnown) door.HasComError = false;
            // Reflection sets the bool property named by the case. The lock state follows the
            // alarm text in parentheses, #62138 when unlocked and #62139 when locked, and some
            // alarms join two texts with " - ".
            if (flag != null) typeof(DoorStatus).GetProperty(flag).SetValue(door, true, null);

            Assert.Equal(expected, door.AlarmStatusMessage);
        }

        [Theory]
        [InlineData(ArmState.Unknown, false, 0, false, null, true, "#33848")]
        [InlineData(ArmState.Armed, false, 0, false, null, true, "#33850")]
        [InlineData(ArmState.Armed, true, 0, false, null, true, "#33850 (#30495)")]
        [InlineData(ArmState.NotReady, true, 3, false, null, false, "#33848 (#30496)")]
        [InlineData(ArmState.NotReady, true, 2, false, null, false, "#33848")]
        [InlineData(ArmState.Disarming, false, 0, false, null, true, "#33849")]
        [InlineData(ArmState.ArmingAndWaitingPassword, false, 0, false, null, true, "#61223")]
        [InlineData(ArmState.Armed, false, 0, true, null, true, "#62185")]
        [InlineData(ArmState.Armed, false, 0, true, AlarmState.WaitingForPassword, true, "?")]
        [InlineData(ArmState.Armed, false, 0, true, AlarmState.Undefinied, true, "#62180")]
        public void AlarmAreaStatusShowsAlarmThenArmState(ArmState arm, bool armError, int errorNumber, bool alarmOn, AlarmState? alarm, bool armed, string expected)
        {
            // An arm error adds #30495 for error number 0 and #30496 for 3, but nothing for 2.
            // NotReady shows the same #33848 as Unknown and is the only row with IsArmed false.
            // With AlarmOn the alarm replaces the arm text: #62185 with no alarm state set, and
            // #62180 for Undefinied.
            var area = new AlarmAreaStatus(null, null, Lang) { HasComError = false, ArmState = arm, HasArmError = armError, ArmErrorNumber = errorNumber, AlarmOn = alarmOn };
            if (alarm.HasValue) area.CurrentAlarmState = alarm.Value;

            Assert.Equal(armed, area.IsArmed);
            Assert.Equal(expected, area.AlarmStatusMessage);
        }

        [Theory]
        [InlineData(AlarmSectionState.Looking, null, "#62168")]
        [InlineData(AlarmSectionState.Opened, null, "#62108")]
        [InlineData(AlarmSectionState.Closed, null, "#62108")]
        [InlineData(AlarmSectionState.HlAlarm, null, "#62179")]
        [InlineData(AlarmSectionState.Undefinied, null, "#62180")]
        [InlineData((AlarmSectionState)99, null, "#62180")]
        [InlineData(AlarmSectionState.Looking, AlarmState.ActiveSigning, "?")]
        [InlineData(AlarmSectionState.Looking, AlarmState.Disabled, "#62168")]
        public void AlarmSectionStatusShowsTheSectionStateUnlessTheAlarmIsActive(AlarmSectionState state, AlarmState? alarm, string expected)
        {
            // Opened and Closed share #62108, and an undefined value such as 99 falls back to
            // #62180 like Undefinied; an ActiveSigning alarm overrides the section text, but a
            // Disabled one does not.
            var section = new AlarmSectionStatus(null, null, Lang) { HasComError = false, AlarmSectionState = state };
            if (alarm.HasValue) section.CurrentAlarmState = alarm.Value;

            Assert.Equal(expected, section.AlarmStatusMessage);
        }

        [Theory]
        [InlineData(true, true, 0, "#62180")]
        [InlineData(false, true, 1, "#62136")]
        [InlineData(false, false, 0, "#62137")]
        [InlineData(false, false, 1, "#36746")]
        public void AttendanceStatusShowsOccupancy(bool comError, bool empty, int levelHigh, string expected)
        {
            // HasComError gives #62180 whatever the occupancy. Otherwise an empty area gives
            // #62136, and an occupied one gives #62137 at BtLevelHigh 0 and #36746 at 1.
            // ExtraInformation shows the card count (4) only when the area is not empty.
            var attendance = new AttendanceStatus(null, null, Lang) { HasComError = comError, IsAreaEmpty = empty, BtLevelHigh = levelHigh, NumberOfCardsInArea = 4 };

            Assert.Equal(expected, attendance.AlarmStatusMessage);
            Assert.StartsWith(empty ? "#62023!" : "#62109: 4", attendance.ExtraInformation);
        }
    }
}
