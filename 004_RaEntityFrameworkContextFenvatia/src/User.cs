namespace RaEntityFrameworkContext.Fenvatia.Models
{
    using SystemResources;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Runtime.Serialization;

    /// <summary>
    /// Users is where you define your persons as well as different types of users.
    /// </summary>
    [Table("Users")]
    public class User : DbBase
    {
        /// <summary>
        /// Backing field for WebAccess; null here reads back as NoAccess through the property
        /// getter, so the stored value and the exposed value can differ.
        /// </summary>
        private WebbAccess? _webAccess;

        /// <summary>
        /// Passes RaTable.BusinessPartner to the base, not a Users entry, so base-class behaviour
        /// keyed on the table identifier treats users as business partners.
        /// </summary>
        public User() : base(RaTable.BusinessPartner)
        {
            // New users start with AllowBooking; without this line the getter would report
            // NoAccess, because the backing field would be null.
            WebAccess = WebbAccess.AllowBooking;
            // Every new instance gets a fresh RefGuid, so entities created in memory never share
            // one; an entity loaded from the database has this value replaced by the stored one.
            RefGuid = Guid.NewGuid();
        }

        /// <summary>
        /// This field holds a number that is unique for each user. 
        /// In advanced cases it is possible to use this number instead of a card number for 
        /// identification when applying to access control. 
        /// The number is retrieved from counter number 30.
        /// </summary>
        [Key]
        [DataMember]
        [Column("PkUserNumber")]
        public override int Id { get; set; }

        /// <summary>
        /// This field holds the users given name. 
        /// If the user is an item then this can be used as the name of that item.
        /// </summary>
        [StringLength(100)]
        [DataMember]
        public string FirstName { get; set; }

        /// <summary>
        /// This field holds the users surname. 
        /// If the user is an item then this can be used as the name of that item.
        /// </summary>
        [StringLength(100)]
        [DataMember]
        public string LastName { get; set; }

        /// <summary>
        /// Here the user's residence address may be written in free format.
        /// </summary>
        [StringLength(100)]
        [DataMember]
        public string Address { get; set; }

        /// <summary>
        /// Free field for postal address city.
        /// </summary>
        [StringLength(100)]
        [DataMember]
        public string City { get; set; }

        /// <summary>
        /// Free field for postal address postal code.
        /// </summary>
        [StringLength(100)]
        [DataMember]
        public string PostalCode { get; set; }

        /// <summary>
        /// Free field for contact information, such as office number. 
        /// Also used with Universal Access Control, as an external identitification code, 
        /// if no proper PIN code is available.
        /// </summary>
        [StringLength(100)]
        [DataMember]
        public string Phone1 { get; set; }

        /// <summary>
        /// Free field for contact information, such as mobile phone number. 
        /// Also used by resource booking to perform SMS alerts about bookings.
        /// </summary>
        [StringLength(100)]
        [DataMember]
        public string Phone2 { get; set; }

        /// <summary>
        /// Free field contact information, such as home connection number.
        /// </summary>
        [StringLength(100)]
        [DataMember]
        public string Phone3 { get; set; }

        /// <summary>
        /// This field, in combination with the Phone Connection Text field, 
        /// forms an agreement between the company and the user regarding the user's usage of the company's 
        /// phone system. This field provides a selection of phone connection types. 
        /// To add, remove and edit phone connection types go to menu File - Edit Lists - Phone Connection Types.
        /// Note: It is also possible to add user-defined lists in System Management. Find out more...
        /// </summary>
        [DataMember]
        public int? PhoneConnectionNumber { get; set; }

        /// <summary>
        /// This field, in combination with the Phone Connection Number field, 
        /// forms an agreement between the company and the user regarding the user's usage of 
        /// the company's phone system. This field can be used for entering text details of the 
        /// connection type.
        /// </summary>
        [StringLength(100)]
        [DataMember]
        public string PhoneConnectionText { get; set; }

        /// <summary>
        /// A link to a picture file on the server or local maskine
        /// </summary>
        [StringLength(255)]
        [DataMember]
        public string PathPhotoFile { get; set; }

        /// <summary>
        /// Free field for inserting a user's email address. 
        /// If the event system is enabled, and an event has been configured to notify the user, 
        /// the email-field must be filled in order to receive the messages.
        /// </summary>
        [StringLength(100)]
        [DataMember]
        public string Email { get; set; }

        /// <summary>
        /// This field, in combination with the Employment Text field, forms an agreement between the company
        /// and the user regarding the user's usage of the company’s computers. 
        /// This field provides a selection of employment types. To add, remove and edit 
        /// employment types go to menu File - Edit Lists - Employment Types.
        /// </summary>
        [DataMember]
        public int? EmploymentNumber { get; set; }

        /// <summary>
        /// This field, in combination with the Employment Number field, forms an agreement 
        /// between the company and the user regarding the user's usage of the company’s computers. 
        /// This field can be used for entering text details of the job.
        /// </summary>
        [StringLength(30)]
        [DataMember]
        public string EmploymentText { get; set; }

        /// <summary>
        /// Foreign key to Department. Department to which the user. Departments are used in user statistics (Events) 
        /// and Booking.
        /// </summary>
        [DataMember]
        public int? FkDepartment { get; set; }

        /// <summary>
        /// Foreign key to User Group. User group to which the user belongs. 
        /// User groups are used in several situations, e.g. to limit access to setting in the User table.
        /// </summary>
        [DataMember]
        public int? FkUserGroup { get; set; }

        /// <summary>
        /// This field stores a json object.
        /// </summary>
        [DataMember]
        public string Extra { get; set; }

        /// <summary>
        /// Counter used by Card Auto Distribution, showing how many 
        /// cards that was created at last
        /// </summary>
        [DataMember]
        public int? CardAmount { get; set; }

        /// <summary>
        /// CustomField1 to CustomField10 are free text fields of at most 100 characters each; field
        /// 6 onward is declared further down but follows the same rule.
        /// </summary>
        [DataMember]
        [StringLength(100)]
        public string CustomField1 { get; set; }

        [DataMember]
        [StringLength(100)]
        public string CustomField2 { get; set; }

        [DataMember]
        [StringLength(100)]
        public string CustomField3 { get; set; }

        [DataMember]
        [StringLength(100)]
        public string CustomField4 { get; set; }

        [DataMember]
        [StringLength(100)]
        public string CustomField5 { get; set; }

        /// <summary>
        /// Type for numbers of admin user that created the entry.
        /// </summary>
        [DataMember]
        public int? RaFkAdminNumber { get; set; }

        /// <summary>
        /// Type for text time stamp in yyyymmddhhmmss format. 
        /// The stamp includes the last modified Admin user, yyyy, month, day, hours, minutes 
        /// and seconds.
        /// </summary>
        [DataMember]
        [StringLength(100)]
        public string RaStamp { get; set; }

        /// <summary>
        /// Not used at the moment
        /// </summary>
        [DataMember]
        [StringLength(100)]
        public string RaSecurityField { get; set; }
        
        /// <summary>
        /// This field holds a number that can be used as an external id. 
        /// This number must be unique within the table.
        /// </summary>
        [DataMember]
        [StringLength(40)]
        public string RaPkExternal { get; set; }

        /// <summary>
        /// Non-nullable, so a user without an explicit Type is saved and serialized as 0.
        /// </summary>
        [DataMember]
        public int Type { get; set; }

        /// <summary>
        /// Stored as a plain string of at most 100 characters; this model applies no hashing or
        /// transformation.
        /// </summary>
        [DataMember]
        [StringLength(100)]
        public string WebPassword { get; set; }

        /// <summary>
        /// Overrides the base member and caps the byte array at 32 bytes for validation and schema
        /// generation.
        /// </summary>
        [DataMember]
        [MaxLength(32)] // @sysTypes.len
        public override byte[] RaSecurityGroups { get; set; }

        /// <summary>
        /// Foreign key to DEB Price List. The DEB Price List is used to calculate amounts in the DEB Module.
        /// </summary>
        [DataMember]
        public int? FkDEBPriceList { get; set; }

        /// <summary>
        /// V2.50
        /// Defines the ammount that a user is allowed to exceed the credit of a user without 
        /// loosing access to objects.
        /// </summary>
        [DataMember]
        public double? DebFreeSum { get; set; }

        /// <summary>
        /// Floor and Folder below are the navigation properties that pair with FkFloor and FkFolder
        /// by naming convention.
        /// </summary>
        [DataMember]
        public int? FkFloor { get; set; }

        [DataMember]
        public int? FkFolder { get; set; }

        /// <summary>
        /// Nullable int rather than bool, so null, 0 and other values all remain possible and
        /// callers must not assume only 0 or 1.
        /// </summary>
        [DataMember]
        public int? IsPOC { get; set; }

        /// <summary>
        /// Nullable in its type, but the getter never returns null: an unset or null-assigned value
        /// reads back as NoAccess.
        /// </summary>
        [DataMember]
        public WebbAccess? WebAccess
        {
            // Serialization and Entity Framework both read through this getter, so a null stored
            // value goes out as NoAccess.
            get { return _webAccess ?? WebbAccess.NoAccess; }
            set { _webAccess = value; }
        }

        /// <summary>
        /// Non-nullable, so it defaults to 0 when not set.
        /// </summary>
        [DataMember]
        public int Status { get; set; }

        /// <summary>
        /// Self-reference by id; no navigation property or foreign-key attribute is declared for it
        /// here.
        /// </summary>
        [DataMember]
        public int? FkParent { get; set; }

        /// <summary>
        /// StartDate and EndDate are DateTime values here, unlike the yyyymmdd strings used in
        /// Visitor.
        /// </summary>
        [DataMember]
        public DateTime? StartDate { get; set; }

        [DataMember]
        public DateTime? EndDate { get; set; }

        /// <summary>
        /// Reference, OrgIdCode, Web, ClassType and Ssn have no length attribute, so this model
        /// sets no size limit on them.
        /// </summary>
        [DataMember]
        public string Reference { get; set; }

        [DataMember]
        public string OrgIdCode { get; set; }

        [DataMember]
        public string Web { get; set; }

        [DataMember]
        public string ClassType { get; set; }

        [DataMember]
        public string Ssn { get; set; }

        /// <summary>
        /// RefId is a free-form string, separate from RefGuid, which the constructor fills.
        /// </summary>
        [DataMember]
        [StringLength(100)]
        public string RefId { get; set; }

        /// <summary>
        /// Uniqueidentifier(16)
        /// </summary>
        [DataMember]
        public Guid RefGuid { get; set; }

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

        /// <summary>
        /// Limited to 50 characters, shorter than most other text fields on this entity.
        /// </summary>
        [DataMember]
        [StringLength(50)]
        public string ApiReference { get; set; }

        /// <summary>
        /// Collections and links to other data
        /// </summary>
        #region
        // IsRequired to false to prevent that Collections in query remove unreferenced data

        [DataMember(IsRequired = false)]
        public ICollection<Card> Cards { get; set; }

        /// <summary>
        /// Pairs with FkDepartment by the Entity Framework naming convention; it stays null unless
        /// eagerly loaded.
        /// </summary>
        [DataMember(IsRequired = false)]
        public Department Department { get; set; }

        /// <summary>
        /// Pairs with FkUserGroup and is the other side of UserGroup.Users.
        /// </summary>
        [DataMember(IsRequired = false)]
        public UserGroup UserGroup { get; set; }

        /// <summary>
        /// Pairs with FkFloor by the Entity Framework naming convention.
        /// </summary>
        [DataMember(IsRequired = false)]
        public Floor Floor { get; set; }

        /// <summary>
        /// Pairs with FkFolder by the Entity Framework naming convention.
        /// </summary>
        [DataMember(IsRequired = false)]
        public Folder Folder { get; set; }

        /// <summary>
        /// V2.60
        /// Navigational property to DEB Price List.
        /// </summary>
        [DataMember(IsRequired = false)]
        public DEBPriceList DEBPriceList { get; set; }

        /// <summary>
        /// No foreign-key attribute links this collection to a Visitor column, so the mapping
        /// depends on Entity Framework conventions or on configuration outside this class.
        /// </summary>
        [DataMember(IsRequired = false)]
        public ICollection<Visitor> Visitors { get; set; }

        #endregion
    }
}
