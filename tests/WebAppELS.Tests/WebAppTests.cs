/*
 * Runs the web app's Web API routes in memory through an HttpServer-backed HttpClient, against an
 * RcardHost started as a separate mono process on a free loopback port. WebAppFixture starts that
 * process, waits for its first output line, writes a two-entry server list and only then registers
 * the routes. xUnit builds one fixture and shares it across all WebAppTests. Each test calls Get
 * and checks the status code and the parsed JSON.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Web.Http;
using Newtonsoft.Json.Linq;
using RcardServer;
using Xunit;

namespace WebAppELS.Tests
{
    /// <summary>
    /// The web app's real WebApiConfig in process (HttpServer + HttpClient), against the server
    /// stand-in on a free loopback port; the server list names it (id 1) and a closed port (id 2).
    /// </summary>
    public sealed class WebAppFixture : IDisposable
    {
        private readonly Process _server;

        public WebAppFixture()
        {
            int port = FreePort();
            // The seed file beside the host assembly goes to the host as an argument and is also
            // read here, so the tests know which system name to expect.
            string exe = typeof(RcardHost).Assembly.Location, seed = Path.Combine(Path.GetDirectoryName(exe), "seed.json");
            SystemName = (string)JObject.Parse(File.ReadAllText(seed))["system"];
            // A process of its own: a client's Close() against a host in the same process waits a minute.
            _server = Process.Start(new ProcessStartInfo("mono", $"\"{exe}\" {port} \"{seed}\"") { UseShellExecute = false, RedirectStandardOutput = true });
            // Reading this line blocks until the host writes it, so no request is sent before the
            // host is open.
            _server.StandardOutput.ReadLine(); // "... listening at ..." once the host is open

            // The server list the web app reads (bin/App_Data, a copy made by the build for tests).
            File.WriteAllText(ConfigHelper.GetDataFile(ConfigHelper.ServerListFile),
                "<rcoservers>" +
                $"<server id=\"1\" name=\"Test\" url=\"net.tcp://localhost:{port}/RcardServices/RcardService\" />" +
                $"<server id=\"2\" name=\"Down\" url=\"net.tcp://localhost:{FreePort()}/RcardServices/RcardService\" />" +
                "</rcoservers>");

            // Requests go through the Web API pipeline in memory with no socket. BaseAddress lets
            // relative URLs such as "api/system" resolve.
            var config = new HttpConfiguration();
            WebApiConfig.Register(config);
            Client = new HttpClient(new HttpServer(config)) { BaseAddress = new Uri("http://localhost/") };
        }

        public HttpClient Client { get; }
        public string SystemName { get; }

        private static int FreePort()
        {
            // Port 0 asks the OS for an unused port, and stopping the listener frees it again.
            // Server id 2 gets such a freed port with nothing listening on it, so it counts as
            // unreachable.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        public (HttpStatusCode, JToken) Get(string url)
        {
            // Blocks on Result. A response with an empty body gives a null token rather than a
            // parse error.
            HttpResponseMessage r = Client.GetAsync(url).Result;
            string body = r.Content == null ? "" : r.Content.ReadAsStringAsync().Result;
            return (r.StatusCode, body.Length == 0 ? null : JToken.Parse(body));
        }

        public void Dispose()
        {
            Client.Dispose();
            _server.Kill(); // not waited for: Mono may reap it late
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
            // The indexes take the response to follow the server list's order: id 1 first, id 2
            // second.
            JToken up = body["servers"][0], down = body["servers"][1];
            Assert.True((bool)up["online"]);
            Assert.Equal(_f.SystemName, (string)Assert.Single(up["systems"])["name"]);
            Assert.False((bool)down["online"]);
            // An offline server reports its systems as JSON null, not as an empty array.
            Assert.Equal(JTokenType.Null, down["systems"].Type);
        }

        [Fact]
        public void Login_gives_an_access_token_naming_server_and_system()
        {
            var (status, body) = _f.Get($"api/login?user=admin&password=admin&id=1&system={_f.SystemName}&lang=sv");

            Assert.Equal(HttpStatusCode.OK, status);
            // The access token is base64 of a JSON object. Its id should match the id=1 query
            // parameter.
            JObject token = JObject.Parse(SerializationHelper.FromBase64((string)body["accesstoken"]));
            Assert.Equal(1, (int)token["id"]);
            Assert.Equal(_f.SystemName, (string)token["system"]);
            Assert.False(string.IsNullOrEmpty((string)token["guid"]));
        }

        [Theory]
        [InlineData("sv", HttpStatusCode.OK, "Logga in")]
        [InlineData("xx", HttpStatusCode.BadRequest, null)]
        public void Locale_gives_the_texts_of_a_known_language(string lang, HttpStatusCode expected, string loginText)
        {
            var (status, body) = _f.Get("api/locale?lang=" + lang);

            Assert.Equal(expected, status);
            // A null loginText selects the error branch: "xx" should give BadRequest with the
            // QueryStringInvalid code in the body.
            if (loginText != null)
                Assert.Equal(loginText, (string)body["login"]);
            else
                Assert.Equal((int)ErrorHelper.errorcode.QueryStringInvalid, (int)body["errorcode"]);
        }
    }
}
