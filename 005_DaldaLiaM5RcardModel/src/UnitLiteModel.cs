/*
 * Light unit record. Name and Position raise a change notification only when the new value
 * differs, while Type, Id, UnitId and CentralUnitConnectionId are plain auto-properties. UnitModel
 * extends it, and DrawingDoorModel refers to a door's unit through this type.
 */
using SystemResources;


namespace DaldaLia.M5.RcardModel
{
    public class UnitLiteModel : BaseModel
    {
        public Unit.UnitType Type { get; set; }
        public int Id { get; set; }

        private string _name;
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                // Equal strings return early, so assigning the same text again fires nothing.
                if (_name == value)
                {
                    return;
                }
                _name = value;
                RaisePropertyChanged(() => Name);
            }
        }

        public int UnitId { get; set; }
        public int CentralUnitConnectionId { get; set; }

        private string _position;
        public string Position
        {
            get
            {
                return _position;
            }
            set
            {
                if (_position == value)
                {
                    return;
                }
                _position = value;
                RaisePropertyChanged(() => Position);
            }
        }

    }
}
