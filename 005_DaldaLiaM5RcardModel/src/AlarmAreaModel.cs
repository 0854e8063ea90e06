/*
 * Holds an alarm area's identifiers, names and linked unit as bindable data. Only Name raises a
 * change notification; the other properties are plain auto-properties, and Id is the value
 * BaseModel.Equals compares.
 */
using Microsoft.Practices.Prism.ViewModel;

namespace DaldaLia.M5.RcardModel
{
    public class AlarmAreaModel : BaseModel
    {
        private string _name;

        public int Id { get; set; }
        public string Name 
        {
            get { return _name; }
            set
            {
                if (_name == value)
                {
                    return;
                }
                _name = value;
                RaisePropertyChanged(() => Name);
            }
        }

        public string Name2 { get; set; }

        public int CentralUnitConnectionId { get; set; }
        public int UnitId { get; set; }
        public UnitLiteModel UnitLite { get; set; }

        public AlarmAreaModel()
        {
        }
    }
}
