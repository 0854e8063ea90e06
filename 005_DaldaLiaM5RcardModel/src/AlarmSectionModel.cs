
/*
 * Holds one alarm section's data for binding. Name, AlarmAddress, IconId and InputPortNumber raise
 * a property-changed notification through BaseModel only when set to a different value.
 * CompositeId, UnitId, IsVirtualConnection, TypeName, CentralUnitConnectionId, UnitName and
 * UnitPosition are plain auto-properties whose changes notify nothing.
 */
namespace DaldaLia.M5.RcardModel
{
    public class AlarmSectionModel : BaseModel
    {
        public AlarmSectionCompositeIdModel CompositeId { get; set; }

        public int UnitId { get; set; }
        
        private string _name;
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                // Setting the same string again returns early, so no notification fires. String
                // equality compares contents, so an equal copy also counts as unchanged.
                if (_name == value)
                {
                    return;
                }
                _name = value;
                RaisePropertyChanged(() => Name);
            }
        }

        private int _alarmAddress;
        public int AlarmAddress
        {
            get
            {
                return _alarmAddress;
            }
            set
            {
                if (_alarmAddress == value)
                {
                    return;
                }
                _alarmAddress = value;
                RaisePropertyChanged(() => AlarmAddress);
            }
        }

        private int _iconId;
        public int IconId
        {
            get
            {
                return _iconId;
            }
            set
            {
                if (_iconId == value)
                {
                    return;
                }
                _iconId = value;
                RaisePropertyChanged(() => IconId);
            }
        }

        /// <summary>
        /// Plain auto-property: unlike the properties around it, a change here raises no
        /// notification, so a bound view will not refresh on its own.
        /// </summary>
        public bool IsVirtualConnection { get; set; }
        
        private int _inputPortNumber;
        public int InputPortNumber
        {
            get
            {
                return _inputPortNumber;
            }
            set
            {
                if (_inputPortNumber == value)
                {
                    return;
                }
                _inputPortNumber = value;
                RaisePropertyChanged(() => InputPortNumber);
            }
        }


        /// <summary>
        /// These display fields are also plain auto-properties with no change notification.
        /// </summary>
        public string TypeName { get; set; }

        public int CentralUnitConnectionId { get; set; }

        public string UnitName { get; set; }

        public string UnitPosition { get; set; }
    }
}
