// Tests of the stand-in for the access-control server (not the real server), driven through the
// client's own 006 Provider, DatabaseProvider and WebProvider against a host on a free loopback port.
using System;
using System.Diagnostics;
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
    public sealed class HostFixture : IDisposable
    {
        public HostFixture()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            var port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            Host = new RcardHost(port, RcardHost.DefaultSeedPath);
            Host.Open();
        }

        public RcardHost Host { get; }

        public void Dispose() => Host.Dispose();
    }

    public class RcardServerTests : IClassFixture<HostFixture>
    {
        private readonly RcardHost _host;

        public RcardServerTests(HostFixture fixture)
        {
            _host = fixture.Host;
        }

        private Provider Connect(string token = null)
        {
            var logger = new NullLogger();
            var factory = new ProxyFactory(logger);
            var proxy = new Proxy(logger, factory) { SessionAccessToken = token };
            var provider = new Provider(proxy, logger, factory, new ProxyDtoMapper());
            provider.Connect(_host.Address, null);
            return provider;
        }

        private Provider LoggedOn()
        {
            var p = Connect();
            p.Logon(new RcardSystemModel { SystemName = "Demo" }, 1, "admin", "admin");
            return p;
        }

        [Fact]
        public void LogonAndServerInfoThenDisconnectAtOnce()
        {
            var p = Connect();
            Assert.Equal("Demo", p.GetRcardSystems(new RcardServiceModel(_host.Address, null)).Single().SystemName);
            p.Logon(new RcardSystemModel { SystemName = "Demo" }, 1, "admin", "admin");
            p.InitServerInfo("admin", "admin");
            Assert.Equal("Demo", ServerInfo.SystemName);
            Assert.True(ServerInfo.CanSeeUsers);
            Assert.False(ServerInfo.HasRcontrolLicense);

            // The host closes the connection after GetServerInfo, so the client's Close() does not wait a minute.
            var watch = Stopwatch.StartNew();
            p.Proxy.Disconnect();
            Assert.True(watch.Elapsed < TimeSpan.FromSeconds(10), "Disconnect took " + watch.Elapsed);
        }

        [Theory]
        [InlineData("admin", "wrong", "Demo")]
        [InlineData("nobody", "admin", "Demo")]
        [InlineData("admin", "admin", "Other")]
        public void LogonRefused(string user, string password, string system)
        {
            var p = Connect();
            var ex = Assert.Throws<ApplicationException>(() => p.Logon(new RcardSystemModel { SystemName = system }, 1, user, password));
            Assert.DoesNotContain("Maximalt", ex.Message);
            try
            {
                Abort(p);
            }
            catch (System.IO.IOException)
            {
                // The host ends the connection after a refused logon: the client's Abort may find it reset.
            }
        }

        [Fact]
        public void SaveThenSelectWithExpression()
        {
            var p = LoggedOn();
            var db = new DatabaseProvider(p.Proxy);
            var result = db.Save(new Department { DepartmentName = "Hus T" });
            var id = result.InsertedObjectInfoList.Single(i => i.ObjectType == typeof(Department).FullName).InsertedId;
            Assert.True(id > 0);

            var found = db.Select<Department>("DepartmentName == \"Hus T\"").Single();
            Assert.Equal(id, found.Id);
            Assert.Null(db.SelectOne<Department>("Id == -5"));
            Assert.Equal(2L, db.Count<User>("Status == 0 And Type == 1"));

            // A user's own navigation list comes with an include; a view shows its base table's rows.
            Assert.Single(db.SelectOne<User>("Id == 1", new System.Collections.Generic.List<string> { "Cards" }).Cards);
            Assert.Equal("1001", db.SelectOne<RaEntityFrameworkContext.Fenvatia.Models.Els.VElsUser>("Id == 1").LastName);
        }

        [Fact]
        public void KnownTokenResumesItsSession()
        {
            var first = LoggedOn();
            var token = first.Proxy.SessionAccessToken;
            Abort(first);

            var again = Connect(token);
            Assert.Equal(token, again.Proxy.SessionAccessToken);
            Assert.NotEmpty(new DatabaseProvider(again.Proxy).Select<Unit>());
        }

        [Fact]
        public void EndedOrUnknownTokenIsRefusedWithLogin()
        {
            var p = LoggedOn();
            var db = new DatabaseProvider(p.Proxy);
            var token = p.Proxy.SessionAccessToken;
            p.Logoff();

            var other = Connect();
            other.Proxy.SessionAccessToken = token;
            var ex = Assert.Throws<ApplicationException>(() => new DatabaseProvider(other.Proxy).Select<Unit>());
            Assert.Contains("login", ex.Message);

            other.Proxy.SessionAccessToken = Guid.NewGuid().ToString();
            Assert.Contains("login", Assert.Throws<ApplicationException>(() => new DatabaseProvider(other.Proxy).Count<Unit>()).Message);
        }

        [Fact]
        public void CampingCheckInAndCheckOutReportsAsyncResult()
        {
            var p = LoggedOn();
            var web = new WebProvider(p.Proxy);
            var db = new DatabaseProvider(p.Proxy);
            var period = web.CampingCheckIn(2, "20240101120000");
            Assert.Equal(1, db.SelectOne<DEBPeriod>("Id == " + period).State);

            web.SubscribeToAsyncEvents();
            Assert.Equal(0, web.CampingCheckOut(period, "20240102120000"));
            var ev = web.GetAsyncEvents().Single();
            Assert.Equal(30, ev.Id);
            Assert.Equal(0, ev.Error);
            Assert.Equal("20240102", db.SelectOne<DEBPeriod>("Id == " + period).EndDate);
            Assert.Equal(0, web.CampingDelete(period));
        }

        // Drops a connection that no closing call (GetServerInfo, Logoff) ended: a Mono client's Close() would wait a minute.
        private static void Abort(Provider p) => ((System.ServiceModel.IClientChannel)p.Proxy.Instance).Abort();

        private sealed class NullLogger : ILogger
        {
            public void Debug(object message) { }
            public void Info(object message) { }
            public void Error(object message) { }
            public void Error(Exception exception) { }
            public void Fatal(object message) { }
        }
    }
}
