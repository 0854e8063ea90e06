/*
 * Places one AlarmSection on a drawing as an icon, combining the inherited location with
 * direction, icon, size and display settings plus one BoolProperty per Allow* action.
 */
namespace DaldaLia.M5.BusinessObjects.Drawings
{
    public class DrawingAlarmSection : DrawingItem
    {
        public AlarmSection AlarmSection { get; set; }
        
        public BoolProperty AllowIncludeSection { get; set; }

        public BoolProperty AllowOmitSectionResuming { get; set; }

        public BoolProperty AllowOmitSectionPermanently { get; set; }

        public BoolProperty AllowOmitSectionUntilAlarmOn { get; set; }

        public BoolProperty AllowOmitSectionUntilNextAlarmOn { get; set; }

        public BoolProperty AllowResetSectionAfterAlarm { get; set; }

        /// <summary>
        /// Direction, icon and size are separate property objects rather than plain values; like
        /// every member here they stay null until assigned.
        /// </summary>
        public AngleProperty IconDirection { get; set; }

        public DrawingItemIconProperty AlarmSectionIcon { get; set; }

        public DrawingItemIconSizeProperty IconSize { get; set; }

        public BoolProperty ShowNameOnDrawing { get; set; }

        public BoolProperty ShowAlarmAddressOnDrawing { get; set; }
    }
}
