/*
 * Extends the on/off property item with an integer access level and a security flag that is held
 * at true. The constructor sets the flag, and AccessLevel notifies on every real change.
 */
namespace DaldaLia.M5.RcardModel
{
    public class BoolWithAccessLevelPropertyModel : BoolPropertyModel
    {
        #region Private Fields
        private bool _isAccessLevelSecurity;
        private int _accessLevel;
        #endregion

        public BoolWithAccessLevelPropertyModel()
        {
            IsAccessLevelSecurity = true;
        }

        public bool IsAccessLevelSecurity
        {
            get { return _isAccessLevelSecurity; }
            set
            {
                // Whatever value is passed, true is stored, so after construction the flag stays
                // true.
                if (_isAccessLevelSecurity == value)
                {
                    return;
                }
                //const must be true
                _isAccessLevelSecurity = true;

                RaisePropertyChanged(() => IsAccessLevelSecurity);
            }
        }

        public int AccessLevel
        {
            get { return _accessLevel; }
            set 
            {
                if (_accessLevel == value)
                {
                    return;
                }
                _accessLevel = value;

                RaisePropertyChanged(()=> AccessLevel);
            }
        } 
    }
}
