/*
 * Describes an attendance area on a drawing as a polygon of integer corner points with a
 * double-precision label position, the linked AttendanceArea and one BoolProperty per Allow*
 * action.
 */
using System.Collections.Generic;
using System.Drawing;


namespace DaldaLia.M5.BusinessObjects.Drawings
{
    public class DrawingAttendanceArea : DrawingItem
    {
        public List<Point> AreaCorners { get; set; }

        public AttendanceArea AttendanceArea { get; set; }
        
        public double LabelX { get; set; }
        
        public double LabelY { get; set; }

        public BoolProperty ShowNameOnDrawing { get; set; }
        
        public BoolProperty AllowAdjustCounter { get; set; }

        public BoolProperty AllowResetArea { get; set; }

        public BoolProperty AllowResetCard { get; set; }

        public BoolProperty AllowStopCounter { get; set; }

        public BoolProperty AllowStopAntiPassback { get; set; }
    }
}
