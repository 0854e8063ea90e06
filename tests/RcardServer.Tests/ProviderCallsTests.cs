using System;
using System.Linq;
using System.Threading.Tasks;
using DaldaLia.M5.LoggingContract;
using DaldaLia.M5.RcardModel;
using DaldaLia.M5.RcardService.Proxy;
using Xunit;

namespace RcardServer.Tests
{
    public class ProviderCallsTests : IClassFixture<HostFixture>
    {
        private readonly RcardHost _host;

        public ProviderCallsTests(HostFixture fixture)
        {
            _host = fixture.Host;
        }

        private Provider LoggedOn()
        {
            var logger = new NullLogger();
            var factory = new ProxyFactory(logger);
            var p = new Provider(new Proxy(logger, factory), logger, factory, new ProxyDtoMapper());
            p.Connect(_host.Address, null);
            p.Logon(new RcardSystemModel { SystemName = "Demo" }, 1, "admin", "admin");
            return p;
        }

        [Fact]
        public void Scratch()
        {
            var p = LoggedOn();
            var errors = new System.Collections.Concurrent.ConcurrentBag<string>();
            Parallel.Invoke(
                () => { for (var i = 0; i < 30; i++) try { p.GetSystemTime(); } catch (Exception e) { errors.Add("time " + e.Message); } },
                () => { for (var i = 0; i < 30; i++) try { p.GetAllDomains(); } catch (Exception e) { errors.Add("dom " + e.Message); } });
            try { p.GetAllDomains(); } catch (Exception e) { errors.Add("after " + e.Message); }
            Assert.Equal(new string[0], errors.Take(5).ToArray());
        }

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
