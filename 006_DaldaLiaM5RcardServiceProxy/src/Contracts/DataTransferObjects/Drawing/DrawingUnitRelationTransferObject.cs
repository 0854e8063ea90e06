/*
 * Links one drawing to one unit, with the kind of unit and flags for how the drawing is used for
 * it.
 */
using System.Runtime.Serialization;
using SystemResources;

namespace DaldaLia.M5.RcardService.DataTransferObjects.Drawing
{
    /// <summary>
    /// Relation between a drawing and a unit.
    /// </summary>
    [DataContract]
    public class DrawingUnitRelationTransferObject : TransferObject
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public int DrawingId { get; set; }

        /// <summary>
        /// Read together with DrawingUnitRelationType, whose members name unit, central unit, alarm
        /// area, attendance area and camera; Unknown is its zero value and so the kind of an unset
        /// relation.
        /// </summary>
        [DataMember]
        public int UnitId { get; set; }

        [DataMember]
        public DrawingUnitRelationType DrawingUnitRelationType { get; set; }

        /// <summary>
        /// The six flags are independent bools, each false unless the sender sets it.
        /// </summary>
        [DataMember]
        public bool IsDefaultDrawing { get; set; }

        [DataMember]
        public bool IsEvacuationPlan { get; set; }

        [DataMember]
        public bool IsLogonRequired { get; set; }

        [DataMember]
        public bool BringToFrontOnAlarm { get; set; }

        [DataMember]
        public bool IsPublicDoorStatePlan { get; set; }

        [DataMember]
        public bool IsPublicAlarmZonePlan { get; set; }
    }
}
