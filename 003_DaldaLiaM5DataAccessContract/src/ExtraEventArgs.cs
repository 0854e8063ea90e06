/*
 * Read-only carrier for an extra event: an integer type plus one string of arguments, stored as
 * given.
 */
using DaldaLia.M5.BusinessObjects;
using System;

namespace DaldaLia.M5.DataAccessContract {

    public class ExtraEventArgs : EventArgs {
        public ExtraEventArgs(int eventExType, string bstrParam) {

            EventType = eventExType;
            EventArguments = bstrParam;
        }

        public int EventType { get; private set; }

        public string EventArguments { get; private set; }
    }
}
