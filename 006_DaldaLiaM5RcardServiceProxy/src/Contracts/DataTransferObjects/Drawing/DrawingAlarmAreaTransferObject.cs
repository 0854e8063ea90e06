/*
 * Alarm area placed on a drawing as a polygon. The base class supplies id, drawing id, name and
 * X/Y. This class adds the linked alarm area, a label position, the corner points and one
 * BoolPropertyTransferObject per operator action. Each action flag carries IsActivated plus an
 * access level, so the client can decide per action whether to offer it.
 */
using System.Runtime.Serialization;
using System.Windows;

namespace DaldaLia.M5.RcardService.DataTransferObjects.Drawing
{
    /// <summary>
    /// Alarm area drawn as a polygon, with the operator's permissions on it.
    /// </summary>
    [DataContract]
    public class DrawingAlarmAreaTransferObject : DrawingItemTransferObject
    {
        [DataMember]
        public AlarmAreaTransferObject AlarmArea { get; set; }

        [DataMember]
        public int LabelX { get; set; }

        [DataMember]
        public int LabelY { get; set; }

        /// <summary>
        /// Corners are System.Windows.Point values with double X and Y, while X, Y, LabelX and
        /// LabelY are ints, so polygon and label use different number types.
        /// </summary>
        [DataMember]
        public Point[] AreaCorners { get; set; }

        /// <summary>
        /// Each Allow member is a reference that stays null if the sender leaves it unset; check it
        /// before reading IsActivated.
        /// </summary>
        [DataMember]
        public BoolPropertyTransferObject AllowTurnAlarmOn { get; set; }

        [DataMember]
        public BoolPropertyTransferObject AllowTurnAlarmOff { get; set; }

        [DataMember]
        public BoolPropertyTransferObject AllowResetAlarmAreas { get; set; }

        [DataMember]
        public BoolPropertyTransferObject AllowResetAlarmSections { get; set; }

        [DataMember]
        public BoolPropertyTransferObject AllowSwitchToNormalOperationMode { get; set; }

        [DataMember]
        public BoolPropertyTransferObject AllowSwitchToNormalOrWalkTestOperationMode { get; set; }

        [DataMember]
        public BoolPropertyTransferObject AllowSwitchToNormalOrServiceOperationMode { get; set; }

        [DataMember]
        public BoolPropertyTransferObject AllowSilenceAllSirens { get; set; }

        [DataMember]
        public BoolPropertyTransferObject AllowSilenceIndoorOutdoorSirens { get; set; }

        [DataMember]
        public BoolPropertyTransferObject AllowSilenceFireAlarmSirens { get; set; }

        [DataMember]
        public BoolPropertyTransferObject AllowTurnEntrenceSignalOn { get; set; }

        [DataMember]
        public BoolPropertyTransferObject AllowTurnEntrenceSignalOff { get; set; }

        /// <summary>
        /// The display switch reuses the permission type, so it also carries access level fields.
        /// </summary>
        [DataMember]
        public BoolPropertyTransferObject ShowNameOnDrawing { get; set; }
    }
}
