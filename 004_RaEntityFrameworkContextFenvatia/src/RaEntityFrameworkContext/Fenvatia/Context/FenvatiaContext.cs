/*
 * Maps an existing SQL database onto an Entity Framework 6 code-first model. Each DbSet property
 * adds an entity type, and OnModelCreating adds the column facets, foreign keys, join tables and
 * delete rules that conventions would not produce on their own. The constructor turns off database
 * initialization, so the model must match the schema as it already stands. OnModelCreating runs
 * the base configuration, then UserMappingCreate, then the remaining entities, and last it
 * registers a store-function convention and the RaSecurityResult complex type. RaSecurity depends
 * on that last step: it composes a query against the RaSecurity store function, whose rows come
 * back as RaSecurityResult.
 */
using System;
using System.Linq;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using RaEntityFrameworkContext.Fenvatia.Models;
using RaEntityFrameworkContext.Fenvatia.Models.Welnevia;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.Core.Objects;
using RaEntityFrameworkContext.Fenvatia.Models.Els;

namespace RaEntityFrameworkContext.Fenvatia.Context
{
    /// <summary>
    /// Derives from AbstractRaContext, which receives the connection string. Everything shown in
    /// this class is model configuration plus one function wrapper, and none of it writes data by
    /// itself.
    /// </summary>
    public class FenvatiaContext : AbstractRaContext
    {
        public FenvatiaContext(string connString) : base(connString)
        {
            // Passing null as the initializer stops EF from creating, migrating or checking the
            // database for this context type. With no initializer, any mismatch between the
            // mappings below and the real tables shows up only as SQL errors at query or save
            // time. The setting is static per context type, so repeating it on every construction
            // changes nothing after the first call.
            Database.SetInitializer<FenvatiaContext>(null);
        }

        /// <summary>
        /// DbContext fills every public DbSet property that has a setter when an instance is
        /// created, and each one adds its entity type to the model. The properties are virtual, so
        /// a subclass or test double can replace them.
        /// </summary>
        public virtual DbSet<AccessGroup> AccessGroups { get; set; }
        public virtual DbSet<AccessZone> AccessZones { get; set; }
        public virtual DbSet<AdminBin> AdminBin { get; set; }
        public virtual DbSet<AlarmAction> AlarmActions { get; set; }
        public virtual DbSet<AlarmActionTextRef> AlarmActionTextRefs { get; set; }
        public virtual DbSet<AlarmActionText> AlarmActionTexts { get; set; }
        public virtual DbSet<AlarmFilter> AlarmFilter { get; set; }
        public virtual DbSet<AlarmReceiver> AlarmReceivers { get; set; }
        public virtual DbSet<AttendanceArea> AttendanceAreas { get; set; }
        public virtual DbSet<AttendanceAreaUnit> AttendanceAreaUnits { get; set; }
        public virtual DbSet<BookingCard> BookingCards { get; set; }
        public virtual DbSet<BookingMDB> BookingsMDB { get; set; }
        public virtual DbSet<BookingUser> BookingUsers { get; set; }
        public virtual DbSet<Camera> Cameras { get; set; }
        public virtual DbSet<Card> Cards { get; set; }
        public virtual DbSet<ColorTheme> ColorTheme { get; set; }
        public virtual DbSet<Company> Companies { get; set; }
        public virtual DbSet<Connection> Connections { get; set; }
        public virtual DbSet<Dates> Dates { get; set; }
        public virtual DbSet<DEBCost> DEBCost { get; set; }
        public virtual DbSet<DEBPeriod> DEBPeriods { get; set; }
        public virtual DbSet<DEBPriceList> DEBPriceLists { get; set; }
        public virtual DbSet<DEBTransaction> DEBTransactions { get; set; }
        public virtual DbSet<Department> Departments { get; set; }
        public virtual DbSet<Document> Documents { get; set; }
        public virtual DbSet<DrawingAttendanceArea> DrawingAttendanceAreas { get; set; }
        public virtual DbSet<DrawingCamera> DrawingCameras { get; set; }
        public virtual DbSet<DrawingConverted> DrawingConverted { get; set; }
        public virtual DbSet<DrawingConvertedGraphicRelation> DrawingConvertedGraphicRelations { get; set; }
        public virtual DbSet<DrawingConvertedGraphic> DrawingConvertedGraphics { get; set; }
        public virtual DbSet<DrawingConvertedUnitRelation> DrawingConvertedUnitRelations { get; set; }
        public virtual DbSet<DrawingDoor> DrawingDoors { get; set; }
        public virtual DbSet<DrawingItemIcon> DrawingItemIcons { get; set; }
        public virtual DbSet<DrawingLinkDrawing> DrawingLinkDrawings { get; set; }
        public virtual DbSet<Drawing> Drawings { get; set; }
        public virtual DbSet<DrawingSection> DrawingSections { get; set; }
        public virtual DbSet<DrawingUnitRelation> DrawingUnitRelations { get; set; }
        public virtual DbSet<DrawingZone> DrawingZones { get; set; }
        public virtual DbSet<ELSError> ELSErrors { get; set; }
        public virtual DbSet<ELSUnit> ELSUnits { get; set; }
        public virtual DbSet<Event> Events { get; set; }
        public virtual DbSet<EventWindowAdminRef> EventWindowAdminRef { get; set; }
        public virtual DbSet<EventWindowConnection> EventWindowConnections { get; set; }
        public virtual DbSet<EventWindow> EventWindows { get; set; }
        public virtual DbSet<EvTypeOption> EvTypeOptions { get; set; }
        public virtual DbSet<FieldConnection> FieldConnections { get; set; }
        public virtual DbSet<Floor> Floors { get; set; }
        public virtual DbSet<Folder> Folders { get; set; }
        public virtual DbSet<Function> Functions { get; set; }
        public virtual DbSet<IAlarmInputType> IAlarmInputTypes { get; set; }
        public virtual DbSet<IAlarmOutputType> IAlarmOutputTypes { get; set; }
        public virtual DbSet<IAlarmReceiver> IAlarmReceivers { get; set; }
        public virtual DbSet<IAlarmRef> IAlarmRefs { get; set; }
        public virtual DbSet<IAlarmSystem> IAlarmSystems { get; set; }
        public virtual DbSet<IAlarmType> IAlarmTypes { get; set; }
        public virtual DbSet<InfoMessage> InfoMessages { get; set; }
        public virtual DbSet<MessageGroup> MessageGroups { get; set; }
        public virtual DbSet<Language> Languages { get; set; }
        public virtual DbSet<MapGraph> MapGraph { get; set; }
        public virtual DbSet<MessageRelation> MessageRelations { get; set; }
        public virtual DbSet<Mifare> Mifare { get; set; }
        public virtual DbSet<Notify> NotifyLists { get; set; }
        public virtual DbSet<NotifyUnit> NotifyListUnits { get; set; }
        public virtual DbSet<OfflineCardBlacklist> OfflineCardsBlacklist { get; set; }
        public virtual DbSet<OfflineUnitGroup> OfflineUnitGroups { get; set; }
        public virtual DbSet<OfflineUnit> OfflineUnits { get; set; }
        public virtual DbSet<PinCode> PinCodes { get; set; }
        public virtual DbSet<RaAdministrator> RaAdministrators { get; set; }
        public virtual DbSet<RaEventSetting> RaEventSettings { get; set; }
        public virtual DbSet<RaEvHitAlarmFilter> RaEvHitAlarmFilter { get; set; }
        public virtual DbSet<RaRegisterOverflow> RaRegisterOverflow { get; set; }
        public virtual DbSet<RaSecurityGroup> RaSecurityGroups { get; set; }
        public virtual DbSet<RaSetting> RaSettings { get; set; }
        public virtual DbSet<RaSysAlloc> RaSysAlloc { get; set; }
        public virtual DbSet<RaSystem> RaSystems { get; set; }
        public virtual DbSet<RegisterAlloc> RegisterAlloc { get; set; }
        public virtual DbSet<Relation> Relations { get; set; }
        public virtual DbSet<Report> Report { get; set; }
        public virtual DbSet<ReportSelection> ReportSelections { get; set; }
        public virtual DbSet<ResistorLevel> ResistorLevels { get; set; }
        public virtual DbSet<Schedule> Schedules { get; set; }
        public virtual DbSet<Selection> Selections { get; set; }
        public virtual DbSet<StateWindow> StateWindows { get; set; }
        public virtual DbSet<Template> Templates { get; set; }
        public virtual DbSet<TermTransactionData> TermTransactionData { get; set; }
        /// <summary>
        /// The name is fully qualified because both `using System;` and the Models namespace bring
        /// a type named TimeZone into scope, so the bare name would be ambiguous.
        /// </summary>
        public virtual DbSet<RaEntityFrameworkContext.Fenvatia.Models.TimeZone> TimeZones { get; set; }
        public virtual DbSet<Unit> Units { get; set; }
        public virtual DbSet<UserGroup> UserGroups { get; set; }
        public virtual DbSet<User> Users { get; set; }
        public virtual DbSet<VisitorCategory> VisitorCategories { get; set; }
        public virtual DbSet<Visitor> Visitors { get; set; }
        public virtual DbSet<ZBookArea> ZBookArea { get; set; }
        public virtual DbSet<ZBookCardGroup> ZBookCardGroups { get; set; }
        public virtual DbSet<ZBookObject> ZBookObjects { get; set; }
        public virtual DbSet<ZBookObjectType> ZBookObjectTypes { get; set; }
        public virtual DbSet<Zone> Zones { get; set; }
        public virtual DbSet<LoadBalanceTransaction> LoadBalanceTransactions { get; set; }
        public virtual DbSet<OfflineData> OfflineData { get; set; }
        public virtual DbSet<OfflinedataProfileRelation> OfflinedataProfileRelation { get; set; }
        public virtual DbSet<OfflinedataUnitRelation> OfflinedataUnitRelation { get; set; }
        public virtual DbSet<OfflineDoorFunction> OfflineDoorFunctions { get; set; }
        /// <summary>
        /// The V-prefixed sets are configured below exactly like table entities. EF6 has no
        /// separate keyless query type, so each of these classes needs a key found by convention or
        /// attribute, or model validation throws when the model is first built.
        /// </summary>
        public virtual DbSet<VAdminUser> VAdminUser { get; set; }
        public virtual DbSet<VAdminCard> VAdminCard { get; set; }
        public virtual DbSet<VAdminDepartment> VAdminDepartment { get; set; }
        public virtual DbSet<VAdminUserGroup> VAdminUserGroup { get; set; }
        public virtual DbSet<VAdminFloor> VAdminFloor { get; set; }
        public virtual DbSet<VAdminDomain> VAdminDomain { get; set; }
        public virtual DbSet<VAdminAccessGroup> VAdminAccessGroup { get; set; }
        public virtual DbSet<VAdminUnit> VAdminUnit { get; set; }
        /// <summary>
        /// VElsUser's relationships are set up in UserMappingCreate. On the lookup side they use
        /// collections named VElsUser rather than Users, so they do not collide with the
        /// relationships configured for User.
        /// </summary>
        public virtual DbSet<VElsUser> VElsUser { get; set; }
        public virtual DbSet<VElsBookUser> VElsBookUser { get; set; }
        public virtual DbSet<VElsCard> VElsCard { get; set; }
        public virtual DbSet<VElsBooking> VElsBooking { get; set; }
        public virtual DbSet<VElsBookingRight> VElsBookingRight { get; set; }
        public virtual DbSet<VElsBookingSchedule> VElsBookingSchedule { get; set; }
        public virtual DbSet<VElsDebTransaction> VElsDebTransaction { get; set; }
        public virtual DbSet<VElsDate> VElsDate { get; set; }
        public virtual DbSet<VElsSelection> VElsSelection { get; set; }
        /// <summary>
        /// These message sets are tied to InfoMessage in the configuration methods. Users and units
        /// hang off it through an optional FkMessage, while VMessageInfo is a one-to-one dependent.
        /// </summary>
        public virtual DbSet<VMessageInfo> VMessageInfo { get; set; }
        public virtual DbSet<VMessageUser> VMessageUsers { get; set; }
        public virtual DbSet<VMessageUnit> VMessageUnits { get; set; }
        public virtual DbSet<VRaSetting> VRaSetting { get; set; }

        /// <summary>
        /// The Welnevia views come from the Models.Welnevia namespace and have no fluent
        /// configuration here, so they rely on conventions and attributes on their classes.
        /// </summary>
        public virtual DbSet<VWelneviaCardsAccessGroup> VWelneviaCardsAccessGroups { get; set; }
        public virtual DbSet<VWelneviaInformationBoardItem> VWelneviaInformationBoardItems { get; set; }
        public virtual DbSet<VWelneviaCard> VWelneviaCards { get; set; }
        public virtual DbSet<VWelneviaUser> VWelneviaUsers { get; set; }

        /// <summary>
        /// The VUser sets, TimeCode, WebPolicy and WebDevice get no fluent configuration in this
        /// class. Their keys, column names and relationships come only from conventions and
        /// attributes on their classes.
        /// </summary>
        public virtual DbSet<VUserDate> VUserDate { get; set; }

        public virtual DbSet<VUserDoorAccess> VUserDoorAccess { get; set; }
        public virtual DbSet<VUserDoorAccessGroup> VUserDoorAccessGroup { get; set; }
        public virtual DbSet<VUserAccessDoor> VUserAccessDoor { get; set; }
        public virtual DbSet<VUserTimeCodeAccess> VUserTimeCodeAccess { get; set; }
        public virtual DbSet<VUserTimeCode> VUserTimeCode { get; set; }
        public virtual DbSet<TimeCode> TimeCode { get; set; }

        public virtual DbSet<VUserCard> VUserCard { get; set; }

        public virtual DbSet<VUserWebUser> VUserWebUser { get; set; }

        public virtual DbSet<WebPolicy> WebPolicy { get; set; }

        public virtual DbSet<WebDevice> WebDevice { get; set; }
        public virtual DbSet<VUserWebDevice> VUserWebDevice { get; set; }
        
        /// <summary>
        /// EF6 calls this once per context type per application domain and caches the resulting
        /// model. Edits here take effect only in a new process, and the configuration cannot vary
        /// between instances. base.OnModelCreating runs first, so a later call here on the same
        /// property or relationship overrides what the base set up rather than the reverse.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            base.OnModelCreating(modelBuilder);

            // Runs the user, card and lookup mappings before the rest. Entities touched in both
            // blocks, such as InfoMessage, Card and Visitor, are configured on different
            // properties or relationships in each one, so swapping the two blocks would not change
            // the model as the code stands.
            UserMappingCreate(modelBuilder);

            //// InfoMessage

            modelBuilder.Entity<InfoMessage>().HasMany(m => m.VMessageUsers)
              .WithOptional(u => u.InfoMessage)
              .HasForeignKey(u => u.FkMessage);

            // Both message relations are optional and use a column named FkMessage on each
            // dependent. With WithOptional and no WillCascadeOnDelete, EF6's cascade convention
            // does not apply. When an InfoMessage is deleted, EF sets FkMessage to null on the
            // VMessageUsers or VMessageUnits rows it is tracking instead of deleting them.
            modelBuilder.Entity<InfoMessage>().HasMany(m => m.VMessageUnits)
              .WithOptional(u => u.InfoMessage)
              .HasForeignKey(u => u.FkMessage);

            //// RaSystem

            //One To Many
            modelBuilder.Entity<RaSystem>()
              .HasMany(sys => sys.Units)
              .WithOptional(unit => unit.System)
              .HasForeignKey(unit => unit.RaSystem);

            //// RaAdministrator

            //One To Many
            modelBuilder.Entity<RaAdministrator>()
            .HasMany(a => a.EventWindowAdminRefs)
            .WithRequired(r => r.RaAdministrator);

            //// AccessGroup

            modelBuilder.Entity<AccessGroup>().Property(e => e.RaSecurityGroups).IsFixedLength();

            //Many to Many 
            modelBuilder.Entity<AccessGroup>()
                  .HasMany(ag => ag.OfflineUnitGroups)
                  .WithMany(o => o.AccessGroups)
                  .Map(m =>
                  {
                      // MapLeftKey names the join column that points at the entity the chain
                      // started from (here AccessGroup), and MapRightKey names the column for the
                      // WithMany side. For example, a row with FkAccessGroup = 5 and
                      // FkOfflineUnitGroup = 2 links access group 5 to offline unit group 2. No
                      // class exists for the join table; EF inserts and deletes its rows when
                      // either collection changes and SaveChanges runs.
                      m.MapLeftKey("FkAccessGroup");
                      m.MapRightKey("FkOfflineUnitGroup");
                      // The table name has to match the existing table exactly, because no
                      // initializer creates or checks it. A wrong name surfaces as a database
                      // error the first time the collection is loaded or saved.
                      m.ToTable("AccessGroupOfflineUnitGroup");
                  });

            //Many to Many 
            modelBuilder.Entity<AccessGroup>()
                  .HasMany(ag => ag.Units)
                  .WithMany(unit => unit.AccessGroups)
                  .Map(m =>
                  {
                      // Same pattern for AccessGroup and Unit: the left column holds the access
                      // group key and the right column, FkUnitNumber, holds the unit key. Because
                      // one column name is given on each side, each entity's key must be a single
                      // column.
                      m.MapLeftKey("FkAccessGroup");
                      m.MapRightKey("FkUnitNumber");
                      m.ToTable("AccessGroups_Units");
                  });


            //// AccessZone

            modelBuilder.Entity<AccessZone>().Property(e => e.RaSecurityGroups).IsFixedLength();

            //Many to Many           
            modelBuilder.Entity<Unit>()
                  .HasMany(az => az.AccessZones)
                  .WithMany(d => d.Units)
                  .Map(m =>
                  {
                      // This chain starts from Unit, not AccessZone, so the sides flip: the left
                      // column FkUnitNumber holds the unit key and the right column FkAccessZone
                      // holds the zone key. Swapping the two strings would pair each key with the
                      // wrong column, and EF would join unit numbers against zone ids.
                      m.MapLeftKey("FkUnitNumber");
                      m.MapRightKey("FkAccessZone");
                      m.ToTable("AccessZones_Units");
                  });

            //// Unit

            // One To Many
            modelBuilder.Entity<Unit>().HasMany(u => u.AlarmRefs)
               .WithOptional(a => a.Unit)
               .HasForeignKey(f => f.FkUnit)
                .WillCascadeOnDelete(false);
            

            //// AdminBin

            modelBuilder.Entity<AdminBin>().Property(e => e.RaSecurityGroups).IsFixedLength();

            //// AlarmAction

            modelBuilder.Entity<AlarmAction>().Property(e => e.RaSecurityGroups).IsFixedLength();

            //// AlarmActionTextRef

            modelBuilder.Entity<AlarmActionTextRef>().Property(e => e.RaSecurityGroups).IsFixedLength();

            //// AlarmActionText

            modelBuilder.Entity<AlarmActionText>().Property(e => e.RaSecurityGroups).IsFixedLength();

            //// AlarmFilter

            modelBuilder.Entity<AlarmFilter>().Property(e => e.RaSecurityGroups).IsFixedLength();

            //// AlarmReceiver

            modelBuilder.Entity<AlarmReceiver>().Property(e => e.RaSecurityGroups).IsFixedLength();

            //// AttendanceArea

            modelBuilder.Entity<AttendanceArea>().Property(e => e.RaSecurityGroups).IsFixedLength();

            //// Camera

            modelBuilder.Entity<Camera>().Property(e => e.RaSecurityGroups).IsFixedLength();

            //// Card

            modelBuilder.Entity<Card>().Property(e => e.RaSecurityGroups).IsFixedLength();

            // IsFixedLength marks the column as fixed-size (binary(n), or char or nchar(n),
            // depending on the property type) rather than variable-size, which changes the
            // parameter types EF sends in its SQL. Most entities in this method get this facet on
            // RaSecurityGroups. CardIdentityRaw, on Card and OfflineCardBlacklist, is the only
            // other property that gets it without IsUnicode(false).
            modelBuilder.Entity<Card>().Property(e => e.CardIdentityRaw).IsFixedLength();

            //Many to Many 
            modelBuilder.Entity<Card>()
                .HasMany(c => c.AccessGroups)
                .WithMany(a => a.Cards)
                .Map(m =>
                {
                    // Card to AccessGroup through CardsAccess_Groups: FkCardCounter holds the card
                    // key and FkAccessGroup holds the access group key. AccessGroup.Cards is the
                    // inverse collection, so adding a card on either side produces the same join
                    // row.
                    m.MapLeftKey("FkCardCounter");
                    m.MapRightKey("FkAccessGroup");
                    m.ToTable("CardsAccess_Groups");
                });

            //// ColorTheme

            modelBuilder.Entity<ColorTheme>().Property(e => e.RaSecurityGroups).IsFixedLength();

            //// Company

            modelBuilder.Entity<Company>().Property(e => e.RaSecurityGroups).IsFixedLength();

            //// Connection

            modelBuilder.Entity<Connection>().Property(e => e.RaSecurityGroups).IsFixedLength();

            //One To Many 
            modelBuilder.Entity<Connection>()
                .HasMany(c => c.Units)
                .WithRequired(a => a.Connection)
                .HasForeignKey(a => a.ConNumber)
                .WillCascadeOnDelete(false);
            
            //// Date

            modelBuilder.Entity<Dates>().Property(e => e.RaSecurityGroups).IsFixedLength();

            //// DEBCost

            modelBuilder.Entity<DEBCost>().Property(e => e.RaSecurityGroups).IsFixedLength();

            //// DEBTransaction

            modelBuilder.Entity<DEBTransaction>().Property(e => e.RaSecurityGroups).IsFixedLength();

            //// Document

            modelBuilder.Entity<Document>().Property(e => e.RaSecurityGroups).IsFixedLength();

            //// DrawingAttendanceArea

            modelBuilder.Entity<DrawingAttendanceArea>().Property(e => e.RaSecurityGroups).IsFixedLength();

            //// DrawingCamera

            modelBuilder.Entity<DrawingCamera>().Property(e => e.RaSecurityGroups).IsFixedLength();

            //// DrawingConverted

            modelBuilder.Entity<DrawingConverted>().Property(e => e.RaSecurityGroups).IsFixedLength();

            // One To Many
            modelBuilder.Entity<DrawingConverted>()
                .HasMany(e => e.DrawingConvertedGraphicRelations)
                .WithOptional(e => e.DrawingConverted)
                .HasForeignKey(e => e.fkDrawingConverted);

            // One To Many
            modelBuilder.Entity<DrawingConverted>()
                .HasMany(e => e.DrawingConvertedUnitRelations)
                .WithOptional(e => e.DrawingConverted)
                .HasForeignKey(e => e.fkDrawingConverted);

            //// DrawingConvertedGraphicRelation

            modelBuilder.Entity<DrawingConvertedGraphicRelation>().Property(e => e.RaSecurityGroups).IsFixedLength();

            //// DrawingConvertedGraphic

            modelBuilder.Entity<DrawingConvertedGraphic>().Property(e => e.RaSecurityGroups).IsFixedLength();

            // One To Many 
            modelBuilder.Entity<DrawingConvertedGraphic>()
                   .HasMany(e => e.DrawingConvertedGraphicRelations)
                   .WithOptional(u => u.DrawingConvertedGraphics)
                   .HasForeignKey(e => e.fkDrawingConvertedGraphics);

            //// DrawingConvertedUnitRelation

            modelBuilder.Entity<DrawingConvertedUnitRelation>().Property(e => e.RaSecurityGroups).IsFixedLength();

            //// DrawingDoor

            modelBuilder.Entity<DrawingDoor>().Property(e => e.RaSecurityGroups).IsFixedLength();

            //// DrawingItemIcon

            modelBuilder.Entity<DrawingItemIcon>().Property(e => e.RaSecurityGroups).IsFixedLength();

            //One To Many
            modelBuilder.Entity<DrawingItemIcon>()
                .HasMany(di => di.DrawingCameras)
                .WithRequired(d => d.DrawingItemIcons)
                .HasForeignKey(d => d.FkDrawingItemIcon)
                .WillCascadeOnDelete(false);


            //One To Many
            modelBuilder.Entity<DrawingItemIcon>()
                .HasMany(di => di.DrawingDoors)
                .WithOptional(d => d.DrawingItemIcons)
                .HasForeignKey(d => d.FkClosedIcon);

            //One To Many
            modelBuilder.Entity<DrawingItemIcon>()
                .HasMany(di => di.DrawingDoors)
                .WithOptional(d => d.DrawingItemIcons)
                .HasForeignKey(d => d.FkOpenedIcon);

            //One To Many
            modelBuilder.Entity<DrawingItemIcon>()
                .HasMany(di => di.DrawingSections)
                .WithOptional(d => d.DrawingItemIcons)
                .HasForeignKey(d => d.FkDrawingItemIcon);



            //// DrawingLinkDrawing

            modelBuilder.Entity<DrawingLinkDrawing>().Property(e => e.RaSecurityGroups).IsFixedLength();

            //// Drawing

            modelBuilder.Entity<Drawing>().Property(e => e.RaSecurityGroups).IsFixedLength();

            //One To Many
            modelBuilder.Entity<Drawing>()
                 .HasMany(d => d.DrawingAttendanceAreas)
                 .WithRequired(t => t.Drawings)
                 .HasForeignKey(t => t.FkDrawing)
                .WillCascadeOnDelete(false);
               
            //One To Many
            modelBuilder.Entity<Drawing>()
                 .HasMany(d => d.DrawingCameras)
                 .WithRequired(t => t.Drawings)
                 .HasForeignKey(t => t.FkDrawing)
                .WillCascadeOnDelete(false);

            //One To Many
            modelBuilder.Entity<Drawing>()
                .HasMany(d => d.DrawingDoors)
                .WithRequired(t => t.Drawings)
                .HasForeignKey(t => t.FkDrawing)
                .WillCascadeOnDelete(false);

            //One To Many
            modelBuilder.Entity<Drawing>()
                .HasMany(d => d.DrawingLinkDrawings)
                .WithRequired(t => t.Drawings)
                .HasForeignKey(t => t.FkDrawing)
                .WillCascadeOnDelete(false);

            // DrawingLinkDrawing has two required foreign keys to Drawing. FkDrawing pairs with
            // Drawings and Drawing.DrawingLinkDrawings; FkDrawingLink pairs with Drawings1 and
            // DrawingLinkDrawings1. Without this explicit pairing, EF cannot tell which navigation
            // belongs to which key. As with the other Drawing relations here, cascade delete is
            // off, so EF does not remove link rows when a Drawing is deleted. They have to be
            // deleted first, or the database's own constraint decides what happens.
            modelBuilder.Entity<Drawing>()
                .HasMany(d => d.DrawingLinkDrawings1)
                .WithRequired(t => t.Drawings1)
                .HasForeignKey(d => d.FkDrawingLink)
                .WillCascadeOnDelete(false);

            //One To Many
            modelBuilder.Entity<Drawing>()
                .HasMany(d => d.DrawingSections)
                .WithRequired(t => t.Drawings)
                .HasForeignKey(t => t.FkDrawing)
                .WillCascadeOnDelete(false);

            //One To Many
            modelBuilder.Entity<Drawing>()
                .HasMany(d => d.DrawingZones)
                .WithRequired(t => t.Drawings)
                .HasForeignKey(t => t.FkDrawing)
                .WillCascadeOnDelete(false);

            //// DrawingSection

            modelBuilder.Entity<DrawingSection>().Property(e => e.RaSecurityGroups).IsFixedLength();

            //// DrawingUnitRelation

            modelBuilder.Entity<DrawingUnitRelation>().Property(e => e.RaSecurityGroups).IsFixedLength();

            //// DrawingZone

            modelBuilder.Entity<DrawingZone>().Property(e => e.RaSecurityGroups).IsFixedLength();

            //// ELSError

            modelBuilder.Entity<ELSError>().Property(e => e.RaSecurityGroups).IsFixedLength();

            //// ELSUnit

            modelBuilder.Entity<ELSUnit>().Property(e => e.RaSecurityGroups).IsFixedLength();

            //// Event

            modelBuilder.Entity<Event>().Property(e => e.EventTime).IsFixedLength().IsUnicode(false);

            //// EventWindowAdminRef

            modelBuilder.Entity<EventWindowAdminRef>().Property(e => e.RaSecurityGroups).IsFixedLength();

            //// EventWindowConnection

            modelBuilder.Entity<EventWindowConnection>().Property(e => e.RaSecurityGroups).IsFixedLength();

            //// EventWindow

            modelBuilder.Entity<EventWindow>().Property(e => e.RaSecurityGroups).IsFixedLength();

            //// FieldConnection

            modelBuilder.Entity<FieldConnection>().Property(e => e.RaSecurityGroups).IsFixedLength();

            //// Function

            modelBuilder.Entity<Function>().Property(e => e.RaSecurityGroups).IsFixedLength();

            //// IAlarmInputType

            modelBuilder.Entity<IAlarmInputType>().Property(e => e.RaSecurityGroups).IsFixedLength();

            //// IAlarmOutputType

            modelBuilder.Entity<IAlarmOutputType>().Property(e => e.RaSecurityGroups).IsFixedLength();

            //// IAlarmReceiver

            modelBuilder.Entity<IAlarmReceiver>().Property(e => e.RaSecurityGroups).IsFixedLength();

            //// IAlarmSystem

            modelBuilder.Entity<IAlarmSystem>().Property(e => e.RaSecurityGroups).IsFixedLength();

            //// IAlarmType

            modelBuilder.Entity<IAlarmType>().Property(e => e.RaSecurityGroups).IsFixedLength();

            //// InfoMessage

            modelBuilder.Entity<InfoMessage>().Property(e => e.RaSecurityGroups).IsFixedLength();

            //// MessageGroup

            modelBuilder.Entity<MessageGroup>().Property(e => e.RaSecurityGroups).IsFixedLength();

            //// Language

            modelBuilder.Entity<Language>().Property(e => e.RaSecurityGroups).IsFixedLength();

            //// MessageRelation

            modelBuilder.Entity<MessageRelation>().Property(e => e.RaSecurityGroups).IsFixedLength();

            //// Mifare

            modelBuilder.Entity<Mifare>().Property(e => e.RaSecurityGroups).IsFixedLength();

            //// Notify

            modelBuilder.Entity<Notify>().Property(e => e.RaSecurityGroups).IsFixedLength();

            //// NotifyUnit

            modelBuilder.Entity<NotifyUnit>().Property(e => e.RaSecurityGroups).IsFixedLength();

            //// OfflineCardBlacklist

            modelBuilder.Entity<OfflineCardBlacklist>().Property(e => e.CardIdentityRaw).IsFixedLength();

            // OfflineCardBlacklist gets the fixed-length RaSecurityGroups facet in addition to its
            // fixed-length CardIdentityRaw.
            modelBuilder.Entity<OfflineCardBlacklist>().Property(e => e.RaSecurityGroups).IsFixedLength();

            //// OfflineUnitGroup

            modelBuilder.Entity<OfflineUnitGroup>().Property(e => e.RaSecurityGroups).IsFixedLength();

            //// OfflineUnit

            modelBuilder.Entity<OfflineUnit>().Property(e => e.RaSecurityGroups).IsFixedLength();

            //// PinCode

            modelBuilder.Entity<PinCode>().Property(e => e.RaSecurityGroups).IsFixedLength();

            // PinCode to AccessGroup, configured from the PinCode side. FkPinCodeNumber is
            // therefore the left column holding the pin code key, and FkAccessGroup is the right
            // column. AccessGroup.PinCodes is the inverse collection.
            modelBuilder.Entity<PinCode>()
                 .HasMany(p => p.AccessGroups)
                 .WithMany(a => a.PinCodes)
                 .Map(m =>
                 {
                     m.MapLeftKey("FkPinCodeNumber");
                     m.MapRightKey("FkAccessGroup");
                     m.ToTable("PinCodes_AccessGroups");
                 });

            //// RaSystem

            modelBuilder.Entity<RaSystem>().Property(e => e.RaSecurityGroups).IsFixedLength();
            
            //// Report

            modelBuilder.Entity<Report>().Property(e => e.RaSecurityGroups).IsFixedLength();

            //// ReportSelection

            modelBuilder.Entity<ReportSelection>().Property(e => e.RaSecurityGroups).IsFixedLength();

            //// ResistorLevel

            modelBuilder.Entity<ResistorLevel>().Property(e => e.RaSecurityGroups).IsFixedLength();

            //// Schedule 

            modelBuilder.Entity<Schedule>().Property(e => e.RaSecurityGroups).IsFixedLength();

            //// Selection

            modelBuilder.Entity<Selection>().Property(e => e.RaSecurityGroups).IsFixedLength();
            // Selection to Unit through SelectionsUnits: FkSelection holds the selection key and
            // FkUnitNumber the unit key. Unit is the right side here, in AccessGroups_Units and in
            // ZonesUnits, and the left side in AccessZones_Units, each time under the column name
            // FkUnitNumber.
            modelBuilder.Entity<Selection>()
                .HasMany(s => s.Units)
                .WithMany(u => u.Selections)
                .Map(m =>
                {
                    m.MapLeftKey("FkSelection");
                    m.MapRightKey("FkUnitNumber");
                    m.ToTable("SelectionsUnits");
                });

            //// StateWindow

            modelBuilder.Entity<StateWindow>().Property(e => e.RaSecurityGroups).IsFixedLength();

            //// Template

            modelBuilder.Entity<Template>().Property(e => e.RaSecurityGroups).IsFixedLength();

            //TimeZone

            modelBuilder.Entity<RaEntityFrameworkContext.Fenvatia.Models.TimeZone>().Property(e => e.RaSecurityGroups).IsFixedLength();

            //// Unit

            modelBuilder.Entity<Unit>().Property(e => e.RaSecurityGroups).IsFixedLength();

            //// VisitorCategory

            modelBuilder.Entity<VisitorCategory>().Property(e => e.RaSecurityGroups).IsFixedLength();

            //// Visitor

            modelBuilder.Entity<Visitor>().Property(e => e.RaSecurityGroups).IsFixedLength();

            //// ZBookArea

            modelBuilder.Entity<ZBookArea>().Property(e => e.RaSecurityGroups).IsFixedLength();

            //// ZBookCardGroup

            modelBuilder.Entity<ZBookCardGroup>().Property(e => e.AccessMonthSum).IsFixedLength().IsUnicode(false);

            // AccessMonthSum, AccessMax and AccessCount, like Event.EventTime, are string
            // properties mapped to char(n) columns: IsUnicode(false) chooses char over nchar, and
            // IsFixedLength chooses char over varchar. Fixed-length character columns pad with
            // trailing spaces. A value written as "12" into a char(5) column reads back as "12
            // ", so trim it before comparing or parsing.
            modelBuilder.Entity<ZBookCardGroup>().Property(e => e.AccessMax).IsFixedLength().IsUnicode(false);

            modelBuilder.Entity<ZBookCardGroup>().Property(e => e.AccessCount).IsFixedLength().IsUnicode(false);

            modelBuilder.Entity<ZBookCardGroup>().Property(e => e.RaSecurityGroups).IsFixedLength();

            //Many to Many 
            modelBuilder.Entity<ZBookCardGroup>()
                  .HasMany(z => z.AccessGroups)
                  .WithMany(a => a.ZBookCardGroups)
                  .Map(m =>
                  {
                      // ZBookCardGroup to AccessGroup: FkCardGroup holds the card group key and
                      // FkAccessGroup the access group key. AccessGroup takes part in five join
                      // tables in this method (offline unit groups, units, cards, pin codes and
                      // card groups), each time under the column name FkAccessGroup.
                      m.MapLeftKey("FkCardGroup");
                      m.MapRightKey("FkAccessGroup");
                      m.ToTable("ZBookCardGroups_AccessGroups");
                  });

            //// ZBookObject

            modelBuilder.Entity<ZBookObject>().Property(e => e.RaSecurityGroups).IsFixedLength();

            //// ZBookObjectType

            modelBuilder.Entity<ZBookObjectType>().Property(e => e.RaSecurityGroups).IsFixedLength();

            //// Zone

            modelBuilder.Entity<Zone>().Property(e => e.RaSecurityGroups).IsFixedLength();

            //Many to Many 
            modelBuilder.Entity<Zone>()
                  .HasMany(z => z.Units)
                  .WithMany(u => u.Zones)
                  .Map(m =>
                  {
                      // Zone to Unit through ZonesUnits, with FkZone on the left and FkUnitNumber
                      // on the right. The statement after this block configures Zone's required
                      // Connection from the dependent side with HasRequired and WithMany. That
                      // gives the same relationship as Connection.HasMany(Zones).WithRequired.
                      // FkConNr cannot be null, and with cascade off, deleting a Connection that
                      // still has zones is left to the database.
                      m.MapLeftKey("FkZone");
                      m.MapRightKey("FkUnitNumber");
                      m.ToTable("ZonesUnits");
                  });

            //One To Many
            modelBuilder.Entity<Zone>()
                .HasRequired(z => z.Connection)
                .WithMany(c => c.Zones)
                .HasForeignKey(f => f.FkConNr)
                .WillCascadeOnDelete(false);

            //// LoadBalanceTransaction
            modelBuilder.Entity<LoadBalanceTransaction>().Property(e => e.RaSecurityGroups).IsFixedLength();

            //// OfflineData
            modelBuilder.Entity<OfflineData>().Property(e => e.RaSecurityGroups).IsFixedLength();

            //// OfflinedataProfileRelation
            modelBuilder.Entity<OfflinedataProfileRelation>().Property(e => e.RaSecurityGroups).IsFixedLength();

            //// OfflinedataUnitRelation
            modelBuilder.Entity<OfflinedataUnitRelation>().Property(e => e.RaSecurityGroups).IsFixedLength();

            //// OfflineDoorFunction
            modelBuilder.Entity<OfflineDoorFunction>().Property(e => e.RaSecurityGroups).IsFixedLength();

            // create function in ra database
            modelBuilder.Conventions.Add(new CodeFirstStoreFunctions.FunctionsConvention<FenvatiaContext>("dbo"));

            // Registers RaSecurityResult as a complex type, which has no key and serves here only
            // as the row shape of the function result. The FunctionsConvention added just before
            // scans this context for DbFunction methods such as RaSecurity and adds them to the
            // model as store functions in schema dbo. The function's result type has to be part of
            // the model, which is why it is registered in this same method.
            modelBuilder.ComplexType<RaSecurityResult>();
        }

        #region Database Functions
        /// <summary>
        /// DbFunction binds this method to the function named RaSecurity in the model namespace
        /// FenvatiaContext. The body returns an IQueryable built with ObjectContext.CreateQuery, so
        /// a call returns a composable query. Nothing runs until it is enumerated, and further
        /// Where or Join calls become part of the same SQL.
        /// </summary>
        [DbFunction("FenvatiaContext", "RaSecurity")]
        public virtual IQueryable<RaSecurityResult> RaSecurity(byte[] secGroup, byte[] raSecurityGroups)
        {
            // A null array still needs a typed parameter. The (name, Type) constructor creates a
            // byte[] parameter with no value, so the function receives NULL; a null value alone
            // cannot tell ObjectParameter its type. The name must match the @SecGroup placeholder
            // in the query text below.
            var secGroupParameter = secGroup != null ?
                new ObjectParameter("SecGroup", secGroup) :
                new ObjectParameter("SecGroup", typeof(byte[]));

            // Same null handling for the second argument, bound to @RaSecurityGroups. Entity SQL
            // binds parameters by name, so the order they are passed to CreateQuery does not
            // matter.
            var raSecurityGroupsParameter = raSecurityGroups != null ?
                new ObjectParameter("RaSecurityGroups", raSecurityGroups) :
                new ObjectParameter("RaSecurityGroups", typeof(byte[]));

            // The store function name is built from the runtime type name, while the DbFunction
            // attribute names "FenvatiaContext". The two agree only when the instance is exactly
            // FenvatiaContext, not a subclass.
            return ((IObjectContextAdapter)this).ObjectContext.
                CreateQuery<RaSecurityResult>("[" + this.GetType().Name + "].[RaSecurity](@SecGroup, @RaSecurityGroups)", secGroupParameter, raSecurityGroupsParameter);
        }
        #endregion

        #region USER SPECIFIC MAPPINGS
        /// <summary>
        /// Configures the user and card entity families and the lookups around them: the VAdmin
        /// types, the VEls types, VMessageInfo, and User with Department, UserGroup, Floor, Folder
        /// and DEBPriceList. Every relationship configured for User here is optional with cascade
        /// delete off. When a department is deleted, EF does not delete its users; it nulls the
        /// foreign key only on users it is tracking. The VElsUser relationships omit
        /// WillCascadeOnDelete, which changes nothing for optional ones, because EF6's cascade
        /// convention covers required relationships only.
        /// </summary>
        private void UserMappingCreate(DbModelBuilder modelBuilder)
        {
            //// VAdminUser

            modelBuilder.Entity<VAdminUser>().Property(e => e.RaSecurityGroups).IsFixedLength();

            // One To Many
            modelBuilder.Entity<VAdminUser>().HasMany(vusers => vusers.Cards).
                WithOptional(vcards => vcards.User).
                HasForeignKey(vcards => vcards.FkUserNumber);

            //// VAdminDepartment
            modelBuilder.Entity<VAdminDepartment>().Property(e => e.RaSecurityGroups).IsFixedLength();

            // One To Many
            modelBuilder.Entity<VAdminUser>().HasOptional(u => u.Department)
              .WithMany(department => department.Users)
              .HasForeignKey(user => user.FkDepartment)
                .WillCascadeOnDelete(false);

            //// VAdminUserGroup
            modelBuilder.Entity<VAdminUserGroup>().Property(e => e.RaSecurityGroups).IsFixedLength();

            // One To Many
            modelBuilder.Entity<VAdminUser>().HasOptional(u => u.UserGroup)
              .WithMany(g => g.Users)
              .HasForeignKey(user => user.FkUserGroup)
                .WillCascadeOnDelete(false);

            //// VAdminFloor
            modelBuilder.Entity<VAdminFloor>().Property(e => e.RaSecurityGroups).IsFixedLength();

            //// VAdminDomain
            modelBuilder.Entity<VAdminDomain>().Property(e => e.RaSecurityGroups).IsFixedLength();

            // One To Many
            modelBuilder.Entity<VAdminUser>().HasOptional(u => u.Floor)
              .WithMany(f => f.Users)
              .HasForeignKey(user => user.FkFloor)
                .WillCascadeOnDelete(false);


            // VAdminAccessGroup
            modelBuilder.Entity<VAdminAccessGroup>().Property(e => e.RaSecurityGroups).IsFixedLength();

            //VAdminUnit
            modelBuilder.Entity<VAdminUnit>().Property(e => e.RaSecurityGroups).IsFixedLength();

            //Many to Many
            modelBuilder.Entity<VAdminUser>()
               .HasMany(c => c.AccessGroups)
               .WithMany(a => a.Users)
               .Map(m =>
               {
                   // VAdminUser to its access groups through VAdminUsersAccessGroups: FkUserNumber
                   // carries the user key and FkAccessGroup the access group key. The column names
                   // repeat those of the main join tables, but the table name differs, so EF
                   // treats these as separate links.
                   m.MapLeftKey("FkUserNumber");
                   m.MapRightKey("FkAccessGroup");
                   m.ToTable("VAdminUsersAccessGroups");
               });

            //Many to Many
            modelBuilder.Entity<VAdminCard>()
                .HasMany(c => c.AccessGroups)
                .WithMany(a => a.Cards)
                .Map(m =>
                {
                    // VAdminCard to access groups through VAdminCardsAccessGroups. FkCardCounter
                    // is on the left for the card key, the same column names that
                    // CardsAccess_Groups uses for Card.
                    m.MapLeftKey("FkCardCounter");
                    m.MapRightKey("FkAccessGroup");
                    m.ToTable("VAdminCardsAccessGroups");
                });
            //Many to Many
            modelBuilder.Entity<VAdminAccessGroup>()
                  .HasMany(c => c.Units)
                  .WithMany(a => a.AccessGroups)
                  .Map(m =>
                  {
                      // Here the access group is the starting side, so FkAccessGroup is the left
                      // column and FkUnitNumber the right, the same arrangement as
                      // AccessGroups_Units.
                      m.MapLeftKey("FkAccessGroup");
                      m.MapRightKey("FkUnitNumber");
                      // After this join table the method turns to VElsUser and VMessageInfo.
                      // VElsUser's Child link goes through FkChild, which must be nullable because
                      // the link is optional, and uses WithMany() with no inverse collection, so
                      // the target has no navigation back. VMessageInfo is the required one-to-one
                      // dependent of InfoMessage; in EF6 this means VMessageInfo's primary key
                      // doubles as its foreign key to InfoMessage.
                      m.ToTable("VAdminAccessGroupUnits");
                  });

            //// Els
            modelBuilder.Entity<VElsUser>().Property(e => e.RaSecurityGroups).IsFixedLength();

            // One To couple
            modelBuilder.Entity<VElsUser>().HasOptional(c => c.Child).WithMany()
                  .HasForeignKey(v => v.FkChild);

            // One To Many
            modelBuilder.Entity<VElsUser>().HasMany(vusers => vusers.Cards).
                WithOptional(vcards => vcards.User).
                HasForeignKey(vcards => vcards.FkUserNumber);

            // One To Many
            modelBuilder.Entity<VElsUser>().HasOptional(u => u.Department)
              .WithMany(department => department.VElsUser)
              .HasForeignKey(user => user.FkDepartment);

            // One To Many
            modelBuilder.Entity<VElsUser>().HasOptional(u => u.UserGroup)
              .WithMany(g => g.VElsUser)
              .HasForeignKey(user => user.FkUserGroup);

            // One To Many
            modelBuilder.Entity<VElsUser>().HasOptional(u => u.Floor)
              .WithMany(f => f.VElsUser)
              .HasForeignKey(user => user.FkFloor);

            // One To Many
            modelBuilder.Entity<VElsUser>().HasOptional(u => u.Folder)
              .WithMany(f => f.VElsUser)
              .HasForeignKey(user => user.FkFolder);

            // One To Many
            modelBuilder.Entity<VElsUser>().HasOptional(u => u.DEBPriceList)
              .WithMany(f => f.VElsUser)
              .HasForeignKey(user => user.FkDEBPriceList);


            // VMessageInfo

            modelBuilder.Entity<VMessageInfo>().HasRequired(a => a.InfoMessage)
              .WithOptional(b => b.VMessageInfo);


            //// User

            modelBuilder.Entity<User>().Property(e => e.RaSecurityGroups).IsFixedLength();

            // One To Many
            modelBuilder.Entity<User>().
                HasMany(users => users.Cards).
                WithOptional(cards => cards.User).
                HasForeignKey(cards => cards.FkUserNumber).
                WillCascadeOnDelete(false);

            // One To Many
            modelBuilder.Entity<User>().
                HasMany(users => users.Visitors).
                WithOptional(v => v.Visiting).
                HasForeignKey(v => v.FkUser).
                WillCascadeOnDelete(false);

            //// Department

            modelBuilder.Entity<Department>().Property(e => e.RaSecurityGroups).IsFixedLength();


            // One To Many
            modelBuilder.Entity<User>().HasOptional(u => u.Department)
              .WithMany(department => department.Users)
              .HasForeignKey(user => user.FkDepartment)
                .WillCascadeOnDelete(false);


            //// UserGroup

            modelBuilder.Entity<UserGroup>().Property(e => e.RaSecurityGroups).IsFixedLength();

            // One To Many
            modelBuilder.Entity<User>().HasOptional(u => u.UserGroup)
              .WithMany(g => g.Users)
              .HasForeignKey(user => user.FkUserGroup)
                .WillCascadeOnDelete(false);


            //// Floor

            modelBuilder.Entity<Floor>().Property(e => e.RaSecurityGroups).IsFixedLength();

            // One To Many
            modelBuilder.Entity<User>().HasOptional(u => u.Floor)
              .WithMany(f => f.Users)
              .HasForeignKey(user => user.FkFloor)
                .WillCascadeOnDelete(false);

            //// Folder

            modelBuilder.Entity<Folder>().Property(e => e.RaSecurityGroups).IsFixedLength();


            // One To Many
            modelBuilder.Entity<User>().HasOptional(u => u.Folder)
              .WithMany(f => f.Users)
              .HasForeignKey(user => user.FkFolder)
                .WillCascadeOnDelete(false);

            //// DEBPriceList

            modelBuilder.Entity<DEBPriceList>().Property(e => e.RaSecurityGroups).IsFixedLength();

            // One To Many
            modelBuilder.Entity<User>().HasOptional(u => u.DEBPriceList)
              .WithMany(p => p.Users)
              .HasForeignKey(user => user.FkDEBPriceList)
                .WillCascadeOnDelete(false);

        }
        #endregion
    }
}
