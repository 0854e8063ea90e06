/*
 * Reference from one input or output of a unit to an alarm area, as sent over the service; every
 * property is a data member.
 */
using System.Runtime.Serialization;
using SystemResources.Unit;

namespace DaldaLia.M5.RcardService.DataTransferObjects
{
    /// <summary>
    /// Reference from a unit input or output to an alarm area.
    /// </summary>
    [DataContract]
    public class AlarmRefTransferObject : TransferObject
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public InputOutputType Type { get; set; }

        [DataMember]
        public int UnitId { get; set; }

        /// <summary>
        /// Read with Type, which says whether UnitInputOutputNumber names an input or an output of
        /// the unit.
        /// </summary>
        [DataMember]
        public int AlarmAreaId { get; set; }

        [DataMember]
        public int UnitInputOutputNumber { get; set; }

        [DataMember]
        public int UnitInputOutputNumberTypeId { get; set; }

        [DataMember]
        public int AlarmAddress { get; set; }
    }
}
