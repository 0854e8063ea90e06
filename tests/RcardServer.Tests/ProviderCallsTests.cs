// Provider's system, unit, alarm, camera and command calls through 006's own Provider against the stand-in.
using System;
using System.Linq;
using System.ServiceModel;
using DaldaLia.M5.DataAccessContract.RaCliCommand;
using DaldaLia.M5.LoggingContract;
using DaldaLia.M5.RcardModel;
using DaldaLia.M5.RcardService.Proxy;
using M5ServerTypes.Types;
using SystemResources;
using Xunit;

namespace RcardServer.Tests
{
    /// <summary>
    /// Each test opens its own Provider against the one RcardHost that xUnit shares across this
    /// class through HostFixture. It ends that connection itself before returning, so sessions do
    /// not pile up on the host between tests.
    /// </summary>
    public class ProviderCallsTests : IClassFixture<HostFixture>
    {
        /// <summary>
        /// Only SystemName is set, and every logon here names the seeded system "Demo" through it.
        /// </summary>
        private static readonly RcardSystemModel Demo = new RcardSystemModel { SystemName = "Demo" };
        /// <summary>
        /// Taken from the shared fixture; only its Address is read, to point new Providers at the
        /// host.
        /// </summary>
        private readonly RcardHost _host;

        public ProviderCallsTests(HostFixture fixture)
        {
            _host = fixture.Host;
        }

        [Fact]
        public void LogonVariants()
        {
            // Logs on as admin, then checks that the version the host reports matches the contract
            // version the client was built against.
            var p = LoggedOn();
            Assert.Equal(RcardService.ContractVersion, p.GetServiceVersion());

            // A second plain connection takes over p's admin session by passing p's
            // SessionAccessToken to LogonSilently, without any password.
            var other = Connected();
            other.LogonSilently(p.Proxy.SessionAccessToken, 1);
            Assert.Equal("admin", other.ConnectionDetails.UserName);
            // DoubleLogon switches the operator on the same connection, so UserName changes from
            // "admin" to "viewer".
            other.DoubleLogon("viewer", "viewer");
            Assert.Equal("viewer", other.ConnectionDetails.UserName);
            // Switching back to admin is refused with an ApplicationException, while p above is
            // still logged on as admin.
            Assert.Contains("another operator", Assert.Throws<ApplicationException>(() => other.DoubleLogon("admin", "admin")).Message);
            other.Logoff();
            // After Logoff the connection keeps no operator name, so UserName reads null.
            Assert.Null(other.ConnectionDetails.UserName);

            // user: true makes Connected call ConnectUser instead of Connect. LogonUser then takes
            // the operator pair followed by the web user pair "anna"/"anna".
            var web = Connected(user: true);
            web.LogonUser(Demo, 1, "admin", "admin", "anna", "anna");
            // The web user "anna" resolves to user number 1 in the seed.
            Assert.Equal(1, web.Proxy.PkUserNumber);
            web.LogoffUser();

            var ex = Connected(user: true);
            ex.LogonUserEx(Demo, 1, "admin", "admin", "anna", "", out var secStart);
            Assert.False(string.IsNullOrEmpty(secStart));
            // A DatabaseProvider built over this web-user proxy can already read Unit rows, so the
            // Ex logon leaves a session that can query data.
            Assert.NotEmpty(new DatabaseProvider(ex.Proxy).Select<RaEntityFrameworkContext.Fenvatia.Models.Unit>());
            var wrong = Connected(user: true);
            Assert.Contains("web user", Assert.Throws<ApplicationException>(() => wrong.LogonUser(Demo, 1, "admin", "admin", "anna", "wrong")).Message);
            // Only these three are aborted; other and web were already ended by Logoff and
            // LogoffUser.
            Abort(p);
            Abort(ex);
            Abort(wrong);
        }

        [Theory]
        [InlineData("admin", true)]
        [InlineData("viewer", false)]
        public void CacheAndPermissionPerOperator(string op, bool mayControlDoors)
        {
            // The theory runs once per operator. The cache round trip stores and reads back op +
            // "-1", e.g. "admin-1". DoorControl write permission is true for admin and false for
            // viewer.
            var p = LoggedOn(op);
            p.SetCacheData("layout", op + "-1");
            p.GetCacheData("layout", out var value);
            Assert.Equal(op + "-1", value);
            Assert.Equal(mayControlDoors, p.GetSecurityPermission(ApplicationFeature.DoorControl).Write);
            Abort(p);
        }

        [Fact]
        public void SystemTreeAndUnits()
        {
            // Walks the system tree top down: the single domain, then its single central unit
            // connection, then the central unit on that connection.
            var p = LoggedOn();
            var domain = p.GetAllDomains().Single();
            var connection = p.GetCentralUnitConnections(domain).Single();
            // The second argument 0 is passed as the tests use it; the seed yields exactly one
            // central unit, named "Central 1".
            var central = p.GetCentralUnits(connection.Id, 0).Single();
            Assert.Equal("Central 1", central.Name);
            // The central unit has no further central units below it.
            Assert.Empty(p.GetCentralUnits(central));
            // Ids are sorted first, so only the set {1, 2, 3} is checked, not the order the host
            // returns.
            Assert.Equal(new[] { 1, 2, 3 }, p.GetUnits(connection).Select(u => u.Id).OrderBy(i => i));
            // Only units 2 and 3 support drawings, and here the order is checked as returned.
            Assert.Equal(new[] { 2, 3 }, p.GetUnitsThatSupportDrawings().Select(u => u.Id));
            // Unit 2 hangs under unit 1, the central unit.
            Assert.Equal(1, p.GetUnit(2).ParentUnitId);
            Assert.Equal(3, p.GetAllUnits().Count);
            Assert.Equal(new[] { "Entre", "Tvattstuga" }, p.GetTerminalBusUnits(central.Id).Select(t => t.Name));
            Assert.Equal(SystemResources.Unit.UnitType.Ac11C, p.GetTerminalBusUnit(2).UnitType);
            Assert.Equal(1, p.GetSystemTreeConnections().Single().SystemId);

            // With ChildRelationObjectTypes.All the central unit's children come back in a fixed
            // order: two units, then an alarm area, then an attendance area. They are compared by
            // runtime type name.
            var children = p.GetChildren(central, ChildRelationObjectTypes.All);
            Assert.Equal(new[] { "UnitLiteModel", "UnitLiteModel", "AlarmAreaModel", "AttendanceAreaModel" }, children.Select(c => c.GetType().Name));
            Assert.Single(p.GetChildren(central, ChildRelationObjectTypes.AttendanceArea));
            // A domain's only child is its central unit connection model.
            Assert.IsType<CentralUnitConnectionModel>(p.GetChildren(domain, ChildRelationObjectTypes.All).Single());
            Assert.True(p.GetChildRelation(central, ChildRelationObjectTypes.Unit).HasChildren);
            // Unit 2 is a leaf, so its relation reports no children even with All.
            Assert.False(p.GetChildRelation(p.GetUnits(central.Id).First(u => u.Id == 2), ChildRelationObjectTypes.All).HasChildren);
            Abort(p);
        }

        [Fact]
        public void AlarmAttendanceAndEventWindowData()
        {
            var p = LoggedOn();
            // Alarm area 1 with second argument 1 yields one input, of type "Magnetkontakt", on
            // unit 2. Area 3 with 0 yields none.
            var section = p.GetUnitsInputsByAlarmArea(1, 1).Single();
            Assert.Equal("Magnetkontakt", section.TypeName);
            Assert.Equal(2, section.CompositeId.UnitId);
            Assert.Empty(p.GetUnitsInputsByAlarmArea(3, 0));
            // The remaining asserts each read one seeded alarm, zone, attendance or event-window
            // row and check one field of it.
            Assert.Equal(101, p.GetAllAlarmRefs().Single().AlarmAddress);
            Assert.Equal("Ring vakten", p.GetAlarmTextRefs().Single().ActionMessage);
            Assert.Equal(1, p.GetIAlarmRefs().Single().FkZone);
            Assert.Equal("Inbrott", p.GetIAlarmTypes().Single().Name);
            Assert.Equal(1, p.GetIAlarmInputTypes().Single().IAlarmTypeON);
            Assert.Equal(1, p.GetZones().Single().ConnectionId);
            Assert.Equal(1, p.GetAttendanceAreas().Single().UnitId);
            Assert.Equal("Alla handelser", p.GetEventWindows().Single().EventWindowName);
            Abort(p);
        }

        [Fact]
        public void OfflineUnitLogDataSetsItsStamp()
        {
            var p = LoggedOn();
            // Connection 1 has one offline unit at address "7"; connection 2 has none.
            Assert.Equal("7", p.GetOfflineUnits(1).Single().Address);
            Assert.Empty(p.GetOfflineUnits(2));
            // Writes data for the unit at address 7 with sync stamp "stamp-9". The read on the
            // next line returns that same stamp, showing the write is what sets it.
            p.SetOfflineUnitData(1, 7, new byte[] { 1, 2 }, 2, "stamp-9", "", 1, 2, 3);
            Assert.Equal("stamp-9", p.GetOfflineUnitBinaryData(1, 1, true).SyncStamp);
            // Address 8 matches no offline unit, so the write is refused with a message mentioning
            // the address.
            Assert.Contains("address", Assert.Throws<ApplicationException>(() => p.SetOfflineUnitData(1, 8, new byte[0], 0, "x", "", 0, 0, 0)).Message);
            // Reading with 2 as first argument finds no offline unit and throws.
            Assert.Contains("No such offline unit", Assert.Throws<ApplicationException>(() => p.GetOfflineUnitBinaryData(2, 1, false)).Message);
            Abort(p);
        }

        [Fact]
        public void VideoSystemsAndCameras()
        {
            var p = LoggedOn();
            var system = p.GetAllVideoSystems().Single();
            // The single seeded video system is fetched again by id and reports port 554.
            Assert.Equal(554, p.GetVideoSystem(system.Id).PortNumber);
            var camera = p.GetCameras(system).Single();
            Assert.Equal(system.Id, camera.VideoSystemId);
            Assert.Equal("cam-entre", p.GetCamera(camera.Id).CameraId);
            // The video system's own id is used as a camera id and is refused. This relies on that
            // id not also being a camera id in the seed.
            Assert.Contains("No such camera", Assert.Throws<ApplicationException>(() => p.GetCamera(system.Id)).Message);
            Abort(p);
        }

        // A command to a unit is RControl, which the server refuses without its licence.
        [Fact]
        public void CommandRefusedAsNotLicensed()
        {
            var p = LoggedOn();
            // An unlock command for unit 2 goes through ControlUnit. The host refuses it because
            // the seed grants no RControl licence, which RcardServerTests also checks through
            // ServerInfo.HasRcontrolLicense.
            Assert.Contains("RControl is not licensed", Assert.Throws<ApplicationException>(() => p.ControlUnit(new DoorCommand(2, DoorControl.Unlock))).Message);
            Abort(p);
        }

        /// <summary>
        /// Builds a fresh Provider through HostFixture and connects it to the shared host, as a web
        /// user connection when user is true and a plain one otherwise. The second argument is
        /// passed as null in both cases.
        /// </summary>
        private Provider Connected(bool user = false)
        {
            var p = HostFixture.NewProvider();
            if (user)
            {
                p.ConnectUser(_host.Address, null);
            }
            else
            {
                p.Connect(_host.Address, null);
            }

            return p;
        }

        /// <summary>
        /// Logs on with the password equal to the operator name, which matches the seeded pairs
        /// admin/admin and viewer/viewer used above.
        /// </summary>
        private Provider LoggedOn(string op = "admin")
        {
            var p = Connected();
            p.Logon(Demo, 1, op, op);
            return p;
        }

        // Drops a connection that no closing call ended (a Mono client's Close() would wait a minute).
        private static void Abort(Provider p) => ((IClientChannel)p.Proxy.Instance).Abort();
    }
}
