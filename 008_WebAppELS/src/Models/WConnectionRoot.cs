/*
 * Wraps a collection of WConnection with a separate Count that is not computed from the
 * collection.
 */
using System.Collections.Generic;
using System.Web;

namespace WebAppELS.Models
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class WConnectionRoot
    {
        #region Properties
        /// <summary>
        /// Starts Connections as an empty list, so code that creates the root with new can add
        /// items without a null check; Count stays null until set.
        /// </summary>
        public WConnectionRoot()
        {
            Connections = new List<WConnection>();
        }
        [DataMember]
        public ICollection<WConnection> Connections { get; set; }
        [DataMember]
        public long? Count { get; set; }
        #endregion
    }
}
