using System.Runtime.Serialization;

namespace DaldaLia.M5.RcardService.DataTransferObjects.Drawing
{
    /// <summary>
    /// Base of the items placed on a drawing. The derived item types are listed as known types, so an
    /// item travels as its own type where a DrawingItemTransferObject is expected.
    /// </summary>
    [DataContract]
    [KnownType(typeof(DrawingAlarmAreaTransferObject))]
    [KnownType(typeof(DrawingAlarmSectionTransferObject))]
    [KnownType(typeof(DrawingAttendanceAreaTransferObject))]
    [KnownType(typeof(DrawingCameraTransferObject))]
    [KnownType(typeof(DrawingDoorTransferObject))]
    [KnownType(typeof(DrawingLinkToDrawingTransferObject))]
    public abstract class DrawingItemTransferObject : TransferObject
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public int DrawingId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public int X { get; set; }

        [DataMember]
        public int Y { get; set; }
    }
}
