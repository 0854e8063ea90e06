/*
 * Serializable total of time for one company (department), with the per-card rows that make it up.
 * The total and the rows are set separately, so TimeSum is not recomputed from the list.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DaldaLia.M5.DataAccessContract.DataObjects {

    [DataContract]
    public class Id06TimeSum {

        public Id06TimeSum() {

            // Starts at 0, and the list starts empty rather than null. Callers can therefore add
            // rows at once.
            TimeSum = 0;
            TimeSumDetailList = new List<Id06TimeSumDetail>();
        }

        [DataMember]
        public int DepartmentId { get; set; }

        [DataMember]
        public int? ParentDepartmentId { get; set; }

        [DataMember]
        public string OrgNumber { get; set; }

        [DataMember]
        public string CompanyName { get; set; }

        [DataMember]
        public int TimeSum { get; set; }

        /// <summary>
        /// The private setter fixes the list instance. Rows are added to it, not replaced by
        /// assigning a new list.
        /// </summary>
        [DataMember]
        public List<Id06TimeSumDetail> TimeSumDetailList { get; private set; }
    }
}
