/*
 * Wraps a collection of WUserGroup with a separate Count.
 */
using System.Collections.Generic;
using System.Web;

namespace WebAppELS.Models
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class WUserGroupRoot
    {
        #region Properties
        /// <summary>
        /// Starts UserGroups as an empty list so items can be added right after new; Count stays
        /// null until set.
        /// </summary>
        public WUserGroupRoot()
        {
            UserGroups = new List<WUserGroup>();
        }
        [DataMember]
        public ICollection<WUserGroup> UserGroups { get; set; }
        [DataMember]
        public long? Count { get; set; }
        #endregion
    }
}
