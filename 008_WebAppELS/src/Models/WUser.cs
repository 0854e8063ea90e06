/*
 * Models a user and related booking data as data contracts. WUser gathers personal and contact
 * fields; nullable keys to a department, floor, user group, parent and child, plus the matching
 * embedded objects; the user's cards; web-access fields; booking and debit flags; a balance; and
 * extra text fields with length limits. WBookUserRoot wraps a collection of WBookUser, a lighter
 * record that ties a user's id and name to a book object, a selection and a unit by plain int ids.
 */
using System;
using System.Collections.Generic;
using System.Web;

namespace WebAppELS.Models
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.Runtime.Serialization;

    [DataContract]
    public class WUser: IWUser
    {

        [DataMember]
        public string Address { get; set; }
        [DataMember]
        public string Email { get; set; }
        [DataMember]
        public string FirstName { get; set; }
        [DataMember]
        public int? FkDepartment { get; set; }
        [DataMember]
        public int? FkFloor { get; set; }
        [DataMember]
        public int? FkUserGroup { get; set; }
        [DataMember]
        public int Id { get; set; }
        [DataMember]
        public string LastName { get; set; }
        [DataMember]
        public string Phone1 { get; set; }
        [DataMember]
        public string Phone2 { get; set; }
        [DataMember]
        public string Phone3 { get; set; }
        [DataMember]
        public string PhoneConnectionText { get; set; }
        [DataMember]
        public string RaStamp { get; set; }
        [DataMember]
        public int Type { get; set; }
        [DataMember]
        public int Status { get; set; }
        [DataMember]
        public int? FkParent { get; set; }
        [DataMember]
        public string StartDate { get; set; }
        [DataMember]
        public string EndDate { get; set; }
        /// <summary>
        /// Cards and the embedded Floor, UserGroup and Department are serialized inline with the
        /// user, so a response carries them in full next to the Fk ids; all are null unless
        /// assigned.
        /// </summary>
        [DataMember]
        public ICollection<WCard> Cards { get; set; }
        [DataMember]
        public WFloor Floor { get; set; }
        [DataMember]
        public WUserGroup UserGroup { get; set; }
        [DataMember]
        public WDepartment Department { get; set; }
        [DataMember]
        public int? WebAccess { get; set; }
        [DataMember]
        public string WebPassword { get; set; }
        /// <summary>
        /// Child nests another full WUser alongside the FkChild id, so a nested user is serialized
        /// with all of its own fields, including its own Child.
        /// </summary>
        [DataMember]
        public WUser Child { get; set; }
        [DataMember]
        public bool HasBookingRight { get; set; }
        [DataMember]
        public bool HasCardBooking { get; set; }
        [DataMember]
        public int MessageCount { get; set; }
        [DataMember]
        public bool HasDebit { get; set; }
        [DataMember]
        public int? FkChild { get; set; }
        [DataMember]
        public bool ShowRegister { get; set; }
        [DataMember]
        public int? PeriodId { get; set; }
        [DataMember]
        public string PeriodEndDate { get; set; }
        /// <summary>
        /// Balance is a non-nullable double, so an unset balance reads 0; LastCalc is kept as text.
        /// </summary>
        [DataMember]
        public Double Balance { get; set; }
        [DataMember]
        public string LastCalc { get; set; }
        /// <summary>
        /// The StringLength limits apply only where data-annotation validation runs, not during
        /// serialization: 255 for these fields, 100 for CustomField6 to CustomField10 and 50 for
        /// ApiReference.
        /// </summary>
        [DataMember]
        [StringLength(255)]
        public string Reference { get; set; }
        [DataMember]
        [StringLength(255)]
        public string OrgIdCode { get; set; }
        [DataMember]
        [StringLength(255)]
        public string Web { get; set; }
        [DataMember]
        [StringLength(255)]
        public string ClassType { get; set; }
        [DataMember]
        [StringLength(255)]
        public string Ssn { get; set; }
        [DataMember]
        [StringLength(100)]
        public string CustomField6 { get; set; }
        [DataMember]
        [StringLength(100)]
        public string CustomField7 { get; set; }
        [DataMember]
        [StringLength(100)]
        public string CustomField8 { get; set; }
        [DataMember]
        [StringLength(100)]
        public string CustomField9 { get; set; }
        [DataMember]
        [StringLength(100)]
        public string CustomField10 { get; set; }

        [DataMember]
        [StringLength(50)]
        public string ApiReference { get; set; }

    }

    /// <summary>
    /// BookUsers and Count both start null, and Count is not derived from the collection.
    /// </summary>
    [DataContract]
    public class WBookUserRoot
    {
        #region Properties

        [DataMember]
        public ICollection<WBookUser> BookUsers { get; set; }
        [DataMember]
        public long? Count { get; set; }


        #endregion

    }

    /// <summary>
    /// All ids here are non-nullable ints, so an unset BookObjectId, SelectionId or Unit reads 0
    /// rather than null.
    /// </summary>
    [DataContract]
    public class WBookUser
    {
        [DataMember]
        public int Id { get; set; }
        [DataMember]
        public string FirstName { get; set; }
        [DataMember]
        public string LastName { get; set; }
        [DataMember]
        public int Type { get; set; }
        [DataMember]
        public int Status { get; set; }
        [DataMember]
        public int BookObjectId { get; set; }
        [DataMember]
        public int SelectionId { get; set; }
        [DataMember]
        public int Unit { get; set; }
    }
}
