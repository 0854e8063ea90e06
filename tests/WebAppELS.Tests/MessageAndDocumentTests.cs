using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json.Linq;
using Xunit;

namespace WebAppELS.Tests
{
    public class MessageAndDocumentTests : IClassFixture<WebAppFixture>
    {
        private readonly WebAppFixture _f;
        private readonly string _t;

        public MessageAndDocumentTests(WebAppFixture f)
        {
            _f = f;
            var (_, body) = f.Get($"api/login?user=admin&password=admin&id=1&system={f.SystemName}&lang=sv");
            _t = "accesstoken=" + Uri.EscapeDataString((string)body["accesstoken"]);
        }

        private (HttpStatusCode, string) Call(string method, string url, string body)
        {
            var req = new HttpRequestMessage(new HttpMethod(method), url);
            if (body != null) req.Content = new StringContent(body, Encoding.UTF8, "application/json");
            var r = _f.Client.SendAsync(req).Result;
            return (r.StatusCode, r.Content == null ? "" : r.Content.ReadAsStringAsync().Result);
        }

        [Fact]
        public void Probe()
        {
            var sb = new StringBuilder();
            foreach (var line in File.ReadAllLines("/tmp/j4/probe.txt"))
            {
                if (line.Trim().Length == 0 || line.StartsWith("#")) continue;
                var parts = line.Split(new[] { ' ' }, 3);
                string url = parts[1].Replace("TOKEN", _t);
                var (st, body) = Call(parts[0], url, parts.Length > 2 ? parts[2] : null);
                sb.AppendLine($"== {line}\n{(int)st} {body}");
            }
            File.WriteAllText("/tmp/j4/out.txt", sb.ToString());
        }
    }
}
