/*
 * Holds a collection of WValidateResult in the public field results, which stays null until
 * assigned.
 */
using System.Collections.Generic;
using System.Web;

namespace WebAppELS.Models
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    public class WValidateRoot
    {
        #region Properties 
        [DataMember]
        public ICollection<WValidateResult> results;
        #endregion
    }
}
