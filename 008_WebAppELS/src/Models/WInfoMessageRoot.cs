/*
 * Wraps a collection of WInfoMessage with a Count. No constructor is defined, so both stay null
 * until set.
 */
using System.Collections.Generic;
using System.Web;

namespace WebAppELS.Models
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class WInfoMessageRoot
    {
        #region Properties
        [DataMember]
        public ICollection<WInfoMessage> InfoMessages { get; set; }
        [DataMember]
        public long? Count { get; set; }

        #endregion
    }
}
