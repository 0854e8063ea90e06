/*
 * Wraps a collection of WTemplate with a Count. No constructor is defined, so both start null.
 */
using System.Collections.Generic;
using System.Web;

namespace WebAppELS.Models
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class WTemplateRoot
    {
        #region Properties

        [DataMember]
        public ICollection<WTemplate> Templates { get; set; }
        [DataMember]
        public long? Count { get; set; }
        #endregion

    }
}
