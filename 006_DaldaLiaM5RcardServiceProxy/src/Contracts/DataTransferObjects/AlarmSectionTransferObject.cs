/*
 * Alarm section as the service sends it. It carries its composite key, display data of the
 * section, and name and position of the unit it sits on.
 */
using System.Runtime.Serialization;

namespace DaldaLia.M5.RcardService.DataTransferObjects
{
    /// <summary>
    /// Alarm section (one alarm input) with its composite key.
    /// </summary>
    [DataContract]
    public class AlarmSectionTransferObject : TransferObject
    {
        /// <summary>
        /// The key holds its own UnitId beside the flat UnitId below; the two are separate data
        /// members and each is serialized on its own.
        /// </summary>
        [DataMember]
        public AlarmSectionCompositeIdTransferObject CompositeId { get; set; }

        [DataMember]
        public int UnitId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string TypeName { get; set; }

        [DataMember]
        public int AlarmAddress { get; set; }

        [DataMember]
        public int InputPortNumber { get; set; }

        [DataMember]
        public bool IsVirtualConnection { get; set; }

        [DataMember]
        public int IconId { get; set; }

        [DataMember]
        public int CentralUnitConnectionId { get; set; }

        /// <summary>
        /// Unit name and position travel as plain text beside the section data.
        /// </summary>
        [DataMember]
        public string UnitName { get; set; }

        [DataMember]
        public string UnitPosition { get; set; }
    }
}
