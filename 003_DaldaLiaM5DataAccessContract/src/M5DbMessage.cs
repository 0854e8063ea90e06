/*
 * Describes one database change: which table and system, which keys, whether the row was updated,
 * inserted or deleted, and a dictionary of changed values.
 */
using DaldaLia.M5.BusinessObjects;
using System.Collections.Generic;

namespace DaldaLia.M5.DataAccessContract {
    public class M5DbMessage {

        public enum EventType {

            /// <summary>
            /// Values run 0, 1, 2, in order.
            /// </summary>
            Updated = 0,
            Inserted,
            Deleted
        };

        public M5DbMessage() {

            Changes = new Dictionary<string, object>();
            // -1 for the table and both keys, and "?" for the system name, mark values that were
            // never set. Event defaults to Updated (0), and Changes starts empty.
            TableNr = -1;
            PostPrimaryKey = OperatorPrimaryKey = -1;
            SystemName = "?";
        }

        public int TableNr { get; set; }

        public string SystemName { get; set; }

        public int OperatorPrimaryKey { get; set; }

        public int PostPrimaryKey { get; set; }

        public EventType Event { get; set; }

        public Dictionary<string, object> Changes { get; set; }
    }
}
