/*
 * Extends Template from RaEntityFrameworkContext.Fenvatia.Models with HasBooking, CardGroupType
 * and CardType numbers, and nests further WTemplate objects in Templates.
 */
using System.Collections.Generic;
using System.Web;

namespace WebAppELS.Models
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class WTemplate: RaEntityFrameworkContext.Fenvatia.Models.Template, IWTemplate
    {
        #region Properties
        /// <summary>
        /// Starts Templates as an empty list, so nested templates can be added right after new.
        /// </summary>
        public WTemplate()
        {
            Templates = new List<WTemplate>();
        }
        [DataMember]
        public ICollection<WTemplate> Templates { get; set; }
        [DataMember]
        public int HasBooking { get; set; }
        [DataMember]
        public int CardGroupType { get; set; }
        [DataMember]
        public int CardType { get; set; }
        #endregion

    }
}
