/*
 * Tracks the live state of a door drawing item as flags and turns them into one localized alarm
 * line. Each flag setter ignores repeated values; otherwise it stores the value and raises change
 * notification for itself and for AlarmStatusMessage, so a bound alarm text re-reads after every
 * real change. AlarmStatusMessage reports an undefined alarm state on its own. Otherwise it picks
 * the first active condition in a fixed priority order and appends the lock state in parentheses.
 */
using DaldaLia.M5.LanguageServices;

namespace DaldaLia.M5.RcardModel
{
	public class DoorStatus : AbstractUnitStatus
	{
		/// <summary>
		/// All flags start false; they are changed only through the properties below, which handle
		/// notification.
		/// </summary>
		private bool _isDoorOpen;
		private bool _isDoorUnLocked;
		private bool _isDoorProppedOpen;
		private bool _isDoorForced;
		private bool _isDoorBoltOpen;
		private bool _hasDoorBoltFault;
		private bool _hasDoorLocalAlarmConnected;
		private bool _hasDoorThreatAlarm;
		private bool _hasDoorKeyBoardErrorLimit;
		private bool _hasDoorSabotageOnBalancedInput;
		private bool _hasDoorSabotageTamper;

		public DoorStatus(DrawingItemModel drawingItem, DrawingModel drawing, ILanguageService languageService) : base(drawingItem, drawing, languageService)
		{
			// The field is already false, so this assignment hits the equality check and raises no
			// notification.
			IsDoorUnLocked = false;
			// A new door status starts with HasComError set until the flags are updated.
			HasComError = true;
		}

		/// <summary>
		/// Every flag property below follows this pattern: return early on an equal value, then
		/// notify twice.
		/// </summary>
		public bool IsDoorOpen
		{
			get { return _isDoorOpen; }
			set
			{
				if (_isDoorOpen == value)
				{
					return;
				}
				_isDoorOpen = value;
				RaisePropertyChanged(() => IsDoorOpen);
				RaisePropertyChanged(() => AlarmStatusMessage);
			}
		}

		public bool IsDoorUnLocked
		{
			get { return _isDoorUnLocked; }
			set
			{
				if (_isDoorUnLocked == value)
				{
					return;
				}
				_isDoorUnLocked = value;
				RaisePropertyChanged(() => IsDoorUnLocked);
				RaisePropertyChanged(() => AlarmStatusMessage);
			}
		}

		public bool IsDoorForced
		{
			get { return _isDoorForced; }
			set
			{
				if (_isDoorForced == value)
				{
					return;
				}
				_isDoorForced = value;
				RaisePropertyChanged(() => IsDoorForced);
				RaisePropertyChanged(() => AlarmStatusMessage);
			}
		}

		public bool IsDoorProppedOpen
		{
			get { return _isDoorProppedOpen; }
			set
			{
				if (_isDoorProppedOpen == value)
				{
					return;
				}
				_isDoorProppedOpen = value;
				RaisePropertyChanged(() => IsDoorProppedOpen);
				RaisePropertyChanged(() => AlarmStatusMessage);
			}
		}

		public bool IsDoorBoltOpen
		{
			get { return _isDoorBoltOpen; }
			set
			{
				if (_isDoorBoltOpen == value)
				{
					return;
				}
				_isDoorBoltOpen = value;
				RaisePropertyChanged(() => IsDoorBoltOpen);
				RaisePropertyChanged(() => AlarmStatusMessage);
			}
		}

		public bool HasDoorBoltFault
		{
			get { return _hasDoorBoltFault; }
			set
			{
				if (_hasDoorBoltFault == value)
				{
					return;
				}
				_hasDoorBoltFault = value;
				RaisePropertyChanged(() => HasDoorBoltFault);
				RaisePropertyChanged(() => AlarmStatusMessage);
			}
		}

		public bool HasLocalAlarmConnected
		{
			get { return _hasDoorLocalAlarmConnected; }
			set
			{
				if (_hasDoorLocalAlarmConnected == value)
				{
					return;
				}
				_hasDoorLocalAlarmConnected = value;
				RaisePropertyChanged(() => HasLocalAlarmConnected);
				RaisePropertyChanged(() => AlarmStatusMessage);
			}
		}

		public bool HasDoorThreatAlarm
		{
			get { return _hasDoorThreatAlarm; }
			set
			{
				if (_hasDoorThreatAlarm == value)
				{
					return;
				}
				_hasDoorThreatAlarm = value;
				RaisePropertyChanged(() => HasDoorThreatAlarm);
				RaisePropertyChanged(() => AlarmStatusMessage);
			}
		}

		public bool HasDoorKeyBoardErrorLimit
		{
			get { return _hasDoorKeyBoardErrorLimit; }
			set
			{
				if (_hasDoorKeyBoardErrorLimit == value)
				{
					return;
				}
				_hasDoorKeyBoardErrorLimit = value;
				RaisePropertyChanged(() => HasDoorKeyBoardErrorLimit);
				RaisePropertyChanged(() => AlarmStatusMessage);
			}
		}

		public bool HasDoorSabotageOnBalancedInput
		{
			get { return _hasDoorSabotageOnBalancedInput; }
			set
			{
				if (_hasDoorSabotageOnBalancedInput == value)
				{
					return;
				}
				_hasDoorSabotageOnBalancedInput = value;
				RaisePropertyChanged(() => HasDoorSabotageOnBalancedInput);
				RaisePropertyChanged(() => AlarmStatusMessage);
			}
		}

		public bool HasDoorSabotageTamper
		{
			get { return _hasDoorSabotageTamper; }
			set
			{
				if (_hasDoorSabotageTamper == value)
				{
					return;
				}
				_hasDoorSabotageTamper = value;
				RaisePropertyChanged(() => HasDoorSabotageTamper);
				RaisePropertyChanged(() => AlarmStatusMessage);
			}
		}

		/// <summary>
		/// The explicit cast throws InvalidCastException unless DrawingItem is a DrawingDoorModel.
		/// </summary>
		public UnitLiteModel GetInnerModel()
		{
			return ((DrawingDoorModel)DrawingItem).Unit;
		}

		public override string AlarmStatusMessage
		{
			get
			{
				// An undefined alarm state returns only its own text, without the lock state.
				if (IsAlarmStateUndefinied)
				{
					return LanguageService.GetText(62180);
				}
				// The lock-state text is chosen by IsDoorUnLocked and is appended to every
				// condition text below.
				string text = LanguageService.GetText(IsDoorUnLocked ? 62138 : 62139);
				// Conditions are tested in priority order and only the first match is reported.
				// For example, with tamper and forced both set and the door unlocked, the result
				// is GetText(6961) + " (" + GetText(62138) + ")"; forced is never shown.
				if (HasDoorThreatAlarm)
				{
					return LanguageService.GetText(30466) + " (" + text + ")";
				}
				if (HasDoorSabotageTamper)
				{
					return LanguageService.GetText(6961) + " (" + text + ")";
				}
				if (HasDoorSabotageOnBalancedInput)
				{
					return LanguageService.GetText(7794) + " - " + LanguageService.GetText(4962) + " (" + text + ")";
				}
				// Reads the backing field directly; it holds the same value as HasDoorBoltFault.
				if (_hasDoorBoltFault)
				{
					return LanguageService.GetText(12721) + " - " + LanguageService.GetText(507) + " (" + text + ")";
				}
				if (HasDoorKeyBoardErrorLimit)
				{
					return LanguageService.GetText(30480) + " (" + text + ")";
				}
				if (IsDoorForced)
				{
					return LanguageService.GetText(62158) + " (" + text + ")";
				}
				if (IsDoorProppedOpen)
				{
					return LanguageService.GetText(62157) + " (" + text + ")";
				}
				// With no condition active, the result is just the lock-state text.
				return text;
			}
		}

		public override string Information
		{
			get
			{
				// Shows only the unit's name and goes through the same cast as GetInnerModel.
				return GetInnerModel().Name;
			}
		}
	}
}
