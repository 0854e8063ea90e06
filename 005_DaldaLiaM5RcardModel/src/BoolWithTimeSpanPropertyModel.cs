/*
 * Adds an integer time span and a flag for whether the user may shorten it to the access-level
 * on/off property item. Both new setters notify only on a real change.
 */
namespace DaldaLia.M5.RcardModel
{
    public class BoolWithTimeSpanPropertyModel : BoolWithAccessLevelPropertyModel
    {
        #region Private Fields
        private int _timeSpan;
        private bool _userCanShortenTimeSpan;
        #endregion

        public BoolWithTimeSpanPropertyModel() : base()
        {
            // The base constructor has already set IsAccessLevelSecurity to true, so this
            // assignment returns early and raises nothing.
            IsAccessLevelSecurity = true;
        }

        public int TimeSpan
        {
            get { return _timeSpan; }
            set 
            {
                if (_timeSpan == value)
                {
                    return;
                }
                _timeSpan = value;

                RaisePropertyChanged(()=> TimeSpan);
            }
        }

        public bool UserCanShortenTimeSpan
        {
            get { return _userCanShortenTimeSpan; }
            set 
            {
                if (_userCanShortenTimeSpan == value)
                {
                    return;
                }
                _userCanShortenTimeSpan = value;

                RaisePropertyChanged(()=>UserCanShortenTimeSpan);
            }
        } 
    }
}
