/*
 * Property item that stores an integer angle and notifies bound views when it changes; any int is
 * stored as given, with no range applied.
 */
using SystemResources;
using Microsoft.Practices.Prism.ViewModel;

namespace DaldaLia.M5.RcardModel
{
    public class AnglePropertyModel : PropertyItemModel
    {
        #region Private Fields
        private int _angle;
        #endregion

        public AnglePropertyModel() : base(0)
        {
        }


        public int Angle
        {
            get { return _angle; }
            set
            {
                if (_angle == value)
                {
                    return;
                }
                _angle = value;

                RaisePropertyChanged(()=> Angle);
            }
        } 
    }
}
