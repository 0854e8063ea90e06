/*
 * Empty model class with only a parameterless constructor and no state.
 */
using SystemResources;

namespace DaldaLia.M5.RcardModel
{
    public class AccessRightsModel
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public AccessRightsModel()
        {
        }
    }
}
