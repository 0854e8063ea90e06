/*
 * Describes an alarm area placed on a drawing as a polygon, with a label position, the linked
 * AlarmArea and a separate BoolProperty for each action the Allow* names list.
 */
using System.Collections.Generic;
using System.Drawing;


namespace DaldaLia.M5.BusinessObjects.Drawings
{
    public class DrawingAlarmArea : DrawingItem
    {
        /// <summary>
        /// Corners use integer System.Drawing.Point coordinates while the label position below uses
        /// doubles; the list is not created here, so it is null until assigned.
        /// </summary>
        public List<Point> AreaCorners { get; set; }

        public BoolProperty AllowTurnAlarmOn { get; set; }

        public BoolProperty AllowTurnAlarmOff { get; set; }

        public BoolProperty AllowResetAlarmAreas { get; set; }

        public BoolProperty AllowResetAlarmSections { get; set; }

        public BoolProperty AllowSwitchToNormalOperationMode { get; set; }

        public BoolProperty AllowSwitchToNormalOrWalkTestOperationMode { get; set; }

        public BoolProperty AllowSwitchToNormalOrServiceOperationMode { get; set; }

        public BoolProperty AllowSilenceAllSirens { get; set; }

        public BoolProperty AllowSilenceIndoorOutdoorSirens { get; set; }

        public BoolProperty AllowSilenceFireAlarmSirens { get; set; }

        public BoolProperty AllowTurnEntrenceSignalOn { get; set; }

        public BoolProperty AllowTurnEntrenceSignalOff { get; set; }

        public AlarmArea AlarmArea { get; set; }

        public double LabelX { get; set; }

        public double LabelY { get; set; }

        public BoolProperty ShowNameOnDrawing { get; set; }
    }
}
