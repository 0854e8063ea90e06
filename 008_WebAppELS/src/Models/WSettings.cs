/*
 * Groups settings into two data contracts. WOperatorSettings holds visibility flags for bookings,
 * messages and users, and WSystemSettings holds system feature flags. Every flag is a bool, so it
 * reads false unless set, and WSettings carries one of each as nested members that start null.
 */
using System.Web;

namespace WebAppELS.Models
{
    using System.Runtime.Serialization;

    [DataContract]
    public class WSettings
    {
        [DataMember]
        public WOperatorSettings OperatorSettings { get; set; }
        [DataMember]
        public WSystemSettings SystemSettings { get; set; }
    }
    [DataContract]
    public class WOperatorSettings
    {
        [DataMember]
        public bool CanSeeBookings { get; set; }
        [DataMember]
        public bool CanSeeMessages { get; set; }
        [DataMember]
        public bool CanSeeUsers { get; set; }
    }
    [DataContract]
    public class WSystemSettings
    {
        [DataMember]
        public bool ELSDebActive { get; set; }
        [DataMember]
        public bool ELSDebCamping { get; set; }
        [DataMember]
        public bool AgEntryPhone { get; set; }
        [DataMember]
        public bool LongCardActive { get; set; }
    }
}
