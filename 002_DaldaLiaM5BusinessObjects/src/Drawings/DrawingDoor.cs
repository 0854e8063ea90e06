/*
 * Places a door Unit on a drawing with opened and closed icons, icon size, display flags and
 * Allow* settings of three property kinds.
 */
namespace DaldaLia.M5.BusinessObjects.Drawings
{
    public class DrawingDoor : DrawingItem
    {
        public Unit Unit { get; set; }

        /// <summary>
        /// Each action's Allow* member is typed BoolWithTimeSpanProperty or
        /// BoolWithAccessLevelProperty, so changing what an action carries means changing its
        /// property type here.
        /// </summary>
        public BoolWithTimeSpanProperty AllowUnlockDoor { get; set; }

        public BoolWithTimeSpanProperty AllowUnlockDoorAsTimeCode { get; set; }

        public BoolWithAccessLevelProperty AllowLockDoorAsCode { get; set; }

        public BoolWithTimeSpanProperty AllowSetCardOnlyOnDoor { get; set; }

        public BoolWithTimeSpanProperty AllowSetPinOnlyOnDoor { get; set; }

        public BoolWithTimeSpanProperty AllowSetCardAndPinOnDoor { get; set; }

        public BoolWithTimeSpanProperty AllowBlockDoor { get; set; }

        public BoolWithAccessLevelProperty AllowDoorOpenType1 { get; set; }

        public BoolWithAccessLevelProperty AllowDoorOpenType2 { get; set; }

        /// <summary>
        /// Two icons are stored, one for each door state named.
        /// </summary>
        public DrawingItemIconProperty OpenedIcon { get; set; }

        public DrawingItemIconProperty ClosedIcon { get; set; }

        public DrawingItemIconSizeProperty IconSize { get; set; }

        public BoolProperty ShowNameOnDrawing { get; set; }

        public BoolProperty ShowPosOnDrawing { get; set; }
    }
}
