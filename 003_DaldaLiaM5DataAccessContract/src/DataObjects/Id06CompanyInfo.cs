/*
 * Serializable summary of one company (department). It holds the company's organisation number, a
 * count of notified users and an optional list of their details.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DaldaLia.M5.DataAccessContract.DataObjects {

    [DataContract]
    public class Id06CompanyInfo {

        public Id06CompanyInfo() {
        }

        [DataMember]
        public int DepartmentId { get; set; }

        /// <summary>
        /// Nullable. Null means no parent department was given, which is distinct from 0.
        /// </summary>
        [DataMember]
        public int? ParentDepartmentId { get; set; }

        [DataMember]
        public string Company { get; set; }

        [DataMember]
        public string OrgNumber { get; set; }

        [DataMember]
        public int TotalNotifiedUsers { get; set; }

        /// <summary>
        /// Not created by the constructor, so it is null until assigned. TotalNotifiedUsers is a
        /// separate value and is not derived from this list's Count.
        /// </summary>
        [DataMember]
        public List<Id06CompanyInfoDetail> NotifiedUsers { get; set; }
    }
}
