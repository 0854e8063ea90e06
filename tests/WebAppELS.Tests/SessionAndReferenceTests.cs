using System;
using System.Diagnostics;
using System.Net;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json.Linq;
using Xunit;
using Xunit.Abstractions;

namespace WebAppELS.Tests
{
    public class SessionAndReferenceTests : IClassFixture<WebAppFixture>
    {
        private readonly WebAppFixture _f;
        private readonly ITestOutputHelper _o;

        public SessionAndReferenceTests(WebAppFixture f, ITestOutputHelper o)
        {
            _f = f;
            _o = o;
        }

        private void Show(string url)
        {
            var sw = Stopwatch.StartNew();
            var (s, b) = _f.Get(url);
            string t = b?.ToString(Newtonsoft.Json.Formatting.None) ?? "";
            System.IO.File.AppendAllText("/tmp/j1/probe.log", $"{url} -> {(int)s} {sw.ElapsedMilliseconds}ms {(t.Length > 600 ? t.Substring(0, 600) : t)}" + "\n");
        }

        [Fact]
        public void Probe()
        {
            var sw = Stopwatch.StartNew();
            var (s, b) = _f.Get($"api/login?user=admin&password=admin&id=1&system={_f.SystemName}&lang=sv");
            System.IO.File.AppendAllText("/tmp/j1/probe.log", $"login {(int)s} {sw.ElapsedMilliseconds}ms {b}" + "\n");
            string tok = Uri.EscapeDataString((string)b["accesstoken"]);
            foreach (var u in new[] { "api/settings", "api/locale?lang=sv", "api/rcardlanguage", "api/rcardlanguage?repLang=SV", "api/template", "api/template/1", "api/department", "api/department/1", "api/usergroup", "api/usergroup/1", "api/floor", "api/connection", "api/connection/1", "api/unit", "api/rasystem", "api/getversion", "api/system" })
                Show(u + (u.Contains("?") ? "&" : "?") + "accesstoken=" + tok);
            Show("api/logout?accesstoken=" + tok);
            Show("api/department?accesstoken=" + tok);
            sw.Restart();
            (s, b) = _f.Get($"api/login?user=admin&password=bad&id=1&system={_f.SystemName}&lang=sv");
            System.IO.File.AppendAllText("/tmp/j1/probe.log", $"badlogin {(int)s} {sw.ElapsedMilliseconds}ms {b}" + "\n");
            Show($"api/login?user=admin&password=admin&id=1&system=Nope&lang=sv");
            Show($"api/login?user=admin&password=admin&id=1&lang=sv");
        }
    }
}
