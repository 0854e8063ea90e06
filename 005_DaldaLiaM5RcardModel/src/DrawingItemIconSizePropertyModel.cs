
/*
 * Property item holding an icon size as a percentage, raising a change notification only when the
 * value differs. It starts with description text id 0, which the camera and door IconSize setters
 * replace with their own ids.
 */
namespace DaldaLia.M5.RcardModel
{
    public class DrawingItemIconSizePropertyModel : PropertyItemModel
    {
        public DrawingItemIconSizePropertyModel() : base(0)
        {
        }

        private int _iconSizeInPercent;
        public int IconSizeInPercent
        {
            get
            {
                return _iconSizeInPercent;
            }

            set
            {
                if (_iconSizeInPercent == value)
                    return;
                _iconSizeInPercent = value;
                RaisePropertyChanged(() => IconSizeInPercent);
            }
        }
    }
}
