using System.Runtime.Serialization;

namespace DaldaLia.M5.RcardService.DataTransferObjects
{
    /// <summary>
    /// Alarm area as sent over the service; UnitLite may be null.
    /// </summary>
    [DataContract]
    public class AlarmAreaTransferObject : TransferObject
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Name2 { get; set; }

        [DataMember]
        public int CentralUnitConnectionId { get; set; }

        [DataMember]
        public int UnitId { get; set; }

        [DataMember]
        public UnitLiteTransferObject UnitLite { get; set; }
    }
}
