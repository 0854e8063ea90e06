using System;
using M5ServerTypes.Types;
using Microsoft.Practices.Prism.ViewModel;
using DaldaLia.M5.LanguageServices;


namespace DaldaLia.M5.RcardModel
{
    /// <summary>
    /// Contains an unit in the RCard application 
    /// </summary>
    public abstract class AbstractUnitStatus : NotificationObject, IComparable
    {
        /// <summary>
        /// Defaults to the enum's zero value until the constructor sets it to Inactive.
        /// </summary>
        private AlarmState _currentAlarmState;

        private AlarmType _currentAlarmType;
        private MainEventType _currentMainEventType;
        private bool _isActive;
        private bool _needSigning;
        private bool _needPassword;
        private int _currentEventType;
        /// <summary>
        /// Starts as an empty string so the Equals check in the ResponseMessage setter has an
        /// instance to call on.
        /// </summary>
        private string _responseMsg = "";

        /// <summary>
        /// Language service used to resolve the texts of this unit status
        /// </summary>
        protected readonly ILanguageService LanguageService;

        /// <summary>
        /// Contains the drawingitem and the drawing that this unitstatus belongs to
        /// </summary>
        public DrawingItemModel DrawingItem { get; private set; }
        /// <summary>
        /// Returns the drawing item that the alarmstatus belongs to 
        /// </summary>
        public DrawingModel Drawing { get; private set; }

        private bool _hasComError;


        /// <summary>
        /// Gets or sets he message recieved in the RequestHelpResponse from the central 
        /// 
        /// </summary>
        public string ResponseMessage
        {
            get { return _responseMsg; }
            set
            {
                if (String.Equals(_responseMsg, value))
                {
                    return;
                }
                _responseMsg = value;
                RaisePropertyChanged(() => ResponseMessage);
            }
        }


       
        /// <summary>
        /// True only for Active, ActiveSigning, ActiveAfterPwd and SigningActive. Only the
        /// CurrentAlarmState setter changes it.
        /// </summary>
        public bool IsActive
        {
            get { return _isActive; }
            private set
            {
                if (value.Equals(_isActive))
                {
                    return;
                }
                _isActive = value;
                RaisePropertyChanged(() => IsActive);
            }
        }

        /// <summary>
        /// Setting this also changes IsAlarmStateUndefinied, so both notifications are raised.
        /// </summary>
        public bool HasComError
        {
            get { return _hasComError; }
            set
            {
                if (value.Equals(_hasComError))
                {
                    return;
                }
                _hasComError = value;
                RaisePropertyChanged(() => HasComError);
                RaisePropertyChanged(() => IsAlarmStateUndefinied);
                RaisePropertyChanged(() => AlarmStatusMessage);
            }
        }

        /// <summary>
        /// Used to determine if the value for this unit should be signed in in the 
        /// user interface using a UserControl
        /// </summary>
        public bool NeedSigning
        {
            get { return _needSigning; }
            private set
            {
                if (value.Equals(_needSigning))
                {
                    return;
                }
                _needSigning = value;
                RaisePropertyChanged(() => NeedSigning);
            }
        }
        /// <summary>
        /// Used to determine if this unit should request the user to enter a password before activation
        /// </summary>
        public bool NeedPassword
        {
            get { return _needPassword; }
            private set
            {
                if (value.Equals(_needPassword))
                {
                    return;
                }
                _needPassword = value;
                RaisePropertyChanged(() => NeedPassword);
            }
        }


        /// <summary>
        /// The current event type for this AlarmCharacter.
        /// </summary>
        public int CurrentEventType
        {
            get { return _currentEventType; }
            set
            {
                if (value == _currentEventType) { return; }
                _currentEventType = value;
                RaisePropertyChanged(() => CurrentEventType);
            }
        }

        /// <summary>
        /// Setting this recomputes IsActive, NeedSigning and NeedPassword before any notification
        /// is raised, so listeners always read consistent flags. For example, ActiveAfterPwd makes
        /// all three true, while InactiveNotSigned sets only NeedSigning.
        /// </summary>
        public AlarmState CurrentAlarmState
        {
            get { return _currentAlarmState; }
            set
            {
                if (value == _currentAlarmState)
                {
                    return;
                }
                _currentAlarmState = value;
                // Only these four states count as active. SigningActive is active but does not
                // need signing.
                IsActive = (value == AlarmState.Active) || (value == AlarmState.ActiveSigning) || (value == AlarmState.ActiveAfterPwd) || (value == AlarmState.SigningActive);
                // WaitingForPassword needs signing but is not active, so the status texts still go
                // through the alarm state text.
                NeedSigning = (value == AlarmState.InactiveNotSigned) || (value == AlarmState.WaitingForPassword) || (value == AlarmState.ActiveSigning) || (value == AlarmState.ActiveAfterPwd);
                // Every state that needs a password also needs signing, but not the other way
                // round.
                NeedPassword = value == AlarmState.WaitingForPassword || value == AlarmState.ActiveAfterPwd;
                RaisePropertyChanged(() => CurrentAlarmState);
                // The undefined flag and the status message both depend on the alarm state, so
                // both are notified.
                RaisePropertyChanged(() => IsAlarmStateUndefinied);
                RaisePropertyChanged(() => AlarmStatusMessage);
            }
        }

        /// <summary>
        /// Attribute makes sence if config has changed in central
        /// </summary>
        public bool IsAlarmStateUndefinied
        {
            get { return ((_currentAlarmState == AlarmState.Undefinied) || _hasComError); }
        }

        /// <summary>
        /// Gets whether the drawingitem is fired by an event or alarm
        /// </summary>
        public AlarmType CurrentAlarmType
        {
            get { return _currentAlarmType; }
            set
            {
                if (value == _currentAlarmType)
                {
                    return;
                }
                _currentAlarmType = value;
                RaisePropertyChanged(() => CurrentAlarmType);
                RaisePropertyChanged(() => AlarmStatusMessage);
            }
        }

        /// <summary>
        /// A change notifies AlarmStatusMessage as well, because derived messages may depend on it.
        /// </summary>
        public MainEventType CurrentMainEventType
        {
            get { return _currentMainEventType; }
            set
            {
                if (value == _currentMainEventType)
                {
                    return;
                }
                _currentMainEventType = value;
                RaisePropertyChanged(() => CurrentMainEventType);
                RaisePropertyChanged(() => AlarmStatusMessage);
            }
        }

        /// <summary>
        /// Gets the alarm status message for this unit status item
        /// </summary>
        public abstract string AlarmStatusMessage { get; }

        /// <summary>
        /// Gets a string with additional information regarding the status of the object (e.g. the name of the alarm sections in an alarm area)
        /// </summary>
        public abstract string Information { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="AbstractUnitStatus"/> class. 
        /// </summary>
        protected AbstractUnitStatus(DrawingItemModel drawingItem, DrawingModel drawing, ILanguageService languageService)
        {
            LanguageService = languageService;
            CurrentAlarmState = AlarmState.Inactive;
            CurrentAlarmType = AlarmType.Unknown;
            DrawingItem = drawingItem;
            Drawing = drawing;
        }

        /// <summary>
        /// Nested in AbstractUnitStatus, so it is referenced as AbstractUnitStatus.MainEventType.
        /// </summary>
        public enum MainEventType
        {
            Normal,
            EventFilter,
            AlarmCharacterActive,
            AlarmCharacterInActive,
            AlarmCharacterSigned,
            SameAsAlarmType,
        }

        #region IComparable Members

        /// <summary>
        /// Compares <paramref name="obj"/> to this instance.
        /// </summary>
        /// <param name="obj">The object to compare to.</param>
        /// <returns>
        /// If less than 0, <paramref name="obj"/> is less than this instance.
        /// If 0, <paramref name="obj"/> is equal to this instance.
        /// If greater than 0, <paramref name="obj"/> is greater than this instance.
        /// </returns>
        public int CompareTo(object obj)
        {
            AbstractUnitStatus other = obj as AbstractUnitStatus;
            if (other != null)
            {
                return String.Compare(AlarmStatusMessage, other.AlarmStatusMessage, StringComparison.Ordinal);
            }
            // Anything that is not an AbstractUnitStatus, including null, compares as equal.
            return 0;
        }
        #endregion
    }
}
