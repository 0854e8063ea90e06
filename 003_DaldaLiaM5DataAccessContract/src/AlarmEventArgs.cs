/*
 * Event data for one alarm, filled once by the constructor and read-only afterwards. Only the
 * alarm text is changed on the way in: it is cut at the first ¤ marker.
 */
using DaldaLia.M5.BusinessObjects;
using System;

namespace DaldaLia.M5.DataAccessContract {

    public class AlarmEventArgs : EventArgs {

        /// <summary>
        /// All values are stored as passed, with no range or null checks, except AlarmText, which
        /// is trimmed after all assignments.
        /// </summary>
        public AlarmEventArgs(int domainId, int unitId, DateTime timestamp, string alarmText, int alarmState, int alarmType, int id,
            int param1, int param2, int param3, string paramEx, string textParam, int alarmOptions, string alarmTypeText) {

            DomainId = domainId;
            UnitId = unitId;
            Timestamp = timestamp;
            AlarmText = alarmText;
            AlarmOptions = alarmOptions;
            AlarmState = alarmState;
            AlarmType = alarmType;
            AlarmTypeText = alarmTypeText;
            Id = id;
            Param1 = param1;
            Param2 = param2;
            Param3 = param3;
            ParamEx = paramEx;
            TextParam = textParam;
            // IndexOf finds the first ¤. Everything from it onward is dropped, so "Door open¤x¤y"
            // becomes "Door open". Text without the marker is kept whole. A null alarmText throws
            // a NullReferenceException here, after the other properties are set.
            int i = AlarmText.IndexOf(@"¤", StringComparison.OrdinalIgnoreCase);
            if (i != -1)
                AlarmText = AlarmText.Substring(0, i);
        }

        public int DomainId { get; private set; }

        public int UnitId { get; private set; }

        public DateTime Timestamp { get; private set; }

        public string AlarmText { get; private set; }

        public int AlarmOptions { get; private set; }

        public int AlarmState { get; private set; }

        public int Id { get; private set; }

        public int AlarmType { get; private set; }

        public string AlarmTypeText { get; private set; }

        public string UnitName { get; private set; }

        public string Position { get; private set; }

        public int Param1 { get; private set; }

        public int Param2 { get; private set; }

        public int Param3 { get; private set; }

        public string ParamEx { get; private set; }

        public string TextParam { get; private set; }
    }
}
