/*
 * Drives the user, apartment and debit endpoints over HTTP against seeded data. Send appends a
 * cached admin token and posts raw JSON strings; these are written with single quotes, which the
 * JSON reader accepts. Ok adds a check for status 200, with the method, URL and body in the
 * failure message. CreateUser makes a fresh apartment from user template 1, giving each test its
 * own user, although seeded users 1 and 3 are also read or deleted. One test rewrites the server
 * list file and restores it afterwards.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json.Linq;
using Xunit;

namespace WebAppELS.Tests
{
    /// <summary>Users and apartments (list, template, copy, edit, validate, delete, tenant change) and debit billing.</summary>
    public class UserAndDebitTests : IClassFixture<WebAppFixture>
    {
        /// <summary>
        /// Static, so the login survives across test instances. It is replaced when a different
        /// fixture arrives, because a token belongs to one fixture.
        /// </summary>
        private static Tuple<WebAppFixture, string> _login; // one login per fixture (stand-in)
        private readonly WebAppFixture _f;
        private readonly string _token;

        public UserAndDebitTests(WebAppFixture f)
        {
            _f = f;
            if (_login == null || _login.Item1 != f)
                _login = Tuple.Create(f, (string)f.Get($"api/login?user=admin&password=admin&id=1&system={f.SystemName}&lang=sv").Item2["accesstoken"]);
            _token = _login.Item2;
        }

        private (HttpStatusCode, JToken) Send(string method, string url, string body = null)
        {
            // The token is escaped and joined with & or ?, depending on whether the URL already
            // has a query.
            var req = new HttpRequestMessage(new HttpMethod(method), url + (url.Contains("?") ? "&" : "?") + "accesstoken=" + Uri.EscapeDataString(_token));
            if (body != null)
                req.Content = new StringContent(body, Encoding.UTF8, "application/json");
            // Blocks on .Result so the tests stay synchronous. An empty response body gives null.
            HttpResponseMessage r = _f.Client.SendAsync(req).Result;
            string s = r.Content == null ? "" : r.Content.ReadAsStringAsync().Result;
            return (r.StatusCode, s.Length == 0 ? null : JToken.Parse(s));
        }

        private JToken Ok(string method, string url, string body = null)
        {
            var (status, json) = Send(method, url, body);
            // The failure message shows method, URL, status code and body, so a refused call
            // explains itself.
            Assert.True(status == HttpStatusCode.OK, $"{method} {url}: {(int)status} {json}");
            return json;
        }

        // A new apartment from user template 1 (price list 1: a camping period is opened), with both template cards.
        private int CreateUser(string lastName) => (int)Ok("POST", "api/template/1/user",
            $"{{'Id':1,'LastName':'{lastName}','FirstName':'T','Cards':[{{'Id':2,'CardIdentity':'{lastName}1'}},{{'Id':4,'CardIdentity':'{lastName}2'}}]}}")["id"];

        [Fact]
        public void Users_are_listed_counted_searched_by_card_and_read()
        {
            // Filters are written as Field:'value'. include=Cards nests each user's cards in the
            // response.
            JToken list = Ok("GET", "api/user?filter=LastName:'1001'&include=Cards&count=true");
            Assert.Equal(1, (int)list["count"]);
            Assert.Equal("00001001", (string)list["users"][0]["cards"][0]["cardidentity"]);
            Assert.Equal(1, (int)Ok("GET", "api/user/count?filter=LastName:'1002'")["count"]);
            JToken found = Ok("GET", "api/user/card?filter=CardIdentity:'00001002'&count=true");
            Assert.Equal(2, (int)Assert.Single(found["users"])["id"]);
            JToken anna = Ok("GET", "api/user/1");
            Assert.Equal("Anna", (string)anna["firstname"]);
            // webaccess is stored as AllowBooking, which comes out as 0.
            Assert.Equal(0, (int?)anna["webaccess"]); // as stored: AllowBooking
        }

        [Theory]
        [InlineData("GET", "api/user/99", true, HttpStatusCode.NotFound, 7)]
        [InlineData("GET", "api/user?filter=Nope:'1'", true, HttpStatusCode.BadRequest, 3)]
        [InlineData("GET", "api/user?filter=LastName:'10*1'", true, HttpStatusCode.BadRequest, 3)] // an asterisk only inside
        [InlineData("GET", "api/user/card?filter=Nope:'1'", true, HttpStatusCode.BadRequest, 3)]
        [InlineData("GET", "api/user/1", false, HttpStatusCode.Unauthorized, 1)]
        [InlineData("DELETE", "api/user/99", true, HttpStatusCode.NotFound, 7)]
        [InlineData("POST", "api/user/1/createcopy", true, HttpStatusCode.BadRequest, 3)] // no lang
        [InlineData("GET", "api/template/99/user", true, HttpStatusCode.NotFound, 7)]
        [InlineData("GET", "api/user/1/period/999", true, HttpStatusCode.NotFound, 7)]
        [InlineData("GET", "api/user/99/balance", true, HttpStatusCode.NotFound, 7)]
        public void Bad_requests_give_the_error_the_code_names(string method, string url, bool withToken, HttpStatusCode status, int errorcode)
        {
            // Without a token the call goes through _f.Get and must be refused with 401 and
            // errorcode 1.
            var (s, json) = withToken ? Send(method, url) : _f.Get(url);
            Assert.Equal(status, s);
            Assert.Equal(errorcode, (int)json["errorcode"]);
        }

        [Fact]
        public void Template_prefills_a_user_and_creates_it_with_cards_card_group_and_camping_period()
        {
            // The template brings department, cards 2 and 4, and card booking.
            JToken pre = Ok("GET", "api/template/1/user?include=department");
            Assert.Equal("Hus A", (string)pre["department"]["departmentname"]);
            Assert.Equal(new[] { 2, 4 }, pre["cards"].Select(c => (int)c["id"]));
            Assert.True((bool)pre["hascardbooking"]);

            // The created user gets both template cards with identities from CreateUser, debit, an
            // opened period and a card group named "Bokning".
            int id = CreateUser("5001");
            JToken user = Ok("GET", $"api/user/{id}?include=Cards");
            Assert.Equal(new[] { "50011", "50012" }, user["cards"].Select(c => (string)c["cardidentity"]).OrderBy(x => x));
            Assert.True((bool)user["hasdebit"]);
            Assert.True((int)user["periodid"] > 0);
            Assert.Equal("Bokning", (string)Ok("GET", $"api/cardgroup/{id}")["cardgroupname"]);

            // Reusing seed user 1's apartment name is refused, with lastname as the first rejected
            // field.
            var (status, dup) = Send("POST", "api/template/1/user", "{'Id':1,'LastName':'1001'}"); // user 1's name, as the template's id
            Assert.Equal(HttpStatusCode.BadRequest, status);
            Assert.Equal("lastname", (string)dup["reject"][0]["name"]);
        }

        [Fact]
        public void Copy_clones_cards_and_card_group_and_names_the_copy()
        {
            int id = CreateUser("5101");
            // With lang=sv and no body, the copy is named "<name> (Copy)" and gets cards without
            // identities and a card group of its own. A body LastName names the copy instead.
            JToken copy = Ok("POST", $"api/user/{id}/createcopy?lang=sv");
            Assert.Equal("5101 (Copy)", (string)copy["lastname"]);
            JToken cards = Ok("GET", $"api/user/{copy["id"]}?include=Cards")["cards"];
            Assert.Equal(2, cards.Count());
            Assert.All(cards, c => Assert.Equal("", (string)c["cardidentity"]));
            Assert.NotEqual((int)Ok("GET", $"api/cardgroup/{id}")["id"], (int)Ok("GET", $"api/cardgroup/{copy["id"]}")["id"]);
            Assert.Equal("5102", (string)Ok("POST", $"api/user/{id}/createcopy?lang=sv", "{'LastName':'5102'}")["lastname"]);
        }

        [Theory]
        [InlineData("5201", "{'FirstName':'Nisse'}", HttpStatusCode.OK, null)]
        [InlineData("5202", "{'FirstName':'Nisse','RaStamp':'/00000000000000000-000000'}", HttpStatusCode.Conflict, null)]
        [InlineData("5203", "{'Email':'no-at-sign'}", HttpStatusCode.BadRequest, "email")]
        [InlineData("5204", "{'LastName':'1001'}", HttpStatusCode.BadRequest, "lastname")]
        public void Patch_edits_a_user_with_its_current_stamp_and_the_field_rules(string name, string patch, HttpStatusCode status, string rejected)
        {
            // A fresh user for each case, so the edits do not collide.
            int id = CreateUser(name);
            JObject body = JObject.Parse(patch);
            // The current stamp is added only when the case brings none. The 5202 case sends its
            // own stamp and must get Conflict.
            if (body["RaStamp"] == null)
                body["RaStamp"] = Ok("GET", $"api/user/{id}")["rastamp"];
            var (s, json) = Send("PATCH", $"api/user/{id}", body.ToString());
            Assert.Equal(status, s);
            if (status == HttpStatusCode.OK)
                Assert.Equal("Nisse", (string)json["firstname"]);
            if (rejected != null)
                Assert.Equal(rejected, (string)json["reject"][0]["name"]);
        }

        [Theory]
        [InlineData("{'LastName':'1001','Type':1}", false, "lastname")] // an apartment name in use
        [InlineData("{'LastName':'1001','Type':0}", true, null)] // only apartments must be unique
        [InlineData("{'LastName':'9999','Email':'x','Type':1}", false, "email")]
        public void Validate_reports_field_rules_and_apartment_names_in_use(string user, bool valid, string rejected)
        {
            // Validation answers 200 with isvalid and rejectlist. The name check applies only to
            // Type 1, so the same name passes with Type 0.
            JToken r = Ok("POST", "api/user/validate", user);
            Assert.Equal(valid, (bool)r["isvalid"]);
            if (rejected != null)
                Assert.Equal(rejected, (string)r["rejectlist"][0]["name"]);
        }

        [Theory]
        [InlineData(null, "1001")]
        [InlineData("autostep=1", "1003")] // 1002 is taken
        public void LastName_suggests_the_next_free_name_when_the_system_steps_names(string settings, string expected)
        {
            // Reads the server list file so it can be restored unchanged.
            string file = ConfigHelper.GetDataFile(ConfigHelper.ServerListFile), list = File.ReadAllText(file);
            try
            {
                if (settings != null)
                    File.WriteAllText(file, list.Replace("<server id=\"1\"", $"<server id=\"1\" settings=\"{settings}\""));
                Assert.Equal(expected, (string)Ok("GET", "api/user/1/lastname")["lastname"]);
            }
            finally
            {
                // Restores the file in finally, so later tests see the original settings even if
                // the assert fails.
                File.WriteAllText(file, list);
            }
        }

        [Fact]
        public void Delete_removes_the_user_with_its_cards_card_group_and_debit_rows()
        {
            int id = CreateUser("5301");
            // A loaded balance gives the user debit rows, which delete must remove as well.
            Ok("POST", $"api/user/{id}/loadbalance", "{'Amount':10}");
            int cardId = (int)Ok("GET", $"api/user/{id}?include=Cards")["cards"][0]["id"];
            Assert.Equal(id, (int)Ok("DELETE", $"api/user/{id}")["id"]);
            Assert.Equal(HttpStatusCode.NotFound, Send("GET", $"api/user/{id}").Item1);
            Assert.Equal(HttpStatusCode.NotFound, Send("GET", $"api/cardgroup/{id}").Item1);
            Assert.Equal(HttpStatusCode.NotFound, Send("GET", $"api/card/{cardId}").Item1);
            // The user's periods come back as an empty list, not as NotFound.
            Assert.Empty(Ok("GET", $"api/user/{id}/periods"));
        }

        [Fact]
        public void Delete_cancels_the_users_sent_bookings_on_every_unit()
        {
            // Seed user 3 has sent bookings on unit 12 and then on unit 1 (object 1, 20300304, slot 0).
            const string day = "api/booking/1/start/20300304/end/20300304";
            // Seed booking 2 holds slot 0 on 20300304 before the delete.
            Assert.Equal(2, (int)Ok("GET", day)["scheduledays"][0]["scheduleslots"][0]["bookid"]);

            Ok("DELETE", "api/user/3");

            // Deleting user 3 frees the slot, so its bookid becomes a JSON null.
            Assert.Equal(JTokenType.Null, Ok("GET", day)["scheduledays"][0]["scheduleslots"][0]["bookid"].Type);
        }

        [Fact]
        public void Move_out_later_and_move_in_are_pending_and_both_can_be_undone()
        {
            int id = CreateUser("5401");
            // An end date in the future makes the move-out pending, with status 1.
            Assert.Equal(1, (int)Ok("POST", "api/user/moveout", $"{{'MoveOut':{{'Id':{id},'EndDate':'20991230'}}}}")["status"]);
            // The move-in returns the parent with include=Child. The child is pending with status
            // 3 and points back through fkparent.
            JToken parent = Ok("POST", "api/user/movein?include=Child", $"{{'MoveIn':{{'Id':{id},'StartDate':'20991231','FirstName':'Ny'}}}}");
            JToken child = parent["child"];
            Assert.Equal(3, (int)child["status"]);
            Assert.Equal(id, (int)child["fkparent"]);

            // Undoing the move-in deletes the child and clears the parent's fkchild.
            parent = Ok("POST", $"api/user/{child["id"]}/undomovein");
            Assert.Equal(JTokenType.Null, parent["fkchild"].Type);
            Assert.Equal(HttpStatusCode.NotFound, Send("GET", $"api/user/{child["id"]}").Item1);
            // Undoing the move-out returns status 0 and an empty end date.
            JToken back = Ok("POST", $"api/user/{id}/undomoveout");
            Assert.Equal(0, (int)back["status"]);
            Assert.Equal("", (string)back["enddate"]);
        }

        [Fact]
        public void Move_with_a_past_end_checks_out_at_once_and_a_move_in_today_activates_the_new_tenant()
        {
            int id = CreateUser("5501");
            int cardId = (int)Ok("GET", $"api/user/{id}?include=Cards")["cards"][0]["id"];
            string today = DateTime.Now.ToString("yyyyMMdd");
            // The end date 20200101 is in the past, so the old tenant is checked out at once. A
            // start date of today makes the new tenant active, with status 0.
            JToken incoming = Ok("POST", "api/user/move",
                $"{{'MoveOut':{{'Id':{id},'EndDate':'20200101'}},'MoveIn':{{'Id':{id},'StartDate':'{today}','FirstName':'Ny','Cards':[{{'Id':{cardId}}}]}}}}");
            Assert.Equal(0, (int)incoming["status"]);
            Assert.Equal(id, (int)incoming["fkparent"]);
            // Only the one card listed in MoveIn goes to the new tenant.
            Assert.Single(Ok("GET", $"api/user/{incoming["id"]}?include=Cards")["cards"]);
            // The old user ends with status 4 and its one period in state 3.
            Assert.Equal(4, (int)Ok("GET", $"api/user/{id}")["status"]);
            Assert.Equal(3, (int)Assert.Single(Ok("GET", $"api/user/{id}/periods"))["state"]); // checked out
        }

        [Theory]
        [InlineData("api/user/movein", "{'MoveIn':{'Id':1,'StartDate':'20991231'}}", HttpStatusCode.BadRequest)] // 1 is not moving out
        [InlineData("api/user/moveout", "{'MoveOut':{'Id':1,'EndDate':'2099'}}", HttpStatusCode.BadRequest)]
        [InlineData("api/user/move", "{'MoveOut':{'Id':1,'EndDate':'20991231'}}", HttpStatusCode.BadRequest)]
        [InlineData("api/user/1/undomovein", null, HttpStatusCode.NotFound)]
        [InlineData("api/user/1/undomoveout", null, HttpStatusCode.NotFound)]
        public void Tenant_changes_refuse_users_in_the_wrong_state_and_bad_input(string url, string body, HttpStatusCode status)
        {
            // Each case must be refused and must leave user 1 at status 0.
            Assert.Equal(status, Send("POST", url, body).Item1);
            Assert.Equal(0, (int)Ok("GET", "api/user/1")["status"]);
        }

        [Fact]
        public void Loaded_balance_and_posted_transaction_show_in_balance_period_and_transactions()
        {
            int id = CreateUser("5601");
            // The debit call reports in "second" whether the user has debit; a templated user
            // does.
            Assert.True((bool)Ok("GET", $"api/user/{id}/debit")["second"]);
            Assert.Equal("Insattning", (string)Ok("POST", $"api/user/{id}/loadbalance", "{'Amount':100,'Text':'Insattning'}")["text"]);
            // The transaction of 30 is stored as -30 against the 100 loaded, so the balance is 100
            // - 30 = 70.
            Ok("POST", $"api/user/{id}/createtransaction", "{'Amount':30,'Text':'Tvatt','Time':'20240102120000'}");

            JToken balance = Ok("GET", $"api/user/{id}/balance");
            Assert.Equal(70.0, (double)balance["second"]);
            // "third" holds the time of the last transaction.
            Assert.Equal("20240102120000", (string)balance["third"]);
            JToken period = Assert.Single(Ok("GET", $"api/user/{id}/periods"));
            Assert.Equal(1, (int)period["state"]);
            // The single period is open, in state 1, and is also the user's only camping debit.
            Assert.Equal((int)period["id"], (int)Assert.Single(Ok("GET", $"api/user/{id}/campingdebit"))["id"]);
            Assert.Equal(id, (int)Ok("GET", $"api/user/{id}/period/{period["id"]}")["fkuser"]);
            JToken transactions = Ok("GET", $"api/user/{id}/period/{period["id"]}/transactions");
            Assert.Equal(new[] { 100.0, -30.0 }, transactions.Select(t => (double)t["amount"]));
        }

        [Theory]
        [InlineData("loadbalance", HttpStatusCode.NotFound)]
        [InlineData("createtransaction", HttpStatusCode.InternalServerError)] // DbError
        public void Billing_an_unknown_user_fails(string action, HttpStatusCode status)
        {
            // Loading money for an unknown user gives 404, while posting a transaction fails in
            // the database with 500.
            Assert.Equal(status, Send("POST", $"api/user/99/{action}", "{'Amount':5}").Item1);
            // The unknown user has no debit, so "second" is false.
            Assert.False((bool)Ok("GET", "api/user/99/debit")["second"]);
        }
    }
}
