using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Web.Http;
using Newtonsoft.Json.Linq;
using RcardServer;
using WebAppELS;
using Xunit;

namespace WebAppELS.Tests
{
    /// <summary>
    /// The web app's real WebApiConfig in process (HttpServer + HttpClient), against the server
    /// stand-in on a free loopback port; the server list names it (id 1) and a closed port (id 2).
    /// </summary>
    public sealed class WebAppFixture : IDisposable
    {
        private readonly string _serverList = ConfigHelper.GetDataFile(ConfigHelper.ServerListFile);
        private readonly string _savedServerList;

        public WebAppFixture()
        {
            int port = FreePort();
            string exe = typeof(RcardHost).Assembly.Location, seed = Path.Combine(Path.GetDirectoryName(exe), "seed.json");
            SystemName = (string)JObject.Parse(File.ReadAllText(seed))["system"];
            // A process of its own: a client's Close() against a host in the same process waits a minute.
            _server = Process.Start(new ProcessStartInfo("mono", $"\"{exe}\" {port} \"{seed}\"") { UseShellExecute = false, RedirectStandardOutput = true });
            _server.StandardOutput.ReadLine(); // "... listening at ..." once the host is open

            _savedServerList = File.ReadAllText(_serverList);
            File.WriteAllText(_serverList,
                "<rcoservers>" +
                $"<server id=\"1\" name=\"Test\" url=\"net.tcp://localhost:{port}/RcardServices/RcardService\" />" +
                $"<server id=\"2\" name=\"Down\" url=\"net.tcp://localhost:{FreePort()}/RcardServices/RcardService\" />" +
                "</rcoservers>");

            var config = new HttpConfiguration();
            WebApiConfig.Register(config);
            Client = new HttpClient(new HttpServer(config)) { BaseAddress = new Uri("http://localhost/") };
        }

        private readonly Process _server;

        public HttpClient Client { get; }
        public string SystemName { get; }

        private static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        public (HttpStatusCode, JToken) Get(string url)
        {
            HttpResponseMessage r = Client.GetAsync(url).Result;
            string body = r.Content == null ? "" : r.Content.ReadAsStringAsync().Result;
            return (r.StatusCode, body.Length == 0 ? null : JToken.Parse(body));
        }

        public void Dispose()
        {
            Client.Dispose();
            _server.Kill(); // not waited for: Mono may reap it late
            var sw = Stopwatch.StartNew(); GC.Collect(); GC.WaitForPendingFinalizers();
            File.AppendAllText("/tmp/h6_times.txt", "finalizers " + sw.ElapsedMilliseconds + "\n");
            File.WriteAllText(_serverList, _savedServerList);
        }
    }

    public class WebAppTests : IClassFixture<WebAppFixture>
    {
        private readonly WebAppFixture _f;

        public WebAppTests(WebAppFixture f)
        {
            _f = f;
        }

        [Fact]
        public void GetVersion_returns_the_assembly_version()
        {
            var (status, body) = _f.Get("api/getversion");

            Assert.Equal(HttpStatusCode.OK, status);
            Assert.Equal(typeof(WebApiConfig).Assembly.GetName().Version.ToString(), (string)body["info"]);
        }

        [Fact]
        public void System_lists_the_stand_in_system_online_and_an_unreachable_server_offline()
        {
            var (status, body) = _f.Get("api/system");

            Assert.Equal(HttpStatusCode.OK, status);
            JToken up = body["servers"][0], down = body["servers"][1];
            Assert.True((bool)up["online"]);
            Assert.Equal(_f.SystemName, (string)Assert.Single(up["systems"])["name"]);
            Assert.False((bool)down["online"]);
            Assert.Equal(JTokenType.Null, down["systems"].Type);
        }
        [Theory]
        [InlineData("admin", HttpStatusCode.OK)]
        [InlineData("wrong", HttpStatusCode.Unauthorized)]
        public void Login_gives_a_token_that_opens_a_session(string password, HttpStatusCode expected)
        {
            var (status, body) = _f.Get($"api/login?user=admin&password={password}&id=1&system={_f.SystemName}&lang=sv");

            Assert.Equal(expected, status);
            if (expected != HttpStatusCode.OK)
            {
                Assert.Equal((int)ErrorHelper.errorcode.UserPasswordInvalid, (int)body["errorcode"]);
                return;
            }
            var (settingsStatus, _) = _f.Get("api/settings?accesstoken=" + Uri.EscapeDataString((string)body["accesstoken"]));
            Assert.Equal(HttpStatusCode.OK, settingsStatus);
        }
    }
}
