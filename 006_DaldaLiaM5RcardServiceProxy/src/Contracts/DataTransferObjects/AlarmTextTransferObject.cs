/*
 * Alarm action text attached to a source object. The source is given only by plain integers
 * (FkSource with SourceTableNumber), and the contract ties them to no type.
 */
using System.Runtime.Serialization;

namespace DaldaLia.M5.RcardService.DataTransferObjects
{
    /// <summary>
    /// Alarm action text attached to a source object.
    /// </summary>
    [DataContract]
    public class AlarmTextTransferObject : TransferObject
    {
        [DataMember]
        public int PkAlarmActionTextRef { get; set; }

        [DataMember]
        public int FkSource { get; set; }

        [DataMember]
        public int SourceTableNumber { get; set; }

        /// <summary>
        /// Type and ActionTextType travel as raw ints, not enums, so their meaning is fixed by the
        /// code that reads them.
        /// </summary>
        [DataMember]
        public int Type { get; set; }

        [DataMember]
        public int ActionTextType { get; set; }

        [DataMember]
        public int FkConnection { get; set; }

        [DataMember]
        public int FkZone { get; set; }

        /// <summary>
        /// FkUnit with UnitIONumber points at one unit I/O number; no InputOutputType is sent with
        /// it.
        /// </summary>
        [DataMember]
        public int FkUnit { get; set; }

        [DataMember]
        public int UnitIONumber { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string ActionMessage { get; set; }
    }
}
