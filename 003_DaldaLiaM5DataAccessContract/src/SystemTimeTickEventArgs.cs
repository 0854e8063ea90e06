/*
 * Carries one system time value, stored exactly as passed.
 */
using DaldaLia.M5.BusinessObjects;
using System;

namespace DaldaLia.M5.DataAccessContract {

    public class SystemTimeTickEventArgs : EventArgs {
        public SystemTimeTickEventArgs(DateTime systemTime) {

            SystemTime = systemTime;
        }

        public DateTime SystemTime { get; private set; }
    }
}
