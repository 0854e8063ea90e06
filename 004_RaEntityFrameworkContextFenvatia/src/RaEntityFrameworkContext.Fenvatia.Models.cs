/*
 * Defines Entity Framework entity classes for several database tables and makes them usable with
 * data-contract serialization. Every entity derives from DbBase. Its constructor passes its own
 * RaTable value to the base, so each instance records which table it belongs to. It also overrides
 * Id to map that table's primary-key column. Foreign keys are nullable ints, paired in some
 * classes with navigation properties bound through ForeignKey attributes. StringLength, MaxLength
 * and Column attributes fix each column's size and SQL type.
 */
namespace RaEntityFrameworkContext.Fenvatia.Models
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Runtime.Serialization;
    using SystemResources;

    // IsReference makes the serializer write an object once per graph and refer back to it after
    // that, so objects shared inside one graph keep their identity. Each KnownType entry lets the
    // serializer accept that concrete type where a DbBase is declared. An entity sent through a
    // DbBase-typed member that is not listed here fails to deserialize.
    [DataContract(IsReference = true)]
    [KnownType(typeof(AccessGroup))]
    [KnownType(typeof(AccessZone))]
    [KnownType(typeof(AdminBin))]
    [KnownType(typeof(AlarmAction))]
    [KnownType(typeof(AlarmActionText))]
    [KnownType(typeof(AlarmActionTextRef))]
    [KnownType(typeof(AlarmFilter))]
    [KnownType(typeof(AlarmReceiver))]
    [KnownType(typeof(AttendanceArea))]
    [KnownType(typeof(AttendanceAreaUnit))]
    [KnownType(typeof(BookingCard))]
    [KnownType(typeof(BookingMDB))]
    [KnownType(typeof(BookingUser))]
    [KnownType(typeof(Camera))]
    [KnownType(typeof(Card))]
    [KnownType(typeof(ColorTheme))]
    [KnownType(typeof(Company))]
    [KnownType(typeof(Connection))]
    [KnownType(typeof(Dates))]
    [KnownType(typeof(DEBCost))]
    [KnownType(typeof(DEBPeriod))]
    [KnownType(typeof(DEBPriceList))]
    [KnownType(typeof(DEBTransaction))]
    [KnownType(typeof(Department))]
    [KnownType(typeof(Document))]
    [KnownType(typeof(Drawing))]
    [KnownType(typeof(DrawingAttendanceArea))]
    [KnownType(typeof(DrawingCamera))]
    [KnownType(typeof(DrawingConverted))]
    [KnownType(typeof(DrawingConvertedGraphic))]
    [KnownType(typeof(DrawingConvertedGraphicRelation))]
    [KnownType(typeof(DrawingConvertedUnitRelation))]
    [KnownType(typeof(DrawingDoor))]
    [KnownType(typeof(DrawingItemIcon))]
    [KnownType(typeof(DrawingLinkDrawing))]
    [KnownType(typeof(DrawingSection))]
    [KnownType(typeof(DrawingUnitRelation))]
    [KnownType(typeof(DrawingZone))]
    [KnownType(typeof(ELSError))]
    [KnownType(typeof(ELSUnit))]
    [KnownType(typeof(Event))]
    [KnownType(typeof(EventWindow))]
    [KnownType(typeof(EventWindowAdminRef))]
    [KnownType(typeof(EventWindowConnection))]
    [KnownType(typeof(EvTypeOption))]
    [KnownType(typeof(FieldConnection))]
    [KnownType(typeof(Floor))]
    [KnownType(typeof(Folder))]
    [KnownType(typeof(Function))]
    [KnownType(typeof(IAlarmInputType))]
    [KnownType(typeof(IAlarmOutputType))]
    [KnownType(typeof(IAlarmReceiver))]
    [KnownType(typeof(IAlarmRef))]
    [KnownType(typeof(IAlarmSystem))]
    [KnownType(typeof(IAlarmType))]
    [KnownType(typeof(InfoMessage))]
    [KnownType(typeof(MessageGroup))]
    [KnownType(typeof(Language))]
    [KnownType(typeof(LoadBalanceTransaction))]
    [KnownType(typeof(MapGraph))]
    [KnownType(typeof(MessageRelation))]
    [KnownType(typeof(Mifare))]
    [KnownType(typeof(Notify))]
    [KnownType(typeof(NotifyUnit))]
    [KnownType(typeof(OfflineCardBlacklist))]
    [KnownType(typeof(OfflineData))]
    [KnownType(typeof(OfflinedataProfileRelation))]
    [KnownType(typeof(OfflinedataUnitRelation))]
    [KnownType(typeof(OfflineDoorFunction))]
    [KnownType(typeof(OfflineUnit))]
    [KnownType(typeof(OfflineUnitGroup))]
    [KnownType(typeof(PinCode))]
    [KnownType(typeof(RaAdministrator))]
    [KnownType(typeof(RaEventSetting))]
    [KnownType(typeof(RaEvHitAlarmFilter))]
    [KnownType(typeof(RaRegisterOverflow))]
    [KnownType(typeof(RaSecurityGroup))]
    [KnownType(typeof(RaSetting))]
    [KnownType(typeof(RaSysAlloc))]
    [KnownType(typeof(RaSystem))]
    [KnownType(typeof(RegisterAlloc))]
    [KnownType(typeof(Relation))]
    [KnownType(typeof(Report))]
    [KnownType(typeof(ReportSelection))]
    [KnownType(typeof(ResistorLevel))]
    [KnownType(typeof(Schedule))]
    [KnownType(typeof(Selection))]
    [KnownType(typeof(StateWindow))]
    [KnownType(typeof(Template))]
    [KnownType(typeof(TermTransactionData))]
    [KnownType(typeof(TimeZone))]
    [KnownType(typeof(Unit))]
    [KnownType(typeof(User))]
    [KnownType(typeof(UserGroup))]
    [KnownType(typeof(Visitor))]
    [KnownType(typeof(VisitorCategory))]
    [KnownType(typeof(VAdminUser))]
    [KnownType(typeof(VAdminCard))]
    [KnownType(typeof(VAdminDepartment))]
    [KnownType(typeof(VAdminUserGroup))]
    [KnownType(typeof(VAdminFloor))]
    [KnownType(typeof(VAdminDomain))]
    [KnownType(typeof(VAdminAccessGroup))]
    [KnownType(typeof(VAdminUnit))]
    [KnownType(typeof(Els.VElsUser))]
    [KnownType(typeof(Els.VElsBookUser))]
    [KnownType(typeof(Els.VElsBooking))]
    [KnownType(typeof(Els.VElsBookingRight))]
    [KnownType(typeof(Els.VElsBookingSchedule))]
    [KnownType(typeof(Els.VElsDebTransaction))]
    [KnownType(typeof(Els.VElsDate))]
    [KnownType(typeof(Els.VElsSelection))]
    [KnownType(typeof(Els.VElsCard))]
    [KnownType(typeof(VMessageInfo))]
    [KnownType(typeof(VMessageUser))]
    [KnownType(typeof(VMessageUnit))]
    [KnownType(typeof(VRaSetting))]
    [KnownType(typeof(Welnevia.VWelneviaAccessGroup))]
    [KnownType(typeof(Welnevia.VWelneviaCard))]
    [KnownType(typeof(Welnevia.VWelneviaCardsAccessGroup))]
    [KnownType(typeof(Welnevia.VWelneviaInformationBoardItem))]
    [KnownType(typeof(Welnevia.VWelneviaUser))]
    [KnownType(typeof(ZBookArea))]
    [KnownType(typeof(ZBookCardGroup))]
    [KnownType(typeof(ZBookObject))]
    [KnownType(typeof(ZBookObjectType))]
    [KnownType(typeof(Zone))]
    [KnownType(typeof(VUserDate))]
    [KnownType(typeof(VUserDoorAccess))]
    [KnownType(typeof(VUserDoorAccessGroup))]
    [KnownType(typeof(VUserAccessDoor))]
    [KnownType(typeof(VUserTimeCode))]
    [KnownType(typeof(TimeCode))]
    [KnownType(typeof(VUserTimeCodeAccess))]
    [KnownType(typeof(VUserCard))]
    [KnownType(typeof(VUserWebUser))]
    [KnownType(typeof(WebPolicy))]
    [KnownType(typeof(WebDevice))]
    [KnownType(typeof(VUserWebDevice))]
    public class DbBase
    {
        // Subclasses call this from their parameterless constructors with their own RaTable
        // member; for example, DEBPeriod passes RaTable.DEBPeriods.
        public DbBase(RaTable raTableNumber)
        {
            // This is the only place the value is set, because the setter is private.
            this.RaTableNumber = raTableNumber;
        }

        // The base Id has no key mapping. Each subclass overrides it to add Key and a Column
        // naming its primary-key column; DEBCost, for example, maps Id to PkCostNumber.
        [DataMember(IsRequired = false)]
        public virtual int Id { get; set; }

        // NotMapped keeps this out of the table, so it never comes from the database and exists
        // only on the object and in the serialized form.
        [NotMapped, DataMember(IsRequired = false)]
        public RaTable RaTableNumber { get; private set; }
        // The base declaration carries no attributes. Subclasses override it to cap it at 32 bytes
        // with MaxLength, or to drop it from the table with NotMapped, as DEBPeriod does.
        public virtual byte[] RaSecurityGroups { get; set; }
    }

    [Table("DEBCost")]
    public class DEBCost : DbBase
    {
        public DEBCost() : base( RaTable.DEBCost )
        {
        }

        [DataMember]
        [Key, Column("PkCostNumber")]
        public override int Id { get; set; }

        [DataMember, StringLength(50)]
        public string Name { get; set; }

        [DataMember, StringLength(100)]
        public string RaStamp { get; set; }

        [DataMember, StringLength(100)]
        public string RaSecurityField { get; set; }

        /// <summary>
        /// MaxLength(32) sets the stored column size and makes validation reject arrays longer than
        /// 32 bytes.
        /// </summary>
        [DataMember, MaxLength(32)]
        public override byte[] RaSecurityGroups { get; set; }
    }

    /// <summary>
    /// Each period can point at one user and at one event through nullable foreign keys.
    /// </summary>
    [Table("DEBPeriods")]
    public class DEBPeriod : DbBase
    {
        public DEBPeriod() : base(RaTable.DEBPeriods)
        {
        }

        [DataMember]
	    [Key, Column("PkPeriod")]
	    public override int Id { get; set; }

        /// <summary>
        /// The dates are kept as strings of at most 8 characters and the times as strings of at
        /// most 6. Nothing here parses them, so any ordering done in a query compares them as text.
        /// </summary>
        [DataMember, StringLength(8)]
        public string StartDate { get; set; }

        [DataMember, StringLength(8)]
        public string EndDate { get; set; }

        [DataMember]
        public int State { get; set; }

        [DataMember, StringLength(100)]
        public string RaStamp { get; set; }

        [DataMember, StringLength(100)]
        public string RaSecurityField { get; set; }

        /// <summary>
        /// NotMapped means this table has no security-groups column. A value set here is never
        /// saved, and loaded rows leave it null.
        /// </summary>
        [DataMember, NotMapped]
        public override byte[] RaSecurityGroups { get; set; }

        /// <summary>
        /// A null FkUser means no linked user, and the User navigation then stays null as well.
        /// </summary>
        [DataMember]
        public int? FkUser { get; set; }

        [DataMember, StringLength(6)]
        public string StartTime { get; set; }

        [DataMember, StringLength(6)]
        public string EndTime { get; set; }

        [DataMember, StringLength(100)]
        public string PeriodOwnerText { get; set; }

        [DataMember, StringLength(1000)]
        public string PeriodOwnerFreeText { get; set; }

        [DataMember]
        public int? FkLastEvent { get; set; }

        /// <summary>
        /// The ForeignKey attribute binds this navigation to FkUser, so Entity Framework uses that
        /// column instead of adding a shadow key of its own.
        /// </summary>
        [ForeignKey("FkUser")]
        public User User { get; set; }

        [ForeignKey("FkLastEvent")]
        public Event LastEvent { get; set; }
    }

    [Table("DEBPriceLists")]
    public class DEBPriceList : DbBase
    {
        public DEBPriceList() : base(RaTable.DEBPriceLists)
        {
        }

        [Key]
	    [DataMember]
        [Column("PkPricelist")]
        public override int Id { get; set; }

	    [StringLength(30)]
        [DataMember]
        public string Name { get; set; }

	    /// <summary>
	    /// ntext is SQL Server's unbounded Unicode text type, so Options has no length limit,
	    /// unlike Name, which is capped at 30 characters.
	    /// </summary>
	    [Column(TypeName = "ntext")]
        [DataMember]
        public string Options { get; set; }

	    [DataMember]
        public int? Type { get; set; }

        [StringLength(100)]
        [DataMember]
        public string RaStamp { get; set; }

        [MaxLength(32)]
        [DataMember]
        public override byte[] RaSecurityGroups { get; set; }

        /// <summary>
        /// The constructor leaves both collections null. They are filled only when Entity Framework
        /// loads them or a caller assigns them, so callers must check for null before enumerating.
        /// </summary>
        [DataMember(IsRequired = false)]
        public ICollection<User> Users { get; set; }

        [DataMember(IsRequired = false)]
        public ICollection<Els.VElsUser> VElsUser { get; set; }
    }

    [Table("DEBTransactions")]
    public class DEBTransaction : DbBase
    {
        public DEBTransaction() : base(RaTable.DEBTransactions)
        {
        }

        [DataMember]
	    [Key, Column("PkDebTransaction")]
	    public override int Id { get; set; }

        [DataMember]
        public int? FkUser { get; set; }

        [DataMember]
        public int? FkPeriod { get; set; }

        [DataMember]
        public int? Type { get; set; }

        /// <summary>
        /// These are strings of up to 14 characters, as is TransactionTime below. The class does no
        /// conversion, so callers format and parse them.
        /// </summary>
        [DataMember, StringLength(14)]
        public string StartTime { get; set; }

        [DataMember, StringLength(14)]
        public string EndTime { get; set; }

        /// <summary>
        /// FkELSUnit has no navigation property in this class, and neither does FkBookObject.
        /// Related rows for either must be fetched separately by key.
        /// </summary>
        [DataMember]
        public int? FkELSUnit { get; set; }

        [DataMember]
        public int? Pass { get; set; }

        /// <summary>
        /// The money fields are nullable doubles, so a missing amount reads as null rather than 0,
        /// and sums can carry binary floating-point rounding.
        /// </summary>
        [DataMember]
        public double? APrice { get; set; }

        [DataMember]
        public double? Amount { get; set; }

        [DataMember]
        public double? Price { get; set; }

        [DataMember, StringLength(50)]
        public string Cost { get; set; }

        [DataMember]
        public int? TransactionState { get; set; }

        /// <summary>
        /// Events is unbounded ntext, while Cost and PriceCause are capped at 50 characters.
        /// </summary>
        [DataMember, Column(TypeName = "ntext")]
        public string Events { get; set; }

        [DataMember, StringLength(50)]
        public string PriceCause { get; set; }

        [DataMember]
        public int? ManuallyAltered { get; set; }

        [DataMember, StringLength(100)]
        public string RaStamp { get; set; }

        [DataMember, StringLength(100)]
        public string RaSecurityField { get; set; }

        [DataMember, MaxLength(32)]
        public override byte[] RaSecurityGroups { get; set; }

        [DataMember]
        public int? FkBookObject { get; set; }

        [DataMember, StringLength(9)]
        public string PassTime { get; set; }

        [DataMember]
        public int? Options { get; set; }

        [DataMember]
        public double? DebFree { get; set; }

        [DataMember, StringLength(50)]
        public string TypeText { get; set; }

        [DataMember]
        public int? RaSystem { get; set; }

        [DataMember, StringLength(14)]
        public string TransactionTime { get; set; }

        [DataMember]
        public double? UserBalance { get; set; }

        [DataMember]
        public double? UserBalance2 { get; set; }

        [DataMember]
        public int? Triangle { get; set; }

        [DataMember]
        public int? TriangleDiscount { get; set; }

        /// <summary>
        /// Unlike DEBPeriod's navigations, both of these carry DataMember.
        /// </summary>
        [ForeignKey("FkUser")]
        [DataMember]
        public User User { get; set; }

        [ForeignKey("FkPeriod")]
        [DataMember]
        public DEBPeriod DebPeriod { get; set; }
    }

    [Table("Departments")]
    public class Department : DbBase
    {
        public Department() : base(RaTable.Departments)
        {
        }

        [Key]
	    [DataMember]
        [Column("PkDepartmentNumber")]
        public override int Id { get; set; }

        [StringLength(100)]
        [DataMember]
        public string DepartmentName { get; set; }

        [StringLength(100)]
        [DataMember]
        public string RaStamp { get; set; }

        [StringLength(100)]
        [DataMember]
        public string RaSecurityField { get; set; }

        [MaxLength(32)]
        [DataMember]
        public override byte[] RaSecurityGroups { get; set; }

        /// <summary>
        /// DepartmentData is unbounded ntext, while DepartmentName is limited to 100 characters.
        /// </summary>
        [Column(TypeName = "ntext")]
        [DataMember]
        public string DepartmentData { get; set; }

        /// <summary>
        /// Departments form a tree through this self-reference. A top-level department has a null
        /// FkParentDepartment, and ParentDepartment then stays null.
        /// </summary>
        [DataMember]
        public int? FkParentDepartment { get; set; }

        /// <summary>
        /// Users is not initialised by the constructor, so it is null until loaded or assigned.
        /// </summary>
        [DataMember]
        public ICollection<User> Users { get; set; }

        /// <summary>
        /// ParentDepartment reaches only one level up; walking to the root means following it
        /// repeatedly.
        /// </summary>
        [ForeignKey("FkParentDepartment")]
        public Department ParentDepartment { get; set; }

        [DataMember(IsRequired = false)]
        public ICollection<Els.VElsUser> VElsUser { get; set; }
    }

    [Table("Documents")]
    public class Document : DbBase
    {
        public Document() : base(RaTable.Documents)
        {
        }

        [DataMember]
	    [Key, Column("PkDocument")]
	    public override int Id { get; set; }

        /// <summary>
        /// DocumentType and DocumentFormat are plain nullable ints with no enum or lookup attached
        /// in this class.
        /// </summary>
        [DataMember]
        public int? DocumentType { get; set; }

        /// <summary>
        /// The image column type holds binary data of any size, so neither DocumentImage nor
        /// DocumentData has a MaxLength limit.
        /// </summary>
        [DataMember, Column(TypeName = "image")]
        public byte[] DocumentImage { get; set; }

        [DataMember]
        public int? DocumentFormat { get; set; }

        /// <summary>
        /// DocumentText is unbounded ntext, so a document can carry text alongside its two binary
        /// fields.
        /// </summary>
        [DataMember, Column(TypeName = "ntext")]
        public string DocumentText { get; set; }

        [DataMember, Column(TypeName = "image")]
        public byte[] DocumentData { get; set; }

        [DataMember, StringLength(100)]
        public string RaStamp { get; set; }

        [DataMember, MaxLength(32)]
        public override byte[] RaSecurityGroups { get; set; }

        [DataMember, StringLength(100)]
        public string RaSecurityField { get; set; }
    }

    [Table("Drawings")]
    public class Drawing : DbBase
    {
        public Drawing() : base(RaTable.Drawings)
        {
        }

        [DataMember]
        [Key, Column("PkDrawing")]
        public override int Id { get; set; }

        /// <summary>
        /// FkParent is a non-nullable int with no navigation or ForeignKey attribute. Every row
        /// needs a value, and Entity Framework does not check that it names an existing row.
        /// </summary>
        [DataMember]
        public int FkParent { get; set; }

        [DataMember, StringLength(250)]
        public string Name { get; set; }

        [DataMember, StringLength(1000)]
        public string Description { get; set; }

        /// <summary>
        /// Options is unbounded ntext, while Name and Description are capped at 250 and 1000
        /// characters.
        /// </summary>
        [DataMember, Column(TypeName="ntext")]
        public string Options { get; set; }

        [DataMember, StringLength(100)]
        public string RaStamp { get; set; }

        [DataMember, MaxLength(32)]
        public override byte[] RaSecurityGroups { get; set; }

        [DataMember, StringLength(100)]
        public string RaSecurityField { get; set; }

        /// <summary>
        /// Being a non-nullable bool, ShowInRcontrol is false on a newly constructed drawing until
        /// it is set.
        /// </summary>
        [DataMember]
        public bool ShowInRcontrol { get; set; }

        /// <summary>
        /// The navigation collections are virtual, so Entity Framework can lazy-load them through
        /// proxies when the context enables that. Otherwise they stay null unless they are included
        /// in the query or assigned.
        /// </summary>
        [DataMember]
        public virtual ICollection<DrawingAttendanceArea> DrawingAttendanceAreas { get; set; }

        [DataMember]
        public virtual ICollection<DrawingCamera> DrawingCameras { get; set; }

        [DataMember]
        public virtual ICollection<DrawingDoor> DrawingDoors { get; set; }

        [DataMember]
        public virtual ICollection<DrawingLinkDrawing> DrawingLinkDrawings { get; set; }

        /// <summary>
        /// Two collections of the same type mean two separate relationships between Drawing and
        /// DrawingLinkDrawing. Which foreign key each one follows is decided where
        /// DrawingLinkDrawing is mapped.
        /// </summary>
        [DataMember]
        public virtual ICollection<DrawingLinkDrawing> DrawingLinkDrawings1 { get; set; }

        [DataMember]
        public virtual ICollection<DrawingSection> DrawingSections { get; set; }

        [DataMember]
        public virtual ICollection<DrawingZone> DrawingZones { get; set; }
    }
}
