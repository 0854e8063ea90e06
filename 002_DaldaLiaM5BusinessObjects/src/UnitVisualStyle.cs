/*
 * Lists the visual styles a unit can have, as a data contract enum so each value is serialized by
 * its member name.
 */
using System.Runtime.Serialization;

namespace DaldaLia.M5.BusinessObjects
{
    [DataContract]
    public enum UnitVisualStyle
    {
        /// <summary>
        /// Zero is default(UnitVisualStyle), so an unset field reads as Unknown; the explicit
        /// numbers keep stored integer values stable if members are reordered.
        /// </summary>
        [EnumMember]
        Unknown = 0,
        [EnumMember]
        Door = 1,
        [EnumMember]
        CircuitBoardIo = 2,
        [EnumMember]
        CircuitBoardDb = 3,
        [EnumMember]
        ReaderWithKeyboardAndDisplay = 4,
        [EnumMember]
        ReaderWithDisplay = 5,
        [EnumMember]
        Reader = 6,
        [EnumMember]
        ReaderKeyboardBig = 7,
        [EnumMember]
        ReaderBig = 8,
        [EnumMember]
        DoorWithReaderAndKeyboard = 9,
        [EnumMember]
        DoorWithReader = 10,
        [EnumMember]
        CentralUnit = 11,
        [EnumMember]
        BookPanelBig = 12,
        [EnumMember]
        BookPanelSmall = 13
    }
}
