/*
 * Central unit as sent over the service: id, name and position, each a data member.
 */
using System.Runtime.Serialization;

namespace DaldaLia.M5.RcardService.DataTransferObjects
{
    /// <summary>
    /// Central unit.
    /// </summary>
    [DataContract]
    public class CentralUnitTransferObject : TransferObject
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Position travels as text, not as coordinates.
        /// </summary>
        [DataMember]
        public string Position { get; set; }
    }
}
