/*
 * Area on a drawing that opens another drawing: a polygon of corners with a label, the target
 * drawing, and whether an alarm may continue in linked drawings.
 */
using System.Runtime.Serialization;
using System.Windows;

namespace DaldaLia.M5.RcardService.DataTransferObjects.Drawing
{
    /// <summary>
    /// Area on a drawing that links to another drawing.
    /// </summary>
    [DataContract]
    public class DrawingLinkToDrawingTransferObject : DrawingItemTransferObject
    {
        /// <summary>
        /// The target is a full DrawingTransferObject, with background bytes and items when filled,
        /// so a link can carry a whole nested drawing.
        /// </summary>
        [DataMember]
        public DrawingTransferObject ReferencedDrawing { get; set; }

        [DataMember]
        public BoolPropertyTransferObject AllowAlarmToContinueInLinksToDrawing { get; set; }

        [DataMember]
        public Point[] AreaCorners { get; set; }

        [DataMember]
        public BoolPropertyTransferObject ShowNameOnDrawing { get; set; }

        [DataMember]
        public int LabelX { get; set; }

        [DataMember]
        public int LabelY { get; set; }
    }
}
