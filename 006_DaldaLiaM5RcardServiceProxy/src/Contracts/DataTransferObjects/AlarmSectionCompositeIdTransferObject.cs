using System.Runtime.Serialization;
using SystemResources.Unit;

namespace DaldaLia.M5.RcardService.DataTransferObjects
{
    /// <summary>
    /// Key of an alarm section: alarm area, unit and the unit's input or output number.
    /// </summary>
    [DataContract]
    public class AlarmSectionCompositeIdTransferObject : TransferObject
    {
        [DataMember]
        public int AlarmAreaId { get; set; }

        [DataMember]
        public InputOutputType InputOrOutput { get; set; }

        [DataMember]
        public int UnitId { get; set; }

        [DataMember]
        public int UnitInputOutputNumber { get; set; }
    }
}
