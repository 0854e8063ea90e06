/*
 * Maps each row of the VElsUsers table to a user entity with contact, employment, custom-field,
 * account, balance and web-access data. It also carries optional related objects for department,
 * user group, floor, folder, price list, a child user and cards. The constructor seeds web access
 * and a fresh reference Guid. The WebAccess getter turns a stored null into the enum's default, so
 * readers of that property never see null. Length attributes cap the strings, and the DataMember
 * attributes expose the properties to data-contract serialization.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using SystemResources;

namespace RaEntityFrameworkContext.Fenvatia.Models.Els
{
    [Table("VElsUsers")]
    public class VElsUser : DbBase
    {
        /// <summary>
        /// Each new instance starts with AllowBooking web access and its own random RefGuid; values
        /// assigned later, such as those loaded from a row, replace them.
        /// </summary>
        public VElsUser() : base(RaTable.VElsUsers)
        {
            WebAccess = WebbAccess.AllowBooking;
            RefGuid = Guid.NewGuid();
        }

        /// <summary>
        /// The inherited Id key is bound to the PkUserNumber column.
        /// </summary>
        [Key]
        [DataMember]
        [Column("PkUserNumber")]
        public override int Id { get; set; }

        [DataMember]
        [StringLength(100)]
        public string FirstName { get; set; }

        [DataMember]
        [StringLength(100)]
        public string LastName { get; set; }

        [DataMember]
        [StringLength(100)]
        public string Address { get; set; }

        [DataMember]
        [StringLength(100)]
        public string City { get; set; }

        [DataMember]
        [StringLength(30)]
        public string PostalCode { get; set; }

        [DataMember]
        [StringLength(100)]
        public string Phone1 { get; set; }

        [DataMember]
        [StringLength(100)]
        public string Phone2 { get; set; }

        [DataMember]
        [StringLength(100)]
        public string Phone3 { get; set; }


        [DataMember]
        public int? PhoneConnectionNumber { get; set; }

        [DataMember]
        [StringLength(100)]
        public string PhoneConnectionText { get; set; }

        [DataMember]
        [StringLength(255)]
        public string PathPhotoFile { get; set; }

        [DataMember]
        [StringLength(100)]
        public string Email { get; set; }

        [DataMember]
        public int? EmploymentNumber { get; set; }

        [DataMember]
        [StringLength(30)]
        public string EmploymentText { get; set; }

        [DataMember]
        public int? FkDepartment { get; set; }

        [DataMember]
        public int? FkUserGroup { get; set; }

        [DataMember]
        public string Extra { get; set; }

        [DataMember]
        public int? CardAmount { get; set; }

        [DataMember]
        [StringLength(30)]
        public string CustomField1 { get; set; }

        [DataMember]
        [StringLength(30)]
        public string CustomField2 { get; set; }

        [DataMember]
        [StringLength(30)]
        public string CustomField3 { get; set; }

        [DataMember]
        [StringLength(30)]
        public string CustomField4 { get; set; }

        [DataMember]
        [StringLength(30)]
        public string CustomField5 { get; set; }

        [DataMember]
        [StringLength(100)]
        public string RaStamp { get; set; }

        [DataMember]
        [StringLength(40)]
        public string RaPkExternal { get; set; }

        [DataMember]
        public int Type { get; set; }

        [DataMember]
        [StringLength(100)]
        public string WebPassword { get; set; }

        /// <summary>
        /// Overrides the base security-group bytes with a 32-byte maximum, the same cap the
        /// transaction view uses.
        /// </summary>
        [DataMember]
        [MaxLength(32)]
        public override byte[] RaSecurityGroups { get; set; }

        [DataMember]
        public int? FkDEBPriceList { get; set; }

        [DataMember]
        public double? DebFreeSum { get; set; }

        [DataMember]
        public int? FkFloor { get; set; }

        [DataMember]
        public int? FkFolder { get; set; }

        [DataMember]
        public int? IsPOC { get; set; }

        /// <summary>
        /// Start and end dates are real DateTime values, unlike PeriodEndDate and LastCalc further
        /// down, which are plain strings.
        /// </summary>
        [DataMember]
        public DateTime? StartDate { get; set; }

        [DataMember]
        public DateTime? EndDate { get; set; }

        [DataMember]
        public int Status { get; set; }

        [DataMember]
        public int? FkParent { get; set; }

        /// <summary>
        /// Backing field that can hold null even though the getter never returns it.
        /// </summary>
        private WebbAccess? _webAccess;
        [DataMember]
        public WebbAccess? WebAccess
        {
            // A null field reads as default(WebbAccess), the enum member with value zero. For
            // example, setting WebAccess to null and reading it back gives that zero value, not
            // null and not the AllowBooking set by the constructor.
            get => _webAccess ?? default(WebbAccess);
            set => _webAccess = value;
        }

        [DataMember]
        [StringLength(100)]
        public string RefId { get; set; }

        [DataMember]
        public Guid RefGuid { get; set; }

        [DataMember]
        public int HasBookingRight { get; set; }

        [DataMember]
        public int HasCardBooking { get; set; }

        [DataMember]
        public int MessageCount { get; set; }

        [DataMember]
        public int HasDebit { get; set; }

        [DataMember]
        public int? FkChild { get; set; }

        [DataMember]
        public int ShowRegister { get; set; }

        [DataMember]
        public int? PeriodId { get; set; }

        [DataMember]
        public string PeriodEndDate { get; set; }

        /// <summary>
        /// Balance is non-nullable, unlike DebFreeSum, so a missing value cannot be represented
        /// here.
        /// </summary>
        [DataMember]
        public double Balance { get; set; }

        [DataMember]
        public string LastCalc { get; set; }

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

        /// <summary>
        /// The related objects below are optional for serialization and can be null, for instance
        /// when they were not loaded.
        /// </summary>
        [DataMember(IsRequired = false)]
        public Department Department { get; set; }

        [DataMember(IsRequired = false)]
        public UserGroup UserGroup { get; set; }

        [DataMember(IsRequired = false)]
        public Floor Floor { get; set; }

        [DataMember(IsRequired = false)]
        public Folder Folder { get; set; }

        [DataMember(IsRequired = false)]
        public DEBPriceList DEBPriceList { get; set; }

        /// <summary>
        /// Child is another VElsUser, so a user can point at a further user of the same type.
        /// </summary>
        [DataMember(IsRequired = false)]
        public VElsUser Child { get; set; }

        /// <summary>
        /// Cards holds this user's card entities and is null until assigned or loaded.
        /// </summary>
        [DataMember(IsRequired = false)]
        public ICollection<VElsCard> Cards { get; set; }
    }
}
