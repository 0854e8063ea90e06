/*
 * Attendance area placed on a drawing as a polygon, with a label position and one permission each
 * for counter, reset and anti-passback actions.
 */
using System.Runtime.Serialization;
using System.Windows;

namespace DaldaLia.M5.RcardService.DataTransferObjects.Drawing
{
    /// <summary>
    /// Attendance area drawn as a polygon, with the operator's permissions on it.
    /// </summary>
    [DataContract]
    public class DrawingAttendanceAreaTransferObject : DrawingItemTransferObject
    {
        /// <summary>
        /// Same layout as the alarm-area item: corners as Point with double X and Y, label as int
        /// LabelX and LabelY.
        /// </summary>
        [DataMember]
        public Point[] AreaCorners { get; set; }

        [DataMember]
        public AttendanceAreaTransferObject AttendanceArea { get; set; }

        [DataMember]
        public int LabelX { get; set; }

        [DataMember]
        public int LabelY { get; set; }

        /// <summary>
        /// Each permission is a BoolPropertyTransferObject: IsActivated switches the action on, and
        /// IsAccessLevelSecurity with AccessLevel limits who may use it.
        /// </summary>
        [DataMember]
        public BoolPropertyTransferObject AllowAdjustCounter { get; set; }

        [DataMember]
        public BoolPropertyTransferObject AllowResetArea { get; set; }

        [DataMember]
        public BoolPropertyTransferObject AllowResetCard { get; set; }

        [DataMember]
        public BoolPropertyTransferObject AllowStopCounter { get; set; }

        [DataMember]
        public BoolPropertyTransferObject AllowStopAntiPassback { get; set; }

        [DataMember]
        public BoolPropertyTransferObject ShowNameOnDrawing { get; set; }
    }
}
