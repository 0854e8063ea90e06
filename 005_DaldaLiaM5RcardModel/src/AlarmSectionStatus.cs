/*
 * Tracks one alarm section on a drawing and maps its section state to a localized status line.
 * Setters for AlarmSectionState and IsConnected raise AlarmStatusMessage so bound views refresh
 * it. The message first checks the communication error or undefined state, then active or unsigned
 * alarm states, and only then the section state. Information and Address read the
 * AlarmSectionModel held by the DrawingAlarmSectionModel drawing item.
 */
using M5ServerTypes.Types;
using DaldaLia.M5.LanguageServices;




namespace DaldaLia.M5.RcardModel
{
    public class AlarmSectionStatus : AbstractUnitStatus
    {
        private bool _isConnected;
        private AlarmSectionState _alarmSectionState;

        public AlarmSectionStatus(DrawingItemModel drawingItem, DrawingModel drawing, ILanguageService languageService) : base(drawingItem, drawing, languageService)
        {
            IsConnected = true;
             // Starting with HasComError true makes the message text 62180 until the connection is
             // reported and the flag cleared.
             HasComError = true;
        }

        public AlarmSectionState AlarmSectionState
        {
            get { return _alarmSectionState; }
            set
            {
                if (_alarmSectionState == value)
                {
                    return;
                }
                _alarmSectionState = value;
                RaisePropertyChanged(() => AlarmSectionState);
                RaisePropertyChanged(() => AlarmStatusMessage);
            }
        }

        public bool IsConnected
        {
            get { return _isConnected; }
            set
            {
                if (value.Equals(_isConnected))
                {
                    return;
                }

                _isConnected = value;
                RaisePropertyChanged(() => IsConnected);
                RaisePropertyChanged(() => AlarmStatusMessage);
            }
        }

        public AlarmSectionModel GetInnerModel()
        {
            // The cast requires a DrawingAlarmSectionModel drawing item; any other type throws
            // InvalidCastException, which also reaches Information and Address.
            return ((DrawingAlarmSectionModel) DrawingItem).AlarmSection;
        }

        public override string AlarmStatusMessage
        {
            get
            {
                if (IsAlarmStateUndefinied)
                {
                    return LanguageService.GetText(62180);
                }
                // Active and unsigned alarm states, derived in the base class from
                // CurrentAlarmState, show the shared alarm state text from RaAlarmLang instead of
                // the section state.
                if (IsActive || NeedSigning)
                {
                    return RaAlarmLang.GetAlarmStateText(CurrentAlarmState, LanguageService);
                }
                // Undefinied, the default case and the communication error all give text 62180,
                // and Opened and Closed share text 62108.
                switch (AlarmSectionState)
                {
                    case AlarmSectionState.Undefinied:
                        return LanguageService.GetText(62180);
                    case AlarmSectionState.Looking:
                        return LanguageService.GetText(62168);
                    case AlarmSectionState.Looked:
                        return LanguageService.GetText(62169);
                    case AlarmSectionState.NotLooking:
                        return LanguageService.GetText(62170);
                    case AlarmSectionState.NotLooked:
                        return LanguageService.GetText(62171);
                    case AlarmSectionState.Opening:
                        return LanguageService.GetText(62172);
                    case AlarmSectionState.Opened:
                        return LanguageService.GetText(62108);
                    case AlarmSectionState.Closing:
                        return LanguageService.GetText(62174);
                    case AlarmSectionState.Closed:
                        return LanguageService.GetText(62108);
                    case AlarmSectionState.SabotageAlarm:
                        return LanguageService.GetText(62176);
                    case AlarmSectionState.AlarmShortCircuit:
                        return LanguageService.GetText(62177);
                    case AlarmSectionState.AlarmOpenCircuit:
                        return LanguageService.GetText(62178);
                    case AlarmSectionState.HlAlarm:
                        return LanguageService.GetText(62179);
                    default:
                        return LanguageService.GetText(62180);
                }
            }
        }

        public override string Information
        {
            get
            {
                AlarmSectionModel section = GetInnerModel();
                // An empty or null Name falls back to TypeName; e.g. an unnamed section of type
                // Door at address 7 gives Door, a tab, then text 62079 and 7 in parentheses.
                var name = string.IsNullOrEmpty(section.Name) ? section.TypeName : section.Name;
                return name + " \t (" + LanguageService.GetText(62079) + ": " + GetInnerModel().AlarmAddress + ")";
            }
        }

        public int Address
        {
            // Read through GetInnerModel on each access, so it reflects the section model's
            // current AlarmAddress and raises no change notification of its own.
            get { return GetInnerModel().AlarmAddress; }
        }
    }
}
