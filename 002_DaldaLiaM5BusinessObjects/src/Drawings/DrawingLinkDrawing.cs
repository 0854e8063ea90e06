/*
 * Marks a polygon area on a drawing that refers to another Drawing, with its own label position;
 * ReferencedDrawing holds the whole target object, not just an id.
 */
using System.Collections.Generic;
using System.Drawing;


namespace DaldaLia.M5.BusinessObjects.Drawings
{
    public class DrawingLinkDrawing : DrawingItem
    {
        public Drawing ReferencedDrawing { get; set; }

        public BoolProperty AllowAlarmToContinueInLinksToDrawing { get; set; }

        public List<Point> AreaCorners { get; set; }

        public BoolProperty ShowNameOnDrawing { get; set; }
        
        public double LabelX { get; set; }
        
        public double LabelY { get; set; }
    }
}
