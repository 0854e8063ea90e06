/*
 * Carries one event window definition as a WCF data contract: a name plus integer codes, with
 * ChangedTimeStamp inherited from TransferObject, whose known-type list includes this class, so it
 * can travel where a TransferObject is declared.
 */
using System.Runtime.Serialization;

namespace DaldaLia.M5.RcardService.DataTransferObjects
{
    /// <summary>
    /// Event window definition.
    /// </summary>
    [DataContract]
    public class EventWindowTransferObject : TransferObject
    {
        [DataMember]
        public int PkEventWindow { get; set; }

        [DataMember]
        public string EventWindowName { get; set; }

        [DataMember]
        public int EventWindowType { get; set; }

        [DataMember]
        public int Behavior { get; set; }

        [DataMember]
        public int AndOr { get; set; }

        [DataMember]
        public int PkEventWindowAdminRef { get; set; }

        [DataMember]
        public int BitMask { get; set; }

        [DataMember]
        public int ShowAsTab { get; set; }
    }
}
