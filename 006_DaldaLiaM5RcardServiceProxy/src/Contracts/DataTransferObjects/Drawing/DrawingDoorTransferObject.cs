/*
 * Door placed on a drawing as an icon. It carries the door's unit as a light reference, a
 * permission per door command, separate opened and closed icons, an icon size, and display
 * switches for name and position.
 */
using System.Runtime.Serialization;

namespace DaldaLia.M5.RcardService.DataTransferObjects.Drawing
{
    /// <summary>
    /// Door icon on a drawing, with the operator's permissions on it. The closed-door icon is
    /// named ClosedICon here (ClosedIcon on the client model).
    /// </summary>
    [DataContract]
    public class DrawingDoorTransferObject : DrawingItemTransferObject
    {
        /// <summary>
        /// The door is given by its unit, a UnitLiteTransferObject, not by a door id of its own.
        /// </summary>
        [DataMember]
        public UnitLiteTransferObject Unit { get; set; }

        /// <summary>
        /// Commands of this type use BoolWithTimeSpanPropertyTransferObject, which adds TimeSpan
        /// and UserCanShortenTimeSpan to the flag and access level: unlock, unlock as time code,
        /// card only, PIN only, card and PIN, and block. AllowLockDoorAsCode and the two open types
        /// use the plain flag with no time.
        /// </summary>
        [DataMember]
        public BoolWithTimeSpanPropertyTransferObject AllowUnlockDoor { get; set; }

        [DataMember]
        public BoolWithTimeSpanPropertyTransferObject AllowUnlockDoorAsTimeCode { get; set; }

        [DataMember]
        public BoolPropertyTransferObject AllowLockDoorAsCode { get; set; }

        [DataMember]
        public BoolWithTimeSpanPropertyTransferObject AllowSetCardOnlyOnDoor { get; set; }

        [DataMember]
        public BoolWithTimeSpanPropertyTransferObject AllowSetPinOnlyOnDoor { get; set; }

        [DataMember]
        public BoolWithTimeSpanPropertyTransferObject AllowSetCardAndPinOnDoor { get; set; }

        [DataMember]
        public BoolWithTimeSpanPropertyTransferObject AllowBlockDoor { get; set; }

        [DataMember]
        public BoolPropertyTransferObject AllowDoorOpenType1 { get; set; }

        [DataMember]
        public BoolPropertyTransferObject AllowDoorOpenType2 { get; set; }

        [DataMember]
        public DrawingItemIconPropertyTransferObject OpenedIcon { get; set; }

        /// <summary>
        /// The data member name defaults to the property name, so renaming ClosedICon changes the
        /// serialized contract on both sides.
        /// </summary>
        [DataMember]
        public DrawingItemIconPropertyTransferObject ClosedICon { get; set; }

        [DataMember]
        public DrawingItemIconSizePropertyTransferObject IconSize { get; set; }

        [DataMember]
        public BoolPropertyTransferObject ShowNameOnDrawing { get; set; }

        [DataMember]
        public BoolPropertyTransferObject ShowPosOnDrawing { get; set; }
    }
}
