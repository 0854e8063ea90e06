/*
 * Holds one RaSystem entry with its Id, Name, an Options string and a Units collection of WUnit
 * that stays null unless assigned.
 */
using System.Collections.Generic;
using System.Web;

namespace WebAppELS.Models
{
    using System.Runtime.Serialization;

    [DataContract]
    public class WRaSystem: IWRaSystem
    {
        [DataMember]
        public int Id { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Options { get; set; }
        [DataMember]
        public ICollection<WUnit> Units { get; set; }
    }
}
