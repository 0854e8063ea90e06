/*
 * Read-only event data for an alarm zone's state: the zone number, area state, state parameters,
 * arming error, a dependent zone number and option flags.
 */
using DaldaLia.M5.BusinessObjects;
using System;

namespace DaldaLia.M5.DataAccessContract {

    public class ZoneEventArgs : EventArgs {
        public ZoneEventArgs(int zoneNumber, int alarmAreaState, int alarmStateParams, int armingError, int depZoneNr, int bAlarmOnOptions) {

            ZoneNumber = zoneNumber;
            AlarmAreaState = alarmAreaState;
            AlarmStateParams = alarmStateParams;
            ArmingError = armingError;
            DepZoneNr = depZoneNr;
            // The constructor's bAlarmOnOptions argument is stored as AlarmOnOptions.
            AlarmOnOptions = bAlarmOnOptions;
        }

        public int ZoneNumber { get; private set; }

        public int AlarmAreaState { get; private set; }

        public int AlarmStateParams { get; private set; }

        public int ArmingError { get; private set; }

        public int DepZoneNr { get; private set; }
        public int AlarmOnOptions { get; private set; }
    }
}
