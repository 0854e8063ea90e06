/*
 * Carries one alarm input type row as a WCF data contract, including the alarm type numbers for
 * the input going on and off. Every member is a plain integer or string, and ChangedTimeStamp is
 * inherited from TransferObject, which lists this class as a known type.
 */
using System.Runtime.Serialization;

namespace DaldaLia.M5.RcardService.DataTransferObjects
{
    /// <summary>
    /// Row of the IAlarmInputTypes table (alarm input type and its on/off alarm types).
    /// </summary>
    [DataContract]
    public class IAlarmInputTypesTransferObject : TransferObject
    {
        [DataMember]
        public int Number { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int FkConnection { get; set; }

        [DataMember]
        public int Type { get; set; }

        [DataMember]
        public string Options { get; set; }

        [DataMember]
        public int IAlarmTypeON { get; set; }

        [DataMember]
        public int IAlarmTypeOFF { get; set; }

        [DataMember]
        public int RaSystem { get; set; }

        [DataMember]
        public int FkResistorLevel { get; set; }
    }
}
