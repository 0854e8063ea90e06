/*
 * Wraps a collection of WUnit with a separate Count.
 */
using System.Collections.Generic;
using System.Web;

namespace WebAppELS.Models
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class WUnitRoot
    {
        #region Properties
        /// <summary>
        /// Starts Units as an empty list so items can be added right after new; Count stays null
        /// until set.
        /// </summary>
        public WUnitRoot()
        {
            Units = new List<WUnit>();
        }
        [DataMember]
        public ICollection<WUnit> Units { get; set; }
        [DataMember]
        public long? Count { get; set; }
        #endregion
    }
}
