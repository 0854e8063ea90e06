/*
 * Tracks the arming state of one alarm area on a drawing and turns it into a localized status
 * line. Setting ArmState derives IsArmed, and every setter here also raises AlarmStatusMessage so
 * bound views re-read it. The message follows a fixed priority chain: communication error or
 * undefined state first, then active or signing alarm states, then AlarmOn, then the arm state.
 * Information and GetInnerModel read the AlarmAreaModel held by the DrawingAlarmAreaModel passed
 * as the drawing item.
 */
using System;
using M5ServerTypes.Types;
using DaldaLia.M5.LanguageServices;

namespace DaldaLia.M5.RcardModel
{
    /// <summary>
    /// Contains the status and and alarmArea object
    /// </summary>
    public class AlarmAreaStatus : AbstractUnitStatus
    {
        #region Private Fields
        private int _armErrorNumber;
        private bool _isArmed;
        private bool _hasArmError;
        private bool _alarmOn;
        private ArmState _armState;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="AlarmAreaStatus"/> class.
        /// </summary>
        /// <param name="drawingItem">The drawing alarm area.</param>
        /// <param name="drawing">The drawing.</param>
        /// <param name="languageService">The language service.</param>
        public AlarmAreaStatus(DrawingItemModel drawingItem, DrawingModel drawing, ILanguageService languageService) : base(drawingItem, drawing, languageService)
        { 
            ArmState = ArmState.Unknown;
            // Starting with a communication error makes IsAlarmStateUndefinied true, so the
            // message shows text 62180 until the connection reports in and HasComError is cleared.
            HasComError = true;
        }


        /// <summary>
        /// Raising AlarmStatusMessage here lets a view refresh, since AlarmOn outranks every arm
        /// state in the message.
        /// </summary>
        public bool AlarmOn
        {
            get { return _alarmOn; }
            set
            {
                if (value == _alarmOn)
                {
                    return;
                }
                _alarmOn = value;
                RaisePropertyChanged(() => AlarmOn);
                RaisePropertyChanged(() => AlarmStatusMessage);
            }
        }


        public bool HasArmError
        {
            get { return _hasArmError; }
            set
            {
                if (value == _hasArmError)
                {
                    return;
                }
                _hasArmError = value;
                RaisePropertyChanged(() => HasArmError);
                RaisePropertyChanged(() => AlarmStatusMessage);
            }
        }

        public int ArmErrorNumber
        {
            get { return _armErrorNumber; }
            set
            {
                if (value == _armErrorNumber)
                {
                    return;
                }
                _armErrorNumber = value;
                RaisePropertyChanged(() => ArmErrorNumber);
                RaisePropertyChanged(() => AlarmStatusMessage);
            }
        }

        public ArmState ArmState
        {
            get { return _armState; }
            set
            {
                if (value == _armState)
                {
                    return;
                }
                _armState = value;
                // Resolve current state
                switch (_armState)
                {
                    // NotReady is the only value that clears IsArmed; every other value, Unknown
                    // included, sets it true.
                    case ArmState.NotReady:
                        IsArmed = false;
                        break;
                    default:
                        IsArmed = true;
                        break;
                }
                RaisePropertyChanged(() => ArmState);
                RaisePropertyChanged(() => AlarmStatusMessage);
            }
        }

        public bool IsArmed
        {
            get { return _isArmed; }
            private set
            {
                if (value == _isArmed)
                {
                    return;
                }
                _isArmed = value;
                RaisePropertyChanged(() => IsArmed);
                RaisePropertyChanged(() => AlarmStatusMessage);
            }
        }

        public AlarmAreaModel GetInnerModel()
        {
            // The cast requires DrawingItem to be a DrawingAlarmAreaModel; any other item type
            // throws InvalidCastException here and in Information.
            return ((DrawingAlarmAreaModel) DrawingItem).AlarmArea;
        }

        public override string AlarmStatusMessage
        {
            get
            {
                // The earliest matching check wins, so a communication error hides every alarm and
                // arm state, and an active or unsigned alarm hides AlarmOn and ArmState.
                if (IsAlarmStateUndefinied)
                {
                    return LanguageService.GetText(62180);
                }
                if (IsActive || NeedSigning)
                {
                    return RaAlarmLang.GetAlarmStateText(CurrentAlarmState, LanguageService);
                }
                if (AlarmOn)
                {
                    return LanguageService.GetText(62185);
                }
                if (ArmState == ArmState.Armed)
                {
                    // With an arm error the armed text gets a suffix, e.g. Armed plus HasArmError
                    // yields text 33850, a space, then text 30495 in parentheses.
                    if (HasArmError)
                    {
                        return LanguageService.GetText(33850) + " (" + LanguageService.GetText(30495) + ")";
                    }
                    return LanguageService.GetText(33850);
                }
                if (ArmState == ArmState.NotReady)
                {
                    // Only arm error number 3 adds the suffix; a NotReady area with any other
                    // error number shows the plain text 33848.
                    if (HasArmError && ArmErrorNumber == 3)
                    {
                        return LanguageService.GetText(33848) + " (" + LanguageService.GetText(30496) + ")";
                    }
                    return LanguageService.GetText(33848);
                }
                if (ArmState == ArmState.Arming)
                {
                    return LanguageService.GetText(62159);
                }
                if (ArmState == ArmState.DelayedArming)
                {
                    return LanguageService.GetText(62160);
                }
                if (ArmState == ArmState.DelayedDisarming)
                {
                    return LanguageService.GetText(62161);
                }
                if (ArmState == ArmState.Disarming)
                {
                    return LanguageService.GetText(33849);
                }
                if (ArmState == ArmState.ArmedAndWaitingPassword)
                {
                    return LanguageService.GetText(61222);
                }
                 if (ArmState == ArmState.ArmingAndWaitingPassword)
                {
                    return LanguageService.GetText(61223);
                }
                // Any arm state not matched above, such as Unknown, falls back to the same text as
                // NotReady.
                return LanguageService.GetText(33848);
            }
        }

        public override string Information
        {
            get
            {
                AlarmAreaModel area = GetInnerModel();
                // Name2 is preferred when it is non-empty; null or empty falls back to Name.
                if (String.IsNullOrEmpty(area.Name2))
                {
                    return area.Name;
                }
                return area.Name2;
            }
        }
    }
}
