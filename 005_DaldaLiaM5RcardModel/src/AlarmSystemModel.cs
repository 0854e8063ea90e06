/*
 * Identifies an alarm system and the central unit connection it belongs to. Id and ConnectionId
 * can only be set inside this assembly, and only Name raises a change notification.
 */
using Microsoft.Practices.Prism.ViewModel;

namespace DaldaLia.M5.RcardModel
{
    public class AlarmSystemModel : BaseModel
    {
        private string _name;

        public int Id { get; internal set; }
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
        public int ConnectionId { get; internal set; }
        public CentralUnitConnectionModel CentralUnitConnection { get; set; }

        public AlarmSystemModel()
        {
        }
    }
}
