/*
 * Holds one unit. ConNumber, RaSystem and State are nullable ints, while Type is a string here,
 * unlike the numeric Type codes on other models. WRaSystem and WUnitRoot hold collections of these
 * units.
 */
using System;
using System.Web;

namespace WebAppELS.Models
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class WUnit: IWUnit
    {
        [DataMember]
        public int? ConNumber { get; set; }
        [DataMember]
        public int Id { get; set; }
        [DataMember]
        public string Information { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string RaStamp { get; set; }
        [DataMember]
        public int? RaSystem { get; set; }
        [DataMember]
        public int? State { get; set; }
        [DataMember]
        public string Type { get; set; }
    }
}
