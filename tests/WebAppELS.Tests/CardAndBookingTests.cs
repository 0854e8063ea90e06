using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json.Linq;
using Xunit;

namespace WebAppELS.Tests
{
    internal static class CardAndBookingHttp
    {
        public static (HttpStatusCode, JToken) Send(this WebAppFixture f, HttpMethod method, string url, object body = null)
        {
            var req = new HttpRequestMessage(method, url);
            if (body != null)
                req.Content = new StringContent(body is string s ? s : JToken.FromObject(body).ToString(), Encoding.UTF8, "application/json");
            HttpResponseMessage r = f.Client.SendAsync(req).Result;
            string text = r.Content == null ? "" : r.Content.ReadAsStringAsync().Result;
            return (r.StatusCode, text.Length == 0 ? null : JToken.Parse(text));
        }

        public static string Token(this WebAppFixture f)
        {
            var (_, body) = f.Get($"api/login?user=admin&password=admin&id=1&system={f.SystemName}&lang=sv");
            return Uri.EscapeDataString((string)body["accesstoken"]);
        }
    }

    public class CardAndBookingTests : IClassFixture<WebAppFixture>
    {
        private readonly WebAppFixture _f;
        private readonly string _t;

        public CardAndBookingTests(WebAppFixture f)
        {
            _f = f;
            _t = "accesstoken=" + f.Token();
        }

        [Fact]
        public void Probe()
        {
            var sb = new StringBuilder();
            var config = new System.Web.Http.HttpConfiguration();
            WebApiConfig.Register(config);
            config.IncludeErrorDetailPolicy = System.Web.Http.IncludeErrorDetailPolicy.Always;
            var client = new HttpClient(new System.Web.Http.HttpServer(config)) { BaseAddress = new Uri("http://localhost/") };
            foreach (var line in File.ReadAllLines("/tmp/j3/probe.txt"))
            {
                if (line.Trim().Length == 0 || line.StartsWith("#")) continue;
                var parts = line.Split(new[] { ' ' }, 3);
                string url = parts[1] + (parts[1].Contains("?") ? "&" : "?") + _t;
                var req = new HttpRequestMessage(new HttpMethod(parts[0]), url);
                if (parts.Length > 2) req.Content = new StringContent(parts[2], Encoding.UTF8, "application/json");
                var r = client.SendAsync(req).Result;
                sb.AppendLine($"== {line}\n{(int)r.StatusCode} {r.Content?.ReadAsStringAsync().Result}");
            }
            File.WriteAllText("/tmp/j3/out.txt", sb.ToString());
        }
    }
}
