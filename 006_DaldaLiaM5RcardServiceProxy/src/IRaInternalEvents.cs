/*
 * Defines the EventArgs payloads the proxy passes to event handlers: general unit events, alarm
 * area state changes, attendance counters, extended events with XML parameters and progress bar
 * updates. Most of these types only copy constructor arguments into read-only properties. RaEvent
 * does more. Its constructor derives extension, IO and unit numbers through M5Converter, and it
 * parses an event group and a priority out of a text parameter string. A few RaEvent properties
 * (domain name, unit name, position and display unit number) keep public setters and start as
 * placeholder values.
 */
using System;

namespace DaldaLia.M5.RcardService.Proxy
{
    #region RaEvent

    public class RaEvent : EventArgs
    {
        /// <summary>
        /// Numbered in reverse: High is 1 and Low is 5, so a smaller value means a higher priority.
        /// </summary>
        public enum Prio
        {
            Low = 5,
            MediumLow = 4,
            Medium = 3,
            MediumHigh = 2,
            High = 1
        };
        public string EventGroupName { get; private set; }
        public Prio Priority { get; private set; }
        public int DomainId { get; private set; }
        public string DomainName { get; set; }
        public int UnitId { get; private set; }
        public DateTime TimeStamp { get; private set; }
        public string Message { get; private set; }
        public int Id { get; private set; }
        public int EvOptions { get; private set; }
        public int EventType { get; private set; }
        public int LPkCameraRelation { get; private set; }
        public int ExtensionNumber { get; private set; }
        public int IoNumber { get; private set; }
        public int UnitNumber { get; private set; }
        public int GlobalUnitNumber { get; private set; }
        public string DisplayUnitNumber { get; set; }

        public string UnitName { get; set; }
        public string Position { get; set; }

        public bool DisplayInGui { get; private set; }

        /// <summary>
        /// paramEx and textParam are dereferenced before the try block, so both must be non-null or
        /// construction throws.
        /// </summary>
        public RaEvent(int domainId, int unitId, DateTime timestamp, string message, int id, int evOptions, int eventType, int lPkCameraRelation,
                            int param1, int param2, int param3, string paramEx, string textParam, bool displayInGui)
        {
            // DomainName starts as "-", and the unit name, position and display unit number start
            // as empty strings; all four can be replaced by the caller after construction.
            DomainName = "-";

            Id = id;
            DomainId = domainId;
            UnitName = "";
            Position = "";
            DisplayUnitNumber = "";

            UnitId = unitId;
            TimeStamp = timestamp;
            Message = message;
            EvOptions = evOptions;
            EventType = eventType;
            LPkCameraRelation = lPkCameraRelation;
            DisplayInGui = displayInGui;


            // Params
            EventGroupName = "#";
            Priority = Prio.Medium;
            // An empty paramEx becomes a single empty entry, so index 0 always exists. Only the
            // first comma-separated value is used, e.g. "12,3" passes 12 to
            // ParamExToInputIoNumber.
            string[] paramExStrings = paramEx.Length == 0 ? new[] { "" } : paramEx.Split(',');
            ExtensionNumber = M5ServerTypes.Utilities.M5Converter.UnitIdToExtensionNumber(UnitId);
            int ioParam;
            // If the first entry is not an integer, as in the empty case, IoNumber is 0 and the
            // converter is not called.
            IoNumber = int.TryParse(paramExStrings[0], out ioParam) ? M5ServerTypes.Utilities.M5Converter.ParamExToInputIoNumber(ioParam) : 0;
            GlobalUnitNumber = M5ServerTypes.Utilities.M5Converter.UnitIdToUnitNumber(UnitId);
            // GlobalUnitNumber is derived from the unit id, while UnitNumber is derived from
            // param1.
            UnitNumber = M5ServerTypes.Utilities.M5Converter.ParamToUnitNumber(param1);

            // Entries are separated by '¤' and handled one by one, with later entries overwriting
            // earlier ones, so "group=A¤group=B" ends with group B.
            var textParamEntries = textParam.Split('¤');
            if (textParamEntries.Length == 0) return;
            try
            {
                foreach (var parameter in textParamEntries)
                {
                    // Keys match anywhere in the entry, ignoring case, and the value is everything
                    // after the first '=', so "Group=Doors" yields "Doors". An entry that contains
                    // group= is never checked for priority.
                    if (parameter.IndexOf(@"group=",StringComparison.OrdinalIgnoreCase) != -1)
                    {
                        EventGroupName = parameter.Substring(parameter.IndexOf("=", StringComparison.OrdinalIgnoreCase) + 1);
                    }
                    else if (parameter.IndexOf(@"priority=", StringComparison.OrdinalIgnoreCase) != -1)
                    {
                        int priority;
                        // A non-numeric value leaves priority at 0, which is not a Prio member, so
                        // it becomes Low, as does an undefined number such as 9; "priority=2"
                        // gives MediumHigh.
                        int.TryParse(parameter.Substring(parameter.IndexOf("=", StringComparison.OrdinalIgnoreCase) + 1), out priority);
                        Priority = Enum.IsDefined(typeof(Prio), priority) ? (Prio)priority : Prio.Low;
                    }
                }
            }
            catch (Exception)
            {
                // Any exception while parsing resets both values to their defaults, discarding
                // whatever earlier entries had set.
                EventGroupName = "#";
                Priority = Prio.Medium;
            }
        }

    }
    #endregion
    #region RaAlarmEvent
    public class RaAlarmAreaEvent : EventArgs
    {
        //Av PK1, enbart relevant för meddelande från RC-Server
        public int ZoneNumber { get; private set; }
        //AlarmState som i RaAlarmAreaIo, 0=OFF,1=TURNING_ON,2=ON,3=TURNING_OFF,4=PART_ON,5=PART_ON_TURNING_OFF
        public int AlarmAreaState { get; private set; }
        //AlarmStateParams som i RaAlarmAreaIo
        //Utökade parametrar för larmområdets tillstånd
        public int AlarmStateParams { get; private set; }
        //Om null gjordes ej armering, annars: RA_ALARM_AREA_STATE_ERROR_**	LPTSTR Felorsak på svenska eller engelska	RA_ARMSTATE_ERROR i M5MsgEx.h]
        //Ger felmeddelande vid forcerad armering. Innehåller även larmområdenas namn ex. (Larmområde 1, larmområde 3)
        public int ArmingError { get; private set; }
        //Vid svar på force arm är parametern satt till DepZoneNr som finns skickat som parameter i forc arm funktionen
        public int DepZoneNr { get; private set; }
        //Används endast vid arming response nuvarande skickat OkToArmResponseFound, ej implenterat i usersoftware:
        public int AlarmOnOptions { get; private set; }
        /// <summary>
        /// Values are stored exactly as given; no state or error code is checked against the
        /// meanings listed above.
        /// </summary>
        public RaAlarmAreaEvent(int zoneNumber, int alarmAreaState, int alarmStateParams, int armingError, int depZoneNr, int bAlarmOnOptions )
        {
            ZoneNumber = zoneNumber;
            AlarmAreaState = alarmAreaState;
            AlarmStateParams = alarmStateParams;
            ArmingError = armingError;
            DepZoneNr = depZoneNr;
            AlarmOnOptions = bAlarmOnOptions;
        }
    }

    #endregion

    #region RaAttendanceEvent

    /// <summary>
    /// Holds attendance zone counters exactly as received. The constructor does no conversion or
    /// validation, and BstrZeroTime stays a string.
    /// </summary>
    public class RaAttendanceEvent : EventArgs
    {
        public int MoveZoneNumber { get; private set; }
        public int BtLevelNotZero { get; private set; }
        public int BtLevelHigh { get; private set; }
        public int BtMaxStayTimeAlarm { get; private set; }
        public int BtStoppedCount { get; private set; }
        public int BtStoppedAntiPassback { get; private set; }
        public int DwCount { get; private set; }
        public int DwTotalInCount { get; private set; }
        public string BstrZeroTime { get; private set; }

        public RaAttendanceEvent(int movezonenumber, int btlevelnotzero, int btlevelhigh, int btmaxstaytimealarm, int btstoppedcount, int btstoppedantipassback, int dwcount, int dwtotalincount, string bstrzerotime)
        {
            MoveZoneNumber = movezonenumber;
            BtLevelNotZero = btlevelnotzero;
            BtLevelHigh = btlevelhigh;
            BtMaxStayTimeAlarm = btmaxstaytimealarm;
            BtStoppedCount = btstoppedcount;
            BtStoppedAntiPassback = btstoppedantipassback;
            DwCount = dwcount;
            DwTotalInCount = dwtotalincount;
            BstrZeroTime = bstrzerotime;
        }
    }
     

    #endregion

    public class ExtraEvent : EventArgs
    {
        //EventExType, 0=Status, 1=Sessions, 2=NumberSessions
        public int EventType { get; private set; }

        //BSTR containing parameters (XML)
        public string EventArguments { get; private set; }

        /// <summary>
        /// Stores the type code and the XML text without parsing; reading the XML is left to
        /// whoever handles the event.
        /// </summary>
        public ExtraEvent(int eventExType, string bstrParam)
        {
            EventType = eventExType;
            EventArguments = bstrParam;
        }
    }

    /// <summary>
    /// Unlike the other payloads it has no constructor. Both properties are assigned directly and
    /// hold false and 0 until set.
    /// </summary>
    public class ProgressBarEventArgs : EventArgs
    {
        /// <summary>
        /// Progress bar will only be displayed it set to true
        /// </summary>
        public bool ProgressBarShow { get; set; }

        /// <summary>
        /// The value in percentage of the progress bar
        /// </summary>
        public double ProgressBarValue { get; set; }
    }
}
