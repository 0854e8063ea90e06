// Library jobs of 006 not reached from 008: the DrawingProvider and the remaining WebProvider calls, each
// through 006's own Provider classes over WCF to the stand-in (HostFixture).
using System;
using System.Drawing;
using System.Linq;
using System.Threading;
using DaldaLia.M5.ImageToolkit;
using DaldaLia.M5.RcardModel;
using DaldaLia.M5.RcardService.Proxy;
using RaEntityFrameworkContext.Fenvatia.Models;
using SystemResources;
using Xunit;

namespace RcardServer.Tests
{
    /// <summary>
    /// The class fixture shares one host across every test here, so data created by one test stays
    /// visible to the others. Tests therefore find their own records by id or name, except that the
    /// state window list is expected to hold exactly one window.
    /// </summary>
    public class DrawingAndWebCallsTests : IClassFixture<HostFixture>
    {
        private readonly RcardHost _host;

        public DrawingAndWebCallsTests(HostFixture fixture)
        {
            _host = fixture.Host;
        }

        /// <summary>
        /// Each call opens a new connection and logon on the shared host, and the providers in each
        /// test wrap the resulting Proxy.
        /// </summary>
        private Provider LoggedOn()
        {
            var p = HostFixture.NewProvider();
            p.Connect(_host.Address, null);
            p.Logon(new RcardSystemModel { SystemName = "Demo" }, 1, "admin", "admin");
            return p;
        }

        /// <summary>
        /// Encodes a blank bitmap that is width pixels wide and two pixels high. Tests read the
        /// width back to show that the same image survived the server; for example, Png(7) must
        /// decode to width 7.
        /// </summary>
        private static byte[] Png(int width)
        {
            using (var image = new Bitmap(width, 2))
            {
                return ImageSerializer.ToByteArray(image);
            }
        }

        [Fact]
        public void DrawingCreateGetCopyUpdateDelete()
        {
            var p = LoggedOn();
            var drawings = new DrawingProvider(p.Proxy, new NullLogger());
            var drawing = new DrawingModel { Name = "Plan 1", BackgroundImageBytes = Png(7) };
            // The item type is chosen from the unit, here a door for the unit named "Entre". The
            // item is added before Create so that it is saved with the drawing.
            var door = drawings.CreateDrawingItem(drawing, p.GetUnitsThatSupportDrawings().Single(u => u.Name == "Entre"));
            Assert.IsType<DrawingDoorModel>(door);
            drawing.Items.Add(door);

            // Create returns 1 and writes the new Id and ChangedTimeStamp back into the model
            // passed in.
            Assert.Equal(1, drawings.Create(drawing));
            Assert.True(drawing.Id > 0);
            Assert.NotNull(drawing.ChangedTimeStamp);
            var listed = drawings.GetDrawings().Single(d => d.Id == drawing.Id);
            // The list omits background images; the image comes from a separate call made with the
            // drawing id.
            Assert.Null(listed.BackgroundImage);
            Assert.Equal(7, ImageSerializer.FromByteArray(drawings.GetDrawingBackground(drawing.Id)).Width);

            drawing.Name = "Plan 1b";
            // Update reuses the model whose Id and timestamp Create filled in.
            Assert.Equal(1, drawings.Update(drawing));
            var read = drawings.GetDrawing(drawing.Id);
            Assert.Equal("Plan 1b", read.Name);
            Assert.Equal(7, read.BackgroundImage.Width);
            Assert.Equal("Entre", Assert.IsType<DrawingDoorModel>(read.Items.Single()).Name);

            // The copy keeps the name and items but has Id 0, so it is not yet stored.
            var copy = drawings.NewDrawingByCopyingDrawing(read);
            Assert.Equal(0, copy.Id);
            Assert.Equal("Plan 1b", copy.Name);
            Assert.Single(copy.Items);

            drawings.Delete(drawing);
            // After Delete, reading by id fails with an ApplicationException instead of returning
            // null.
            Assert.Contains("No such drawing", Assert.Throws<ApplicationException>(() => drawings.GetDrawing(drawing.Id)).Message);
        }

        [Fact]
        public void DrawingItemIconsCreateUpdateListDelete()
        {
            var drawings = new DrawingProvider(LoggedOn().Proxy, new NullLogger());
            // Unlike the drawing Create, the icon Create returns the stored icon carrying its new
            // Id.
            var icon = drawings.Create(new DrawingItemIconModel { Name = "Dorr", ItemIconByte = Png(3) });
            Assert.True(icon.Id > 0);
            icon.Name = "Dorr 2";
            drawings.Update(icon);
            Assert.Equal("Dorr 2", drawings.GetAllDrawingItemIcons().Single(i => i.Id == icon.Id).Name);
            Assert.Equal(3, ImageSerializer.FromByteArray(drawings.GetDrawingItemBackground(icon.Id)).Width);

            drawings.Delete(icon);
            Assert.DoesNotContain(drawings.GetAllDrawingItemIcons(), i => i.Id == icon.Id);
            // Asking for the image of a deleted icon is an error, while the icon list simply no
            // longer contains it.
            Assert.Throws<ApplicationException>(() => drawings.GetDrawingItemBackground(icon.Id));
        }

        [Fact]
        public void UnitRelationSetGetStatusDelete()
        {
            var drawings = new DrawingProvider(LoggedOn().Proxy, new NullLogger());
            var d = new DrawingModel { Name = "Rel" };
            drawings.Create(d);

            // Unit 2 is the unit that UnitStatesAndLicensedUnits reads as "Entre".
            var rel = drawings.SetDrawingToUnitRelation(new DrawingUnitRelationModel { DrawingId = d.Id, UnitId = 2, IsDefaultDrawing = true });
            Assert.True(rel.Id > 0);
            Assert.True(drawings.GetDrawingUnitRelation(d.Id, 2).IsDefaultDrawing);
            Assert.Contains(drawings.GetAllDrawingUnitRelations(), r => r.Id == rel.Id);
            Assert.Equal(RelationStatus.Ok, drawings.GetRelationStatus(rel));

            drawings.DeleteDrawingToUnitMap(rel);
            // A deleted relation reads back as null, not as an error.
            Assert.Null(drawings.GetDrawingUnitRelation(d.Id, 2));
        }

        [Fact]
        public void StateWindowUpgradesToDrawing()
        {
            var drawings = new DrawingProvider(LoggedOn().Proxy, new NullLogger());
            // Single requires the host to offer exactly one state window.
            var window = drawings.GetAllStateWindows().Single();
            var drawing = drawings.UpgradeIngrafDrawing(window.Id);
            Assert.Equal(window.Name, drawing.Name);
            Assert.NotNull(drawing.BackgroundImage);
            Assert.Equal(drawing.Name, drawings.GetDrawing(drawing.Id).Name);
            // An unknown window id, here -1, is rejected with a message about the missing window.
            Assert.Contains("No such state window", Assert.Throws<ApplicationException>(() => drawings.UpgradeIngrafDrawing(-1)).Message);
        }

        [Fact]
        public void PublishReportsProgressThroughWorkInfo()
        {
            var p = LoggedOn();
            var drawings = new DrawingProvider(p.Proxy, new NullLogger());
            var done = new ManualResetEventSlim();
            double progress = -1;
            // The handler stores the value before setting the event, so progress is in place once
            // Wait returns.
            drawings.ProgressChangeEvent += (s, e) => { progress = e.ProgressBarValue; done.Set(); };
            // Bridges server work info into the drawing provider's progress event. Only events
            // with Id 77, the id passed to PublishDrawings below, are forwarded, and the first
            // argument is true while Param1 is under 100.
            p.ServerWorkInfoEvents += (s, e) => { if (e.Id == 77) drawings.OnProgressChangeEvent(e.Param1 < 100, e.Param1); };
            // Subscribing before PublishDrawings keeps early work events from being missed.
            p.SubscribeToAsynWorkEvents();

            drawings.PublishDrawings(77);
            // Waits up to ten seconds for a progress event, and the next assertion expects the
            // reported value to be 100.
            Assert.True(done.Wait(TimeSpan.FromSeconds(10)));
            Assert.Equal(100, progress);
        }

        [Fact]
        public void CacheAccessLevelsAndRControlLicenceRefusal()
        {
            var drawings = new DrawingProvider(LoggedOn().Proxy, new NullLogger());
            // Clears the server's drawing cache before the access level names for alarm system 1
            // are read.
            drawings.ClearServerDrawingCache();
            Assert.Equal("Larmsystem Hus A", drawings.GetAlarmSystemAccessLevelNames(1));

            var d = new DrawingModel { Name = "RC" };
            drawings.Create(d);
            // Both RControl calls are refused with a "not licensed" message: one for the drawing
            // just created and one for a listing page.
            Assert.Contains("not licensed", Assert.Throws<ApplicationException>(() => drawings.UpdateShowInRControl(d)).Message);
            Assert.Contains("not licensed", Assert.Throws<ApplicationException>(() => drawings.GetAllRControlDrawings(0, 10)).Message);
        }

        [Fact]
        public void Id06CallsRefusedWithoutLicenceAndAttendanceRevision()
        {
            var web = new WebProvider(LoggedOn().Proxy);
            // Five calls must each fail with the same licence message. The two subscription calls
            // take no arguments and appear as method groups.
            Action[] calls =
            {
                () => web.Web_Id06_TimeSum(1, new DateTime(2024, 1, 1), new DateTime(2024, 1, 31)),
                () => web.Web_Id06_AttendanceList(1),
                () => web.Web_Id06_CompanyList(1, 1),
                web.Web_Id06_SubscribeToAttendanceEvents,
                web.Web_Id06_UnSubscribeToAttendanceEvents
            };
            foreach (var call in calls)
            {
                Assert.Contains("ID06 is not licensed", Assert.Throws<ApplicationException>(call).Message);
            }

            // The attendance revision can still be read without the licence, and it is zero.
            Assert.Equal(0UL, web.GetAttendanceRevision());
        }

        [Fact]
        public void CampingCalculateThenClear()
        {
            var p = LoggedOn();
            var web = new WebProvider(p.Proxy);
            var db = new DatabaseProvider(p.Proxy);
            // Check-in returns the new period id, which the database queries below use as a
            // filter. Times are passed as fourteen-digit timestamp strings.
            var period = web.CampingCheckIn(1, "20240301100000");
            Assert.Equal(0, web.CampingCreateTransaction(1, "20240301110000", "El", 25));
            // DatabaseProvider reads the stored rows directly, so the test checks stored state and
            // not only return codes.
            Assert.Single(db.Select<DEBTransaction>("FkPeriod == " + period));

            Assert.Equal(0, web.CampingCalculate(period, "20240305093000"));
            var row = db.SelectOne<DEBPeriod>("Id == " + period);
            // Calculate stores the first eight characters of the end timestamp as EndDate and sets
            // State to 1.
            Assert.Equal("20240305", row.EndDate);
            Assert.Equal(1, row.State);
            // Calculate returns 0 on success and -1 for an unknown period.
            Assert.Equal(-1, web.CampingCalculate(-5, "20240305093000"));

            // Clearing removes the period's transactions, as the next line checks.
            Assert.Equal(0, web.CampingClear(period));
            Assert.Empty(db.Select<DEBTransaction>("FkPeriod == " + period));
        }

        [Fact]
        public void UnitStatesAndLicensedUnits()
        {
            var web = new WebProvider(LoggedOn().Proxy);
            // Unit states come back as key=value pairs joined by '¤', while an unknown unit id
            // throws instead of returning an empty string.
            Assert.Equal("Id=2¤Name=Entre¤Type=1¤State=1", web.GetUnitStatesToString(2));
            Assert.Throws<ApplicationException>(() => web.GetUnitStatesToString(99));
            // With no licensed units the result is an empty string, not null.
            Assert.Equal("", web.GetFENVATIAAccessLicUnits());
        }

        [Fact]
        public void WebUserPasswordPinTokenAndApiSecret()
        {
            var web = new WebProvider(LoggedOn().Proxy);
            // Returns 0 for a known web user and -1 for an unknown one.
            Assert.Equal(0, web.ChangeWebUserPassword("anna", "0", "nytt"));
            Assert.Equal(-1, web.ChangeWebUserPassword("ingen", "0", "x"));

            Assert.Equal(0, web.CheckPinPolicy("1234"));
            // A PIN containing a letter breaks the policy and returns 1.
            Assert.Equal(1, web.CheckPinPolicy("12a"));
            // An empty old PIN sets 4321 and returns 0. The next call gives "0000" as the old PIN,
            // which is not the PIN just set, and gets -2.
            Assert.Equal(0, web.ChangeCardPin(1, "", "4321"));
            Assert.Equal(-2, web.ChangeCardPin(1, "0000", "5555"));

            // The token length equals the requested count.
            Assert.Equal(24, web.GenerateRandomToken(24).Length);
            // The configured API secret validates to 0, and a wrong string gives -1.
            Assert.Equal(0, web.ValidateApiSecret("demo-api-secret"));
            Assert.Equal(-1, web.ValidateApiSecret("wrong"));
        }
    }
}
