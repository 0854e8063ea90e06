/*
 * Alarm section icon on a drawing. The base class gives id, drawing id, name and X/Y. This class
 * adds the section with its composite key, display switches for name and alarm address, one
 * permission per section command, and the icon's direction, size and image.
 */
using System.Runtime.Serialization;

namespace DaldaLia.M5.RcardService.DataTransferObjects.Drawing
{
    /// <summary>
    /// Alarm section icon on a drawing, with the operator's permissions on it.
    /// </summary>
    [DataContract]
    public class DrawingAlarmSectionTransferObject : DrawingItemTransferObject
    {
        /// <summary>
        /// The nested section carries its own CompositeId; the item's Id and the section key are
        /// independent values.
        /// </summary>
        [DataMember]
        public AlarmSectionTransferObject AlarmSection { get; set; }

        [DataMember]
        public BoolPropertyTransferObject ShowNameOnDrawing { get; set; }

        [DataMember]
        public BoolPropertyTransferObject ShowAlarmAddressOnDrawing { get; set; }

        [DataMember]
        public BoolPropertyTransferObject AllowIncludeSection { get; set; }

        [DataMember]
        public BoolPropertyTransferObject AllowOmitSectionResuming { get; set; }

        [DataMember]
        public BoolPropertyTransferObject AllowOmitSectionPermanently { get; set; }

        [DataMember]
        public BoolPropertyTransferObject AllowOmitSectionUntilAlarmOn { get; set; }

        [DataMember]
        public BoolPropertyTransferObject AllowOmitSectionUntilNextAlarmOn { get; set; }

        [DataMember]
        public BoolPropertyTransferObject AllowResetSectionAfterAlarm { get; set; }

        /// <summary>
        /// IconDirection holds an int angle and IconSize a percentage, each in its own object, so
        /// each is null when unset.
        /// </summary>
        [DataMember]
        public AnglePropertyTransferObject IconDirection { get; set; }

        [DataMember]
        public DrawingItemIconSizePropertyTransferObject IconSize { get; set; }

        [DataMember]
        public DrawingItemIconPropertyTransferObject AlarmSectionIcon { get; set; }
    }
}
