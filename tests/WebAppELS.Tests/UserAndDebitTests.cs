using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json.Linq;
using Xunit;

namespace WebAppELS.Tests
{
    public class UserAndDebitTests : IClassFixture<WebAppFixture>
    {
        private readonly WebAppFixture _f;
        private readonly string _t;

        public UserAndDebitTests(WebAppFixture f)
        {
            _f = f;
            _t = (string)f.Get($"api/login?user=admin&password=admin&id=1&system={f.SystemName}&lang=sv").Item2["accesstoken"];
        }

        private (HttpStatusCode, JToken) Send(string method, string url, object body = null)
        {
            var req = new HttpRequestMessage(new HttpMethod(method), url + (url.Contains("?") ? "&" : "?") + "accesstoken=" + Uri.EscapeDataString(_t));
            if (body != null)
                req.Content = new StringContent(body.ToString(), Encoding.UTF8, "application/json");
            HttpResponseMessage r = (Dbg ?? _f.Client).SendAsync(req).Result;
            string s = r.Content == null ? "" : r.Content.ReadAsStringAsync().Result;
            return (r.StatusCode, s.Length == 0 ? null : JToken.Parse(s));
        }

        static HttpClient Dbg;
        [Fact]
        public void Explore()
        {
            var config = new System.Web.Http.HttpConfiguration { IncludeErrorDetailPolicy = System.Web.Http.IncludeErrorDetailPolicy.Always };
            WebApiConfig.Register(config);
            Dbg = new HttpClient(new System.Web.Http.HttpServer(config)) { BaseAddress = new Uri("http://localhost/") };
            var sb = new StringBuilder();
            var ap = new log4net.Appender.FileAppender { File = "/tmp/j2/log.txt", AppendToFile = false, Layout = new log4net.Layout.PatternLayout("%date %logger %message %exception%newline") };
            ap.ActivateOptions();
            log4net.Config.BasicConfigurator.Configure(ap);
            void Do(string m, string u, string b = null)
            {
                var sw = System.Diagnostics.Stopwatch.StartNew(); try { var (s, j) = Send(m, u, b == null ? null : JToken.Parse(b)); sb.AppendLine($"{m} {u} {b}\n [{sw.ElapsedMilliseconds}ms] => {(int)s} {j?.ToString(Newtonsoft.Json.Formatting.None)}\n"); }
                catch (Exception e) { sb.AppendLine($"{m} {u} => EXC {e}"); }
                File.WriteAllText("/tmp/j2/explore.txt", sb.ToString());
            }
            foreach (var line in File.ReadAllLines("/tmp/j2/calls.txt"))
            {
                if (line.Trim().Length == 0 || line.StartsWith("#")) continue;
                var p = line.Split(new[] { ' ' }, 3);
                Do(p[0], p[1], p.Length > 2 ? p[2] : null);
            }
        }
    }
}
