/*
 * Property item holding a single on/off flag; setting IsActivated raises a change notification
 * only when the value differs from the stored one.
 */
using Microsoft.Practices.Prism.ViewModel;

namespace DaldaLia.M5.RcardModel
{
    public class BoolPropertyModel : PropertyItemModel
    {
        #region Private Fields
        private bool _isActivated;
        #endregion

        public BoolPropertyModel() : base(0)
        {
        }

        public bool IsActivated
        {
            get { return _isActivated; }
            set
            {
                if (_isActivated == value)
                {
                    return;
                }
                _isActivated = value;

                RaisePropertyChanged(() => IsActivated);
            }
        }
    }
}
