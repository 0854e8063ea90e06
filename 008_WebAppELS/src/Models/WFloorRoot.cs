/*
 * Wraps a collection of WFloor with a separate Count.
 */
using System.Collections.Generic;
using System.Web;

namespace WebAppELS.Models
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class WFloorRoot
    {
        #region Properties
        /// <summary>
        /// Starts Floors as an empty list so items can be added right after new; Count stays null
        /// until set.
        /// </summary>
        public WFloorRoot()
        {
            Floors = new List<WFloor>();
        }
        [DataMember]
        public ICollection<WFloor> Floors { get; set; }
        [DataMember]
        public long? Count { get; set; }
        #endregion
    }
}
