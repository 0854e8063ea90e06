/*
 * Places a Camera from the Video namespace on a drawing as an icon, with direction, icon size,
 * name and index display flags and one BoolProperty per Allow* action; no member is initialized
 * here, so each is null until set.
 */
using DaldaLia.M5.BusinessObjects.Video;

namespace DaldaLia.M5.BusinessObjects.Drawings
{
    public class DrawingCamera : DrawingItem
    {
        public Camera Camera { get; set; }

        public AngleProperty CameraDirection { get; set; }

        public DrawingItemIconProperty CameraIcon { get; set; }

        public DrawingItemIconSizeProperty IconSize { get; set; }

        public BoolProperty ShowNameOnDrawing { get; set; }

        public BoolProperty ShowIndexOnDrawing { get; set; }

        public BoolProperty AllowActivate { get; set; }

        public BoolProperty AllowInActivate { get; set; }

        public BoolProperty AllowShowImage { get; set; }

        public BoolProperty AllowHideImage { get; set; }
    }
}
