/*
 * Wraps a collection of WDepartment with a separate Count that is not computed from the
 * collection.
 */
using System.Collections.Generic;
using System.Web;

namespace WebAppELS.Models
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class WDepartmentRoot
    {
        #region Properties
        /// <summary>
        /// Starts Departments as an empty list, so items can be added right after new; Count stays
        /// null until set.
        /// </summary>
        public WDepartmentRoot()
        {
            Departments = new List<WDepartment>();
        }
        [DataMember]
        public ICollection<WDepartment> Departments { get; set; }
        [DataMember]
        public long? Count { get; set; }
        #endregion
    }
}
