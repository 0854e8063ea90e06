/*
 * Serializable per-user row inside Id06CompanyInfo.NotifiedUsers. It repeats the user's card,
 * block state, attendance code, department and company fields, so each row can be read on its own.
 * Every property has a public setter, and the empty constructor leaves ints 0, the bool false and
 * strings null.
 */
using System.Runtime.Serialization;

namespace DaldaLia.M5.DataAccessContract.DataObjects {

    [DataContract]
    public class Id06CompanyInfoDetail {

        public Id06CompanyInfoDetail() {
        }

        [DataMember]
        public int UserId { get; set; }

        [DataMember]
        public int CardId { get; set; }

        [DataMember]
        public bool IsCardBlocked { get; set; }

        [DataMember]
        public int AttendanceStatus { get; set; }

        [DataMember]
        public int DepartmentId { get; set; }

        [DataMember]
        public string FirstName { get; set; }

        [DataMember]
        public string LastName { get; set; }

        [DataMember]
        public string Id06CardNumber { get; set; }

        [DataMember]
        public string OrgNumber { get; set; }

        [DataMember]
        public string Company { get; set; }
    }
}
