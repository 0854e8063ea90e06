/*
 * Carries one connection of the system tree as a WCF data contract: its id, name, type code and
 * the id of its system, with ChangedTimeStamp inherited from TransferObject.
 */
using System.Runtime.Serialization;

namespace DaldaLia.M5.RcardService.DataTransferObjects
{
    /// <summary>
    /// Connection shown in the system tree.
    /// </summary>
    [DataContract]
    public class SystemTreeConnectionTransferObject : TransferObject
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int Type { get; set; }

        [DataMember]
        public int SystemId { get; set; }
    }
}
