/*
 * Reports one validation outcome with IsValid, an optional RefId and a RejectList of reject
 * entries that stays null unless assigned.
 */
using System.Collections.Generic;
using System.Web;

namespace WebAppELS.Models
{
    using System.Runtime.Serialization;

    [DataContract]
    public class WValidateResult
    {
        [DataMember]
        public int? RefId { get; set; }
        [DataMember]
        public bool IsValid { get; set; }
        [DataMember]
        public List<reject> RejectList { get; set; }

    }
}
