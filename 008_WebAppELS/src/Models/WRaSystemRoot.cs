/*
 * Wraps a collection of WRaSystem with a Count. No constructor is defined, so both start null.
 */
using System.Collections.Generic;
using System.Web;

namespace WebAppELS.Models
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class WRaSystemRoot
    {
        #region Properties
        [DataMember]
        public ICollection<WRaSystem> RaSystems { get; set; }
        [DataMember]
        public long? Count { get; set; }
        #endregion
    }
}
