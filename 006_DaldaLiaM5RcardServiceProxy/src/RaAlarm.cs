using System;
using System.ComponentModel;
using M5ServerTypes.Utilities;

namespace DaldaLia.M5.RcardService.Proxy
{
    /// <summary>
    /// Active alarm class, built from an event with alarm configuration.
    /// </summary>
    public class RaAlarm : EventArgs, IComparable, INotifyPropertyChanged
    {
        /// <summary>
        /// Fired when any property on this alarm has changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #region Properties

        /// <summary>
        /// Gets the alarm group.
        /// </summary>
        /// <value>The alarm group.</value>
        public string AlarmGroup { get; private set; }

        /// <summary>
        /// Gets the priority of the alarm.
        /// </summary>
        /// <value>The priority.</value>
        public RaEvent.Prio Priority { get; private set; }

        /// <summary>
        /// Gets the domain_id.
        /// </summary>
        /// <value>The domain_id.</value>
        public int DomainId { get; private set; }
        public string DomainName { get; set; }
        /// <summary>
        /// Gets the global_unit_id.
        /// </summary>
        /// <value>The global_unit_id.</value>
        public int GlobalUnitId { get; private set; }
        /// <summary>
        /// Gets the local_unit_id.
        /// </summary>
        /// <value>The local_unit_id.</value>
        public int UnitId { get; private set; }

        public int GlobalUnitNumber { get; private set; }
        public int UnitNumber { get; private set; }
        public int IoNumber { get; private set; }
        public int ExtensionNumber { get; private set; }
        /// <summary>
        /// Gets the message(s) for the alarm.
        /// </summary>
        /// <value>The message(s) for the alarm.</value>
        public string TextParam { get; private set; }

        public DateTime TimeStamp { get; private set; }
        public string AlarmText { get; private set; }
        /// <summary>
        /// Backing field for the alarm_state.
        /// </summary>
        private int _alarmState;

        public int AlarmOptions { get; private set; }
        public int Id { get; private set; }

        public int AlarmType { get; private set; }
        public string AlarmTypeText { get; private set; }
        public string UnitName { get; set; }
        public string Position { get; set; }
        /// <summary>
        /// With an empty Position this begins with a space.
        /// </summary>
        public string UnitInfo { get { return Position + " " + UnitName; } }
        #endregion
        /// <summary>
        /// Gets whether this alarm message is to be displayed by monitoring gui or not.
        /// </summary>
        /// <value>whether this alarm message is to be displayed by monitoring gui or not.</value>
        public bool DisplayInGui { get; private set; }
        public int AlarmAreaId { get; set; }
        public int AlarmState
        {
            get
            {
                return _alarmState;
            }
            set
            {
                // An unchanged state raises no events, so a constructor state of 0 notifies
                // nothing.
                if (_alarmState == value)
                {
                    return;
                }
                _alarmState = value;
                OnPropertyChanged("AlarmState");
                // These two properties are computed from AlarmState, so they change with it.
                OnPropertyChanged("NeedPassword");
                OnPropertyChanged("NeedSigning");
            }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the handler first keeps a listener that unsubscribes after the null check
            // from causing a null call.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public bool NeedPassword
        {
            get
            {
                // Every state that needs a password also needs signing.
                return AlarmState == 7 || AlarmState == 8;
            }
        }

        public bool NeedSigning
        {
            get
            {
                return AlarmState == 2 || AlarmState == 8 || AlarmState == 4 || AlarmState == 7;
            }
        }

        /// <summary>
        /// Init all members.
        /// </summary>
        /// <param name="domainId">domain_id.</param>
        /// <param name="globalUnitId">global_unit_id.</param>
        /// <param name="alarmText">Alarm text.</param>
        /// <param name="alarmOptions">Bitmask for alarm options.</param>
        /// <param name="alarmState">State of alarm.</param>
        /// <param name="textParam">Message(s) related to this alarm.</param>
        public RaAlarm(int domainId, int globalUnitId,
            DateTime timestamp,
                       string alarmText, int alarmOptions, int alarmState, int alarmType, int id, int param1, int param2, int param3, string paramEx,
                       string textParam, bool displayInGui)
        {
            DomainName = "-";
            Id = id;
            DomainId = domainId;
            GlobalUnitId = globalUnitId;
            TimeStamp = timestamp;
            AlarmText = alarmText;
            AlarmOptions = alarmOptions;
            AlarmState = alarmState;
            AlarmType = alarmType;
            DisplayInGui = displayInGui;
            AlarmGroup = "#";
            UnitName = "";
            Position = "";
            Priority = RaEvent.Prio.Medium;
            TextParam = textParam;
            var alarmTypeCode = AlarmType;
            // An empty paramEx still yields one element, so paramExFields[0] exists; paramEx must
            // not be null.
            string[] paramExFields = paramEx.Length == 0 ? new[] { "" } : paramEx.Split(',');
            // Bits 16 to 23 of AlarmType, when non-zero, replace the whole value as the type used
            // below; for example 0x00030001 gives alarmTypeCode = 3.
            if (((AlarmType & 0x00ff0000) / 0x00010000) > 0)
            {
                alarmTypeCode = ((AlarmType & 0x00ff0000) / 0x00010000) & 0x000000ff;
            }
            GlobalUnitNumber = M5Converter.UnitIdToUnitNumber(GlobalUnitId);
            ExtensionNumber = M5Converter.UnitIdToExtensionNumber(GlobalUnitId);
            {
                int ioNumber;
                // If the first paramEx field is not an integer, IoNumber is 0 and the converter is
                // not called.
                ioNumber = int.TryParse(paramExFields[0], out ioNumber) ? M5Converter.ParamExToInputIoNumber(ioNumber) : 0;
                IoNumber = ioNumber;
            }

            // For these types the local unit comes from param1; all others use the global unit.
            if (alarmTypeCode >= 2 && alarmTypeCode <= 4) // input / output / door
            {
                UnitId = M5Converter.ParamToLocalUnitId(param1, GlobalUnitId);
                UnitNumber = M5Converter.ParamToUnitNumber(param1);
            }
            else
            {
                UnitId = GlobalUnitId;
                UnitNumber = GlobalUnitNumber;
            }

            //Chop up alarm type and options
            string[] textParamSegments = TextParam.Split('¤');
            if (textParamSegments.Length == 0)
            {
                return;
            }
            // The first '¤' segment is always taken as the type text. For
            // "Fire¤group=A¤priority=2" this gives "Fire", group "A" and priority 2.
            AlarmTypeText = textParamSegments[0];
            try
            {
                foreach (string segment in textParamSegments)
                {
                    // Matches "group=" anywhere in a segment and takes everything after its first
                    // '='. A later matching segment overwrites an earlier one, and a segment
                    // holding both keys counts only as a group.
                    if (segment.IndexOf("group=", StringComparison.OrdinalIgnoreCase) != -1)
                    {
                        AlarmGroup = segment.Substring(segment.IndexOf("=", StringComparison.OrdinalIgnoreCase) + 1);
                    }
                    else if (segment.IndexOf("priority=", StringComparison.OrdinalIgnoreCase) != -1)
                    {
                        int prio;
                        prio = int.TryParse(segment.Substring(segment.IndexOf("=", StringComparison.OrdinalIgnoreCase) + 1), out prio) ? prio : 0;
                        // A value that fails to parse becomes 0, and any value not defined in
                        // RaEvent.Prio becomes 5.
                        Priority = Enum.IsDefined(typeof(RaEvent.Prio), prio) ? (RaEvent.Prio)prio : RaEvent.Prio.Low;
                    }
                }
            }

            catch (Exception)
            {
                // Any exception resets both group and priority to their defaults, even if one of
                // them was already parsed.
                AlarmGroup = "#";
                Priority = RaEvent.Prio.Medium;
            }

        }
        /// <summary>
        /// Compares alarms to the timestamp of the event.
        /// </summary>
        /// <param name="obj">the alarm to be compared with this one.</param>
        /// <returns>a positive, negative, or zero value, depending on the comparison</returns>
        public int CompareTo(object obj)
        {
            // Null or any other type compares as equal.
            if ( !(obj is RaAlarm) )
            {
                return 0;
            }
            RaAlarm other = (RaAlarm)obj;
            return TimeStamp.CompareTo(other.TimeStamp);
        }
    }
}
