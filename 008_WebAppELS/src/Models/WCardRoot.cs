/*
 * Wraps a collection of WCard with a Count. No constructor sets Cards, so it stays null until
 * assigned, and Count is never derived from it.
 */
using System.Collections.Generic;
using System.Web;

namespace WebAppELS.Models
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class WCardRoot
    {
        #region Properties

        [DataMember]
        public ICollection<WCard> Cards { get; set; }
        [DataMember]
        public long? Count { get; set; }

        #endregion

    }
}
