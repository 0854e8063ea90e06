/*
 * Tracks one attendance area on a drawing: its occupancy counters, reset details and the list of
 * cards currently present. Each counter setter raises AlarmStatusMessage and ExtraInformation so
 * bound views rebuild both strings. Cards enter and leave through AddCardToAttendanceList and
 * RemoveCardFromAttendanceList, which change the collection on the application dispatcher and keep
 * at most one card per CardId. Information reads the AttendanceAreaModel held by the
 * DrawingAttendanceAreaModel drawing item.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using M5ServerTypes.Types;
using DaldaLia.M5.LanguageServices;



namespace DaldaLia.M5.RcardModel
{
    public class AttendanceStatus : AbstractUnitStatus
    {
        private bool _isAreaEmpty;
        private bool _hasStoppedCounter;
        private int _nrCardsInArea;
        private int _nrPassagesFromReset;
        private DateTime _timeOfReset;

        public AttendanceStatus(DrawingItemModel drawingItem, DrawingModel drawing, ILanguageService languageService) : base(drawingItem, drawing, languageService)
        {
            AttendanceList = new ObservableCollection<AttendanceCard>();
            // Starting with a communication error makes AlarmStatusMessage return text 62180 until
            // HasComError is cleared.
            HasComError = true;
        }


        public AttendanceAreaModel GetInnerModel()
        {
            // The cast requires a DrawingAttendanceAreaModel drawing item; any other type throws
            // InvalidCastException, also from Information.
            return ((DrawingAttendanceAreaModel) DrawingItem).AttendanceArea;
        }


        /// <summary>
        /// When its content is changed only through the add and remove methods below, no two
        /// entries share a CardId.
        /// </summary>
        public ObservableCollection<AttendanceCard> AttendanceList { get; private set; }

        public void RemoveCardFromAttendanceList(int pkCard)
        {
            // SingleOrDefault returns null when no card has this id, making the call a no-op; it
            // throws if two cards share the id, which AddCardToAttendanceList prevents.
            AttendanceCard card = AttendanceList.SingleOrDefault(c => c.CardId == pkCard);
            if (card != null)
            {
                // PerformInDispatcherThread needed since Remove destroys sort order
                Application.Current.Dispatcher.Invoke((Action)(() => AttendanceList.Remove(card)));
                // Invoke blocks until the dispatcher has run the removal, so these notifications
                // follow the change; Application.Current must exist for this call.
                RaisePropertyChanged(() => AttendanceList);
                RaisePropertyChanged(()=> ExtraInformation);
            }
        }

        public void AddCardToAttendanceList(AttendanceCard newCard)
        {
            // A card whose CardId is already listed is ignored, so repeated arrivals for one card
            // add nothing and raise no notifications.
            if (AttendanceList.Count(c => c.CardId == newCard.CardId) == 0)
            {
                // PerformInDispatcherThread needed since Add destroys sort order
                Application.Current.Dispatcher.Invoke((Action)(()=>AttendanceList.Add(newCard)));
                RaisePropertyChanged(()=> AttendanceList);
                RaisePropertyChanged(()=> ExtraInformation);
            }
        }

        public bool IsAreaEmpty
        {
            get { return _isAreaEmpty; }
            set
            {
                if (value.Equals(_isAreaEmpty))
                {
                    return;
                }
                _isAreaEmpty = value;
                RaisePropertyChanged(() => IsAreaEmpty);
                RaisePropertyChanged(() => AlarmStatusMessage);
                RaisePropertyChanged(() => ExtraInformation);
            }
        }

        public bool HasCounterStopped
        {
            get { return _hasStoppedCounter; }
            set
            {
                if (value.Equals(_hasStoppedCounter))
                {
                    return;
                }
                _hasStoppedCounter = value;
                RaisePropertyChanged(() => HasCounterStopped);
                RaisePropertyChanged(() => AlarmStatusMessage);
                RaisePropertyChanged(() => ExtraInformation);
            }
        }

        public int NumberOfCardsInArea
        {
            get { return _nrCardsInArea; }
            set
            {
                if (value == _nrCardsInArea)
                {
                    return;
                }
                _nrCardsInArea = value;
                RaisePropertyChanged(() => NumberOfCardsInArea);
                RaisePropertyChanged(() => AlarmStatusMessage);
                RaisePropertyChanged(() => ExtraInformation);
            }
        }

        public int NumberOfPassagesFromReset
        {
            get { return _nrPassagesFromReset; }
            set
            {
                if (value == _nrPassagesFromReset)
                {
                    return;
                }
                _nrPassagesFromReset = value;
                RaisePropertyChanged(() => NumberOfPassagesFromReset);
                RaisePropertyChanged(() => AlarmStatusMessage);
                RaisePropertyChanged(() => ExtraInformation);
            }
        }

        public DateTime TimeOfReset
        {
            get { return _timeOfReset; }
            set
            {
                if (value.Equals(_timeOfReset))
                {
                    return;
                }
                _timeOfReset = value;
                RaisePropertyChanged(() => TimeOfReset);
                RaisePropertyChanged(() => AlarmStatusMessage);
                RaisePropertyChanged(() => ExtraInformation);
            }
        }

        /// <summary>
        /// BtLevelHigh raises no notification of its own; AlarmStatusMessage reads it, so a change
        /// becomes visible when another setter here raises AlarmStatusMessage.
        /// </summary>
        public int BtLevelHigh { get; set; }

        public int BtMaxStayTimeAlarm { get; set; }

        public int BtStoppedAntiPassback { get; set; }

        public override string AlarmStatusMessage
        {
            get
            {
                if (IsAlarmStateUndefinied)
                {
                    return LanguageService.GetText(62180);
                }
                // An occupied area shows text 62137 when BtLevelHigh is 0 and text 36746
                // otherwise; an empty area shows text 62136.
                if (!IsAreaEmpty)
                {
                    if (BtLevelHigh == 0)
                    {
                        return LanguageService.GetText(62137);
                    }
                    return LanguageService.GetText(36746);
                }
                return LanguageService.GetText(62136);
            }
        }

        public string ExtraInformation
        {
            get
            {
                // Three tab-separated parts: occupancy, passages since reset, counter state. E.g.
                // not empty with 4 cards, 12 passages and a running counter gives text 62109: 4,
                // then text 62024, the reset time, : 12, then text 62110: text 62026. TimeOfReset
                // is formatted by DateTime.ToString with the current culture.
                return (IsAreaEmpty ? LanguageService.GetText(62023) + "!" : LanguageService.GetText(62109) + ": " + NumberOfCardsInArea)
                       + " \t\t " + LanguageService.GetText(62024) + " " + TimeOfReset + ": " + NumberOfPassagesFromReset
                       + " \t\t" + LanguageService.GetText(62110) + ": " +
                       (HasCounterStopped ? LanguageService.GetText(62025) : LanguageService.GetText(62026));
            }
        }


        public override string Information
        {
            get
            {
                AttendanceAreaModel area = GetInnerModel();

                // Name2 wins when non-empty; null or empty falls back to Name.
                if (String.IsNullOrEmpty(area.Name2))
                {
                    return area.Name;
                }
                return area.Name2;
            }
        }


        #region AttendanceCard Nested Class
        /// <summary>
        /// Immutable snapshot of one card present in the area; values are fixed by the constructor
        /// and CardId is the key the list methods compare.
        /// </summary>
        public class AttendanceCard
        {
            public int CardId { get; private set; }
            public string CardName { get; private set; }
            public string AttendanceAreaName { get; private set; }
            public string FirstName { get; private set; }
            public string LastName { get; private set; }
            public DateTime AttendedDateTime { get; private set; }

            public AttendanceCard(int cardId, string cardName, string attAreaName, string fName, string lName, DateTime attDateTime)
            {
                CardId = cardId;
                CardName = cardName;
                AttendanceAreaName = attAreaName;
                FirstName = fName;
                LastName = lName;
                AttendedDateTime = attDateTime;
            }
        }
        #endregion
    }
}
