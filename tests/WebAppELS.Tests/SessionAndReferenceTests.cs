/*
 * Drives the web app's session and reference-list endpoints over HTTP through WebAppFixture.
 * Before the tests, the constructor edits the server list data file: unless a server with id 3 is
 * already there, it appends one at server 1's endpoint offering "demo", with an override
 * translation file, and "Other", whose file is missing. It then writes that override file. The
 * check on id="3" means the edit is made only once per data file, and later instances see it
 * already in place. Send returns the status, the parsed JSON and the raw response for header
 * checks. Login gets a token through GET login, and TokenOf builds a token of the same shape that
 * no login issued.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json.Linq;
using WebAppELS.Models;
using Xunit;

namespace WebAppELS.Tests
{
    /// <summary>
    /// Session and app shell (system list, login, logout, translations, settings) and the reference lists
    /// (templates, departments, user groups, floors, connections, units, RA systems), through the real
    /// WebApiConfig against the server stand-in. The server list gets a server 3 (the same stand-in) that
    /// offers only the systems "demo" (with an override translation file) and "Other".
    /// </summary>
    public class SessionAndReferenceTests : IClassFixture<WebAppFixture>
    {
        private const string OverrideFile = "override-test.xml";
        private readonly WebAppFixture _f;

        public SessionAndReferenceTests(WebAppFixture f)
        {
            _f = f;
            // The server list file is read back so the id="3" check and the insertion work on its
            // current text.
            string list = ConfigHelper.GetDataFile(ConfigHelper.ServerListFile), xml = File.ReadAllText(list);
            if (xml.Contains("id=\"3\""))
                return;
            ConfigHelper.GetEndpoint(1, out string url, out _);
            // The new server is inserted just before the closing rcoservers tag, reusing server
            // 1's URL.
            File.WriteAllText(list, xml.Replace("</rcoservers>",
                $"<server id=\"3\" name=\"Limited\" url=\"{url}\"><systems><system name=\"demo\" lang=\"{OverrideFile}\" /><system name=\"Other\" lang=\"missing.xml\" /></systems></server></rcoservers>"));
            File.WriteAllText(ConfigHelper.GetDataFile(OverrideFile),
                "<translation><list><item><key>login</key><en>Sign in</en><sv>Logga in här</sv></item><item><key>extra</key><en>Extra</en><sv>Extra</sv></item></list></translation>");
        }

        private (HttpStatusCode, JToken, HttpResponseMessage) Send(HttpMethod method, string url, object body = null)
        {
            var request = new HttpRequestMessage(method, url);
            if (body != null)
                request.Content = new StringContent(JToken.FromObject(body).ToString(), Encoding.UTF8, "application/json");
            HttpResponseMessage r = _f.Client.SendAsync(request).Result;
            string text = r.Content == null ? "" : r.Content.ReadAsStringAsync().Result;
            return (r.StatusCode, text.Length == 0 ? null : JToken.Parse(text), r);
        }

        private string Login(string user = "admin", int id = 1)
        {
            // Seeded operators have a password equal to their name.
            var (status, body) = _f.Get($"api/login?user={user}&password={user}&id={id}&system={_f.SystemName}&lang=sv");
            Assert.Equal(HttpStatusCode.OK, status);
            return Uri.EscapeDataString((string)body["accesstoken"]);
        }

        private static string TokenOf(int id, string system) =>
            Uri.EscapeDataString(SerializationHelper.ToBase64(SerializationHelper.ToJson(new Token { id = id, system = system, guid = Guid.NewGuid().ToString() })));

        private static void AssertError(HttpStatusCode expected, ErrorHelper.errorcode code, HttpStatusCode status, JToken body)
        {
            Assert.Equal(expected, status);
            Assert.Equal((int)code, (int)body["errorcode"]);
        }

        [Fact]
        public void System_list_keeps_the_configured_systems_the_server_reports()
        {
            var (status, body) = _f.Get("api/system");

            Assert.Equal(HttpStatusCode.OK, status);
            // Server 3 is online and offers only the configured system matching the fixture's
            // SystemName.
            JToken limited = body["servers"].Single(s => (int)s["id"] == 3);
            Assert.True((bool)limited["online"]);
            Assert.Equal(new[] { _f.SystemName }, limited["systems"].Select(s => (string)s["name"]));
        }

        [Fact]
        public void Login_by_post_gives_the_token_in_body_and_header_and_logout_ends_it()
        {
            // Logs on by POST to server 3 with the system written "DEMO" and English as language.
            var (status, body, response) = Send(HttpMethod.Post, "api/login", new Login { user = "admin", password = "admin", id = 3, system = "DEMO", lang = "en" });

            Assert.Equal(HttpStatusCode.OK, status);
            string token = (string)body["accesstoken"];
            // The same token is returned in the body and in the Access-Token response header.
            Assert.Equal(token, response.Headers.GetValues("Access-Token").Single());
            // The token decodes from base64 to JSON holding the server id and system as sent.
            JObject t = JObject.Parse(SerializationHelper.FromBase64(token));
            Assert.Equal(3, (int)t["id"]);
            Assert.Equal("DEMO", (string)t["system"]);
            Assert.Equal(HttpStatusCode.OK, _f.Get("api/department?accesstoken=" + Uri.EscapeDataString(token)).Item1);

            // Logout must answer within ten seconds, after which the same token is refused as
            // AccessTokenInvalid.
            var watch = Stopwatch.StartNew();
            Assert.Equal(HttpStatusCode.OK, _f.Get("api/logout?accesstoken=" + Uri.EscapeDataString(token)).Item1);
            Assert.True(watch.Elapsed < TimeSpan.FromSeconds(10), "logout took " + watch.Elapsed);
            var (after, error) = _f.Get("api/department?accesstoken=" + Uri.EscapeDataString(token));
            AssertError(HttpStatusCode.Unauthorized, ErrorHelper.errorcode.AccessTokenInvalid, after, error);
        }

        [Theory]
        [InlineData("admin", "wrong", 1, "Demo", "sv", HttpStatusCode.Unauthorized, ErrorHelper.errorcode.UserPasswordInvalid)]
        [InlineData("admin", "", 1, "Demo", "sv", HttpStatusCode.BadRequest, ErrorHelper.errorcode.InputInvalid)]
        [InlineData("admin", "admin", 3, "Nope", "sv", HttpStatusCode.BadRequest, ErrorHelper.errorcode.InputInvalid)] // SystemInvalid
        [InlineData("admin", "admin", 9, "Demo", "sv", HttpStatusCode.InternalServerError, ErrorHelper.errorcode.ServerConfigInvalid)]
        [InlineData("admin", "admin", 2, "Demo", "sv", HttpStatusCode.InternalServerError, ErrorHelper.errorcode.DbError)] // server down
        [InlineData("admin", "admin", 1, "Demo", "xx", HttpStatusCode.BadRequest, ErrorHelper.errorcode.QueryStringInvalid)]
        public void Login_refusals(string user, string password, int id, string system, string lang, HttpStatusCode expected, ErrorHelper.errorcode code)
        {
            // Each row gives one refusal: a wrong password, an empty password, an unknown system,
            // server id 9, server 2, and the language "xx".
            var (status, body) = _f.Get($"api/login?user={user}&password={password}&id={id}&system={system}&lang={lang}");

            AssertError(expected, code, status, body);
        }

        [Theory]
        [InlineData(3, "Demo", HttpStatusCode.OK, "Logga in här")] // the system's override file
        [InlineData(1, "Demo", HttpStatusCode.OK, "Logga in")] // no override named
        [InlineData(3, "Nope", HttpStatusCode.InternalServerError, null)] // system not in the list: TranslationConfigInvalid
        [InlineData(3, "Other", HttpStatusCode.InternalServerError, null)] // override file missing: TranslationConfigInvalid
        [InlineData(0, "Demo", HttpStatusCode.Unauthorized, null)] // incomplete token: AccessTokenInvalid
        public void Locale_puts_the_override_file_of_the_tokens_system_over_the_defaults(int id, string system, HttpStatusCode expected, string loginText)
        {
            // The token comes from TokenOf, so no login is needed. The server id and system it
            // carries choose which override translation file, if any, is applied over the
            // defaults.
            var (status, body) = _f.Get("api/locale?lang=sv&accesstoken=" + TokenOf(id, system));

            Assert.Equal(expected, status);
            if (loginText != null)
            {
                Assert.Equal(loginText, (string)body["login"]);
                Assert.Equal("Logga ut", (string)body["logout"]);
                // The "extra" key exists only in the override file, so it is "Extra" for server 3
                // and absent for server 1.
                Assert.Equal(id == 3 ? "Extra" : null, (string)body["extra"]);
            }
            else
                Assert.Equal(id == 0 ? (int)ErrorHelper.errorcode.AccessTokenInvalid : (int)ErrorHelper.errorcode.TranslationConfigInvalid, (int)body["errorcode"]);
        }

        [Theory]
        [InlineData("", "Log in")] // Get(): English
        [InlineData("?repLang=SV", "Logga in")]
        public void RcardLanguage_gives_the_texts_of_the_asked_language_else_english(string query, string loginText)
        {
            // No token is sent; repLang picks the language and its absence gives English.
            var (status, body) = _f.Get("api/rcardlanguage" + query);

            Assert.Equal(HttpStatusCode.OK, status);
            Assert.Equal(loginText, (string)body["login"]);
        }

        [Theory]
        [InlineData("admin", true)]
        [InlineData("viewer", false)]
        public void Settings_give_system_switches_and_the_operators_rights(string user, bool rights)
        {
            // Admin sees bookings and messages and viewer does not, while both may see users. The
            // system switches are the same for both.
            var (status, body) = _f.Get("api/settings?accesstoken=" + Login(user));

            Assert.Equal(HttpStatusCode.OK, status);
            Assert.Equal(rights, (bool)body["operatorsettings"]["canseebookings"]);
            Assert.Equal(rights, (bool)body["operatorsettings"]["canseemessages"]);
            Assert.True((bool)body["operatorsettings"]["canseeusers"]);
            Assert.True((bool)body["systemsettings"]["elsdebactive"]);
            Assert.False((bool)body["systemsettings"]["agentryphone"]);
        }

        [Theory]
        [InlineData("api/department")]
        [InlineData("api/department/1")]
        public void A_missing_or_unknown_session_token_is_refused(string url)
        {
            // First with no token at all, then with a well-formed token that no login created;
            // both give AccessTokenInvalid.
            var (status, body) = _f.Get(url);
            AssertError(HttpStatusCode.Unauthorized, ErrorHelper.errorcode.AccessTokenInvalid, status, body);

            (status, body) = _f.Get(url + "?accesstoken=" + TokenOf(1, _f.SystemName));
            AssertError(HttpStatusCode.Unauthorized, ErrorHelper.errorcode.AccessTokenInvalid, status, body);
        }

        [Fact]
        public void Templates_form_a_tree_of_user_templates_with_their_card_templates()
        {
            string token = Login();
            var (status, body) = _f.Get("api/template?accesstoken=" + token);

            Assert.Equal(HttpStatusCode.OK, status);
            // The top level holds user template 1 and a group with id 0. Template 1's children are
            // 2 and 4, and group 0's child is 5.
            JToken user = body["templates"].Single(t => (int)t["id"] == 1), misc = body["templates"].Single(t => (int)t["id"] == 0);
            Assert.Equal(new[] { 2, 4 }, user["templates"].Select(t => (int)t["id"]));
            JToken booking = user["templates"][1]; // under the booking template 3 (CardGroupType from its Field3)
            // hasbooking, cardgrouptype and cardtype are each 1.
            Assert.Equal(new[] { 1, 1, 1 }, new[] { (int)booking["hasbooking"], (int)booking["cardgrouptype"], (int)booking["cardtype"] });
            Assert.Equal(new[] { 5 }, misc["templates"].Select(t => (int)t["id"]));

            (status, body) = _f.Get("api/template/1?accesstoken=" + token);
            Assert.Equal("Lagenhet", (string)body["name"]);
            (status, body) = _f.Get("api/template/99?accesstoken=" + token);
            // An unknown template id gives NotFound with ObjectNotExists.
            AssertError(HttpStatusCode.NotFound, ErrorHelper.errorcode.ObjectNotExists, status, body);
        }

        [Theory]
        [InlineData("api/department?count=true", "departments", "departmentname", "Hus A,Hus B", 2)]
        [InlineData("api/department?filter=DepartmentName:'Hus B'", "departments", "departmentname", "Hus B", null)]
        [InlineData("api/usergroup?count=true&limit=1", "usergroups", "groupname", "Boende", 2)]
        [InlineData("api/floor?count=true", "floors", "floorname", "Plan 1,Plan 2", 2)]
        [InlineData("api/connection?count=true", "connections", "name", "Centralenhet 1", 1)]
        [InlineData("api/unit?filter=Type:'1'&order=-Name", "units", "name", "Tvattstuga,Entre", null)]
        [InlineData("api/unit?filter=Type:'1'&order=Type, -Name", "units", "name", "Tvattstuga,Entre", null)]
        [InlineData("api/rasystem?count=true", "rasystems", "name", "Demo", 1)]
        public void Reference_lists(string url, string list, string field, string expected, int? count)
        {
            // Each URL already has a query, so the token is appended with "&". Where count=true is
            // absent the count is null. limit=1 lists one user group while the count stays 2.
            var (status, body) = _f.Get(url + "&accesstoken=" + Login());

            Assert.Equal(HttpStatusCode.OK, status);
            Assert.Equal(expected, string.Join(",", body[list].Select(x => (string)x[field])));
            Assert.Equal(count, (int?)body["count"]);
        }

        [Theory]
        [InlineData("api/department/2", "departmentname", "Hus B")]
        [InlineData("api/usergroup/1", "groupname", "Boende")]
        [InlineData("api/connection/1", "name", "Centralenhet 1")]
        [InlineData("api/department/99", null, null)]
        [InlineData("api/usergroup/99", null, null)]
        [InlineData("api/connection/99", null, null)]
        public void Reference_items_by_id(string url, string field, string expected)
        {
            // These URLs have no query yet, so the token starts one with "?".
            var (status, body) = _f.Get(url + "?accesstoken=" + Login());

            if (field == null)
                AssertError(HttpStatusCode.NotFound, ErrorHelper.errorcode.ObjectNotExists, status, body);
            else
                Assert.Equal(expected, (string)body[field]);
        }

        [Fact]
        public void UserGroup_patch_saves_the_name_only_against_the_current_stamp()
        {
            // Reads the group's current RaStamp before any PATCH.
            string token = Login(), url = "api/usergroup/2?accesstoken=" + token;
            string stamp = (string)_f.Get(url).Item2["rastamp"];

            // A 101-character name fails validation with BadRequest and the group is not saved.
            var (status, body, _) = Send(new HttpMethod("PATCH"), url, new { groupname = new string('x', 101), rastamp = stamp });
            AssertError(HttpStatusCode.BadRequest, ErrorHelper.errorcode.ValidationFailed, status, body);
            (status, body, _) = Send(new HttpMethod("PATCH"), url, new { groupname = "Personal B", rastamp = stamp });
            Assert.Equal(HttpStatusCode.OK, status);
            Assert.Equal("Personal B", (string)body["groupname"]);
            Assert.NotEqual(stamp, (string)body["rastamp"]);
            Assert.Equal("Personal B", (string)_f.Get(url).Item2["groupname"]);

            (status, body, _) = Send(new HttpMethod("PATCH"), url, new { groupname = "Personal C", rastamp = stamp }); // stale stamp
            AssertError(HttpStatusCode.Conflict, ErrorHelper.errorcode.TimeStampInvalid, status, body);
            (status, body, _) = Send(new HttpMethod("PATCH"), url, new { groupname = "Personal C" }); // no stamp
            AssertError(HttpStatusCode.Conflict, ErrorHelper.errorcode.TimeStampInvalid, status, body);
        }
    }
}
