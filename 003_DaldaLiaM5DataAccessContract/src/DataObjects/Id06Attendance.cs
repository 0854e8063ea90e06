/*
 * Serializable record of one person's attendance, combining user, card, department and company
 * fields in one flat object. Every property is a DataMember with a public setter, and the empty
 * constructor leaves ints 0, the bool false and strings null.
 */
using System.Runtime.Serialization;

namespace DaldaLia.M5.DataAccessContract.DataObjects {

    [DataContract]
    public class Id06Attendance {

        public Id06Attendance() {
        }

        [DataMember]
        public int UserId { get; set; }

        [DataMember]
        public int CardId { get; set; }

        [DataMember]
        public bool IsCardBlocked { get; set; }

        [DataMember]
        public int DepartmentId { get; set; }

        /// <summary>
        /// Raw integer code as stored. No mapping to named states exists in this type.
        /// </summary>
        [DataMember]
        public int AttendanceStatus { get; set; }

        [DataMember]
        public string FirstName { get; set; }

        [DataMember]
        public string LastName { get; set; }

        [DataMember]
        public string Company { get; set; }

        [DataMember]
        public string OrgNumber { get; set; }

        [DataMember]
        public string Id06CardNumber { get; set; }

        [DataMember]
        public string ReGatheringGroup { get; set; }
    }
}
