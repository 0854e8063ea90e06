// Jobs of the client's own 006 Provider, DatabaseProvider and WebProvider, driven against the stand-in
// for the access-control server (not the real server) on a free loopback port.
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using DaldaLia.M5.LoggingContract;
using DaldaLia.M5.RcardModel;
using DaldaLia.M5.RcardService.Proxy;
using RaEntityFrameworkContext.Fenvatia.Models;
using RcardServer;
using Xunit;

namespace RcardServer.Tests
{
    /// <summary>
    /// xUnit builds one instance per test class that asks for it and disposes it after that class's
    /// tests. A listener bound to port 0 gets a free loopback port from the OS and is stopped so
    /// RcardHost can open on that port with the default seed.
    /// </summary>
    public sealed class HostFixture : IDisposable
    {
        public HostFixture()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            var port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            // RcardHost gets the chosen port and DefaultSeedPath, and Open starts it before any
            // test connects.
            Host = new RcardHost(port, RcardHost.DefaultSeedPath);
            Host.Open();
        }

        /// <summary>
        /// The one host every test in a class using this fixture talks to.
        /// </summary>
        public RcardHost Host { get; }

        /// <summary>A 006 Provider as a client builds it, not yet connected.</summary>
        public static Provider NewProvider()
        {
            // One logger and one ProxyFactory are shared by the Proxy and the Provider, and a
            // ProxyDtoMapper is added.
            var logger = new NullLogger();
            var factory = new ProxyFactory(logger);
            return new Provider(new Proxy(logger, factory), logger, factory, new ProxyDtoMapper());
        }

        /// <summary>
        /// Disposing the host when xUnit ends the class's tests releases the port.
        /// </summary>
        public void Dispose() => Host.Dispose();
    }

    // The one do-nothing logger of this test project.
    internal sealed class NullLogger : ILogger
    {
        /// <summary>
        /// Every member discards its argument.
        /// </summary>
        public void Debug(object message) { }
        public void Info(object message) { }
        public void Error(object message) { }
        public void Error(Exception exception) { }
        public void Fatal(object message) { }
    }

    /// <summary>
    /// Covers the Provider's system list and logon, DatabaseProvider's save, select and count, and
    /// WebProvider's camping flow, all over one logged-on admin connection per test.
    /// </summary>
    public class RcardServerTests : IClassFixture<HostFixture>
    {
        private readonly RcardHost _host;

        public RcardServerTests(HostFixture fixture)
        {
            _host = fixture.Host;
        }

        /// <summary>
        /// A fresh Provider connected to the shared host but not logged on; the second argument is
        /// passed as null.
        /// </summary>
        private Provider Connect()
        {
            var provider = HostFixture.NewProvider();
            provider.Connect(_host.Address, null);
            return provider;
        }

        /// <summary>
        /// Connects and logs on as admin to the "Demo" system.
        /// </summary>
        private Provider LoggedOn()
        {
            var p = Connect();
            p.Logon(new RcardSystemModel { SystemName = "Demo" }, 1, "admin", "admin");
            return p;
        }

        [Fact]
        public void LogonAndServerInfo()
        {
            var p = Connect();
            // GetRcardSystems works before logon and lists the single system "Demo".
            Assert.Equal("Demo", p.GetRcardSystems(new RcardServiceModel(_host.Address, null)).Single().SystemName);
            p.Logon(new RcardSystemModel { SystemName = "Demo" }, 1, "admin", "admin");
            // InitServerInfo fills the static ServerInfo, so the asserts below read process-wide
            // state and not the provider.
            p.InitServerInfo("admin", "admin");
            Assert.Equal("Demo", ServerInfo.SystemName);
            Assert.True(ServerInfo.CanSeeUsers);
            Assert.False(ServerInfo.HasRcontrolLicense);
            // Disconnects explicitly, since this test does not go through LoggedOn.
            p.Proxy.Disconnect();
        }

        [Fact]
        public void SaveThenSelectWithExpression()
        {
            var p = LoggedOn();
            var db = new DatabaseProvider(p.Proxy);
            // Save reports inserted rows as a list tagged by type name. The department's new id is
            // picked from that list by matching Department's full type name.
            var result = db.Save(new Department { DepartmentName = "Hus T" });
            var id = result.InsertedObjectInfoList.Single(i => i.ObjectType == typeof(Department).FullName).InsertedId;
            Assert.True(id > 0);

            // Select takes a query string; "Hus T" is the name just saved, so exactly one row must
            // match.
            var found = db.Select<Department>("DepartmentName == \"Hus T\"").Single();
            Assert.Equal(id, found.Id);
            // SelectOne gives null, not an exception, when no row matches.
            Assert.Null(db.SelectOne<Department>("Id == -5"));
            // Count returns a long; the seed has two users with Status 0 and Type 1.
            Assert.Equal(2L, db.Count<User>("Status == 0 And Type == 1"));

            // A user's own navigation list comes with an include; a view shows its base table's rows.
            Assert.Single(db.SelectOne<User>("Id == 1", new System.Collections.Generic.List<string> { "Cards" }).Cards);
            // A view model is read like a table, by the same query string form.
            Assert.Equal("1001", db.SelectOne<RaEntityFrameworkContext.Fenvatia.Models.Els.VElsUser>("Id == 1").LastName);
        }

        [Fact]
        public void CampingCheckInAndCheckOutReportsAsyncResult()
        {
            var p = LoggedOn();
            var web = new WebProvider(p.Proxy);
            var db = new DatabaseProvider(p.Proxy);
            // CampingCheckIn(2, ...) returns the new period's id, and that period is stored with
            // State 1.
            var period = web.CampingCheckIn(2, "20240101120000");
            Assert.Equal(1, db.SelectOne<DEBPeriod>("Id == " + period).State);

            // The subscription is made before check-out so the async event the check-out raises is
            // collected for GetAsyncEvents.
            web.SubscribeToAsyncEvents();
            // Check-out returns 0. It leaves one async event with Id 30 and Error 0, and the
            // stored EndDate is the date part "20240102" of "20240102120000".
            Assert.Equal(0, web.CampingCheckOut(period, "20240102120000"));
            var ev = web.GetAsyncEvents().Single();
            Assert.Equal(30, ev.Id);
            Assert.Equal(0, ev.Error);
            Assert.Equal("20240102", db.SelectOne<DEBPeriod>("Id == " + period).EndDate);
            Assert.Equal(0, web.CampingDelete(period));
        }
    }
}
