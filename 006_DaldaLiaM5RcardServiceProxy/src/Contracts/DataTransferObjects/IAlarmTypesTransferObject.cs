/*
 * Carries one alarm type row as a WCF data contract. Besides integer codes and names it holds
 * WavData, a byte array sent whole inside each object, so a list of alarm types grows with every
 * sound attached.
 */
using System.Runtime.Serialization;

namespace DaldaLia.M5.RcardService.DataTransferObjects
{
    /// <summary>
    /// Row of the IAlarmTypes table (alarm type with group, priority and sound).
    /// </summary>
    [DataContract]
    public class IAlarmTypesTransferObject : TransferObject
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
        public int RaSystem { get; set; }

        [DataMember]
        public string AlarmGroupName { get; set; }

        [DataMember]
        public int AlarmPriority { get; set; }

        [DataMember]
        public byte[] WavData { get; set; }
    }
}
