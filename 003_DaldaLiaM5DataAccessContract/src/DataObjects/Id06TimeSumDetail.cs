/*
 * Serializable per-card row of an Id06TimeSum. It carries the user and card identity, block state,
 * attendance code, and that card's own time total and error value, all with public setters.
 */
using System.Runtime.Serialization;

namespace DaldaLia.M5.DataAccessContract.DataObjects {

    [DataContract]
    public class Id06TimeSumDetail {

        public Id06TimeSumDetail() {
        }

        [DataMember]
        public int UserId { get; set; }

        [DataMember]
        public int CardId { get; set; }

        [DataMember]
        public bool IsCardBlocked { get; set; }

        [DataMember]
        public int AttendanceStatus { get; set; }

        /// <summary>
        /// This card's own total. The parent's TimeSum is set separately and is not summed from
        /// these rows here.
        /// </summary>
        [DataMember]
        public int CardTimeSum { get; set; }

        /// <summary>
        /// Integer error value stored alongside the total, with no mapping defined in this type.
        /// </summary>
        [DataMember]
        public int CardTimeError { get; set; }

        [DataMember]
        public int DepartmentId { get; set; }

        [DataMember]
        public string FirstName { get; set; }

        [DataMember]
        public string LastName { get; set; }

        [DataMember]
        public string Id06CardNumber { get; set; }
    }
}
