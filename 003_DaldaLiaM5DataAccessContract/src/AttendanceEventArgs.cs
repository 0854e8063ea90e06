/*
 * Read-only event data for one zone's attendance figures. The constructor copies its nine
 * arguments one to one into the properties.
 */
using DaldaLia.M5.BusinessObjects;
using System;

namespace DaldaLia.M5.DataAccessContract {

    public class AttendanceEventArgs : EventArgs {
        /// <summary>
        /// Nothing is validated or converted. Each lowercase parameter lands in the property with
        /// the same letters. bstrzerotime stays the raw string, so any parsing into a time is left
        /// to the reader.
        /// </summary>
        public AttendanceEventArgs(int movezonenumber, int btlevelnotzero, int btlevelhigh, int btmaxstaytimealarm, int btstoppedcount, int btstoppedantipassback, int dwcount, int dwtotalincount, string bstrzerotime) {

            MoveZoneNumber = movezonenumber;
            BtLevelNotZero = btlevelnotzero;
            BtLevelHigh = btlevelhigh;
            BtMaxStayTimeAlarm = btmaxstaytimealarm;
            BtStoppedCount = btstoppedcount;
            BtStoppedAntiPassback = btstoppedantipassback;
            DwCount = dwcount;
            DwTotalInCount = dwtotalincount;
            BstrZeroTime = bstrzerotime;
        }

        public int MoveZoneNumber { get; private set; }

        public int BtLevelNotZero { get; private set; }

        public int BtLevelHigh { get; private set; }

        public int BtMaxStayTimeAlarm { get; private set; }

        public int BtStoppedCount { get; private set; }

        public int BtStoppedAntiPassback { get; private set; }

        public int DwCount { get; private set; }

        public int DwTotalInCount { get; private set; }

        /// <summary>
        /// Kept as text exactly as received. An empty or null value passes through unchanged.
        /// </summary>
        public string BstrZeroTime { get; private set; }
    }
}
