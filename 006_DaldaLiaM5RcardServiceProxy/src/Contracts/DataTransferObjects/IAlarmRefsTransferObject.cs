/*
 * Carries one alarm reference of a unit I/O as a WCF data contract: integer keys for the zone,
 * unit, I/O number and in/out type, an alarm address and an options string, with ChangedTimeStamp
 * inherited from TransferObject.
 */
using System.Runtime.Serialization;

namespace DaldaLia.M5.RcardService.DataTransferObjects
{
    /// <summary>
    /// Row of the IAlarmRefs table (alarm reference of a unit I/O).
    /// </summary>
    [DataContract]
    public class IAlarmRefsTransferObject : TransferObject
    {
        [DataMember]
        public int PkNumber { get; set; }

        [DataMember]
        public int Type { get; set; }

        [DataMember]
        public int FkZone { get; set; }

        [DataMember]
        public int FkUnit { get; set; }

        [DataMember]
        public int UnitIONumber { get; set; }

        [DataMember]
        public int FkInOutType { get; set; }

        [DataMember]
        public int AlarmAddress { get; set; }

        [DataMember]
        public string Options { get; set; }
    }
}
