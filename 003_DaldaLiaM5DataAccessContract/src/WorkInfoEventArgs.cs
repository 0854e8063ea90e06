/*
 * Read-only event data for a work report: an id, work type, error code, four integer parameters
 * and a text. All are stored as passed.
 */
using System;

namespace DaldaLia.M5.DataAccessContract {

    public class WorkInfoEventArgs : EventArgs {
        /// <summary>
        /// One-to-one copy with no validation. Param1 to Param4 keep their argument order.
        /// </summary>
        public WorkInfoEventArgs(int id, int workType, int error, int param1, int param2, int param3, int param4, string textInfo) {

            Id = id;
            WorkType = workType;
            Error = error;
            Param1 = param1;
            Param2 = param2;
            Param3 = param3;
            Param4 = param4;
            TextInfo = textInfo;
        }

        public int Id { get; private set; }

        public int WorkType { get; private set; }

        public int Error { get; private set; }

        public int Param1 { get; private set; }

        public int Param2 { get; private set; }

        public int Param3 { get; private set; }

        public int Param4 { get; private set; }

        public string TextInfo { get; private set; }
    }
}
