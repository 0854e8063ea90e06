/*
 * Drives the card, card group and booking endpoints over HTTP with the fixture's client, against
 * seeded ids. Send serializes a body to JSON, blocks on the response and parses any returned body.
 * Call appends an access token, which is cached per fixture so login runs once for each fixture.
 * All tests in the class share one fixture, and several of them change its data by creating,
 * patching, booking and deleting.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json.Linq;
using Xunit;

namespace WebAppELS.Tests
{
    /// <summary>
    /// Extension helper, so a fixture can send any verb with an optional JSON body.
    /// </summary>
    internal static class CardAndBookingHttp
    {
        public static (HttpStatusCode, JToken) Send(this WebAppFixture f, HttpMethod method, string url, object body = null)
        {
            // The URL is sent as given; adding the access token is up to the caller.
            var req = new HttpRequestMessage(method, url);
            if (body != null)
                req.Content = new StringContent(JToken.FromObject(body).ToString(), Encoding.UTF8, "application/json");
            // .Result blocks until the response arrives, which keeps the tests synchronous.
            HttpResponseMessage r = f.Client.SendAsync(req).Result;
            string text = r.Content == null ? "" : r.Content.ReadAsStringAsync().Result;
            // An empty body gives null rather than a parse error. Callers that index into Item2
            // therefore need a response with a body.
            return (r.StatusCode, text.Length == 0 ? null : JToken.Parse(text));
        }
    }

    /// <summary>Cards, card groups and shared-facility bookings, through the real WebApiConfig against the stand-in (seed ids).</summary>
    public class CardAndBookingTests : IClassFixture<WebAppFixture>
    {
        private readonly WebAppFixture _f;
        private readonly string _t;

        public CardAndBookingTests(WebAppFixture f)
        {
            _f = f;
            // GetValue runs the login lambda only when this fixture has no entry yet. The stored
            // value is the escaped token already prefixed with "accesstoken=", ready to append to
            // a query.
            _t = Tokens.GetValue(f, x => "accesstoken=" + Uri.EscapeDataString((string)x.Get($"api/login?user=admin&password=admin&id=1&system={x.SystemName}&lang=sv").Item2["accesstoken"]));
        }

        // One login per fixture (its stand-in).
        private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<WebAppFixture, string> Tokens = new System.Runtime.CompilerServices.ConditionalWeakTable<WebAppFixture, string>();

        /// <summary>
        /// The token is joined with &amp; when the URL already has a query and with ? otherwise.
        /// For example, "api/card/2" becomes "api/card/2?accesstoken=…".
        /// </summary>
        private (HttpStatusCode, JToken) Call(string method, string url, object body = null) =>
            _f.Send(new HttpMethod(method), url + (url.Contains("?") ? "&" : "?") + _t, body);

        /// <summary>
        /// Compares the errorcode field of the body with the numeric value of the enum member.
        /// </summary>
        private static void AssertError(ErrorHelper.errorcode code, (HttpStatusCode, JToken) r) =>
            Assert.Equal((int)code, (int)r.Item2["errorcode"]);

        [Fact]
        public void Cards_are_listed_with_count_and_viewed_one_by_one()
        {
            var (status, list) = Call("GET", "api/card?count=true");
            Assert.Equal(HttpStatusCode.OK, status);
            // The reported count must equal the number of cards actually returned.
            Assert.Equal((long)list["count"], list["cards"].Count());

            var (_, card) = Call("GET", "api/card/2");
            Assert.Equal("00001002", (string)card["cardidentity"]);
            Assert.True((bool)card["showregister"]);
            Assert.False((bool)card["isblocked"]);

            AssertError(ErrorHelper.errorcode.ObjectNotExists, Call("GET", "api/card/999"));
            // Goes through _f.Get, not Call, so only the made-up token is sent and the request
            // must be refused as an invalid token.
            AssertError(ErrorHelper.errorcode.AccessTokenInvalid, _f.Get("api/card?accesstoken=bm9wZQ=="));
        }

        [Fact]
        public void A_card_from_a_template_can_be_edited_copied_and_deleted()
        {
            // Card template 4 hangs under the booking template: the user's own card group is reused.
            var (status, card) = Call("POST", "api/template/4/user/1/createcard", new { });
            Assert.Equal(HttpStatusCode.OK, status);
            int id = (int)card["id"];
            Assert.Equal(1, (int)card["fkbookcardgroup"]);
            Assert.False((bool)card["showregister"]); // the user's first card keeps the register

            // Editing needs the card's current rastamp. The response returns the edited fields.
            var (_, patched) = Call("PATCH", $"api/card/{id}", new { Name = "Ny tagg", CardIdentity = "00009999", RaStamp = (string)card["rastamp"] });
            Assert.Equal("Ny tagg", (string)patched["name"]);
            Assert.Equal("00009999", (string)patched["cardidentity"]);

            // copytouser takes no body; the response gives the new card's id, which is read back
            // in full.
            var (_, copy) = Call("POST", $"api/card/{id}/copytouser/2");
            var (_, copied) = Call("GET", $"api/card/{(int)copy["id"]}");
            Assert.Equal(2, (int)copied["fkusernumber"]);
            Assert.Equal("", (string)copied["cardidentity"]);
            Assert.Equal(0, (int)copied["fkbookcardgroup"]); // the copy leaves the source card's group

            // Delete returns the id it removed, and a later read of that id gives ObjectNotExists.
            Assert.Equal((int)copy["id"], (int)Call("DELETE", $"api/card/{(int)copy["id"]}").Item2["id"]);
            AssertError(ErrorHelper.errorcode.ObjectNotExists, Call("GET", $"api/card/{(int)copy["id"]}"));
            // Deleting a card that is not in the register leaves the owner's register card as it was.
            Assert.True((bool)Call("GET", "api/card/2").Item2["showregister"]);
        }

        [Theory]
        [InlineData(5, HttpStatusCode.OK)]        // a card template of its own: no card group
        [InlineData(1, HttpStatusCode.NotFound)]  // a user template, not a card template
        public void Createcard_takes_only_card_templates(int templateId, HttpStatusCode expected)
        {
            // Template 5 succeeds without a card group, while template 1 is refused as a missing
            // object.
            var (status, body) = Call("POST", $"api/template/{templateId}/user/2/createcard", new { });

            Assert.Equal(expected, status);
            if (expected == HttpStatusCode.OK)
                Assert.Equal(0, (int)body["fkbookcardgroup"]);
            else
                AssertError(ErrorHelper.errorcode.ObjectNotExists, (status, body));
        }

        [Theory]
        [InlineData("stale", null, HttpStatusCode.Conflict)]
        [InlineData("", null, HttpStatusCode.Conflict)] // no stamp in the body
        [InlineData(null, "00001001", HttpStatusCode.BadRequest)] // card 1 belongs to another user
        public void Patch_refuses_a_stale_stamp_and_an_identity_held_by_another_user(string stamp, string identity, HttpStatusCode expected)
        {
            // Card 2's current rastamp is read first, for the cases that send it.
            var (_, card) = Call("GET", "api/card/2");
            var body = new JObject();
            // stamp "" leaves RaStamp out, "stale" is sent as it is, and null sends the current
            // stamp. In the identity case the stamp is therefore valid, and only the identity can
            // cause the BadRequest.
            if (stamp != "")
                body["RaStamp"] = stamp ?? (string)card["rastamp"];
            if (identity != null)
                body["CardIdentity"] = identity;

            var (status, error) = Call("PATCH", "api/card/2", body);

            Assert.Equal(expected, status);
            // The refused identity comes back as the first entry of reject, with the NotUnique
            // code.
            if (identity != null)
                Assert.Equal((int)ErrorHelper.rejectcode.NotUnique, (int)error["reject"][0]["code"]);
        }

        [Fact]
        public void A_card_without_a_user_takes_a_new_identity()
        {
            var (_, card) = Call("GET", "api/card/3"); // seed card 3 has no user

            // Card 3 has no user, so the identity check against other users' cards does not stop
            // this edit.
            var (status, patched) = Call("PATCH", "api/card/3", new { CardIdentity = "00003003", RaStamp = (string)card["rastamp"] });

            Assert.Equal(HttpStatusCode.OK, status);
            Assert.Equal("00003003", (string)patched["cardidentity"]);
        }

        [Theory]
        [InlineData("validate/phoneshort", "{'PhoneShort':'1234567'}", "phoneshort", ErrorHelper.rejectcode.TooBig)]
        [InlineData("validate/cardidentity", "{'CardIdentity':'00001001'}", "cardidentity", ErrorHelper.rejectcode.NotUnique)]
        [InlineData("validate", "{'Name':'X','Type':1,'CardIdentity':'abc'}", "cardidentity", ErrorHelper.rejectcode.Invalid)]
        [InlineData("validate", "{'Name':'X','Type':1,'CardIdentity':'00007777'}", null, null)]
        public void Card_input_is_validated(string path, string card, string field, ErrorHelper.rejectcode? code)
        {
            // Every validation path answers 200. The outcome is in isvalid and rejectlist, whose
            // field names are lower case here.
            var (status, result) = Call("POST", "api/card/" + path, JObject.Parse(card));

            Assert.Equal(HttpStatusCode.OK, status);
            Assert.Equal(field == null, (bool)result["isvalid"]);
            if (field != null)
            {
                Assert.Equal(field, (string)result["rejectlist"][0]["name"]);
                Assert.Equal((int)code, (int)result["rejectlist"][0]["code"]);
            }
        }

        [Fact]
        public void Validatelist_flags_a_phoneshort_that_prefixes_another_in_the_batch()
        {
            // Type 4 cards with short numbers "12" and "123". "12" is a prefix of "123", so the
            // card with RefId 7 is flagged and the other passes.
            var cards = new[] { new { Name = "A", Type = 4, PhoneShort = "12", CardIdentity = "", RefId = 7 }, new { Name = "B", Type = 4, PhoneShort = "123", CardIdentity = "", RefId = 8 } };

            var (_, body) = Call("POST", "api/card/validatelist", new { Cards = cards });

            // Results follow the order of the cards sent, each tagged with its RefId. Here the
            // rejected field is named "PhoneShort", in its original case.
            JToken first = body["results"][0], second = body["results"][1];
            Assert.Equal(7, (int)first["refid"]);
            Assert.False((bool)first["isvalid"]);
            Assert.Equal("PhoneShort", (string)first["rejectlist"][0]["name"]);
            Assert.True((bool)second["isvalid"]);
        }

        [Fact]
        public void Validatelist_flags_a_card_identity_that_another_card_in_the_batch_carries()
        {
            // Two cards with the same identity in one batch: each one is flagged, not only the
            // second.
            var cards = new[] { new { Name = "A", Type = 1, PhoneShort = "", CardIdentity = "00005555", RefId = 7 }, new { Name = "B", Type = 1, PhoneShort = "", CardIdentity = "00005555", RefId = 8 } };

            var (_, body) = Call("POST", "api/card/validatelist", new { Cards = cards });

            // Assert.All checks every result in the batch.
            Assert.All(body["results"], r => Assert.Equal("CardIdentity", (string)r["rejectlist"][0]["name"]));
        }

        [Fact]
        public void A_users_card_group_is_listed_viewed_edited_and_deleted()
        {
            var (_, list) = Call("GET", "api/cardgroup?count=true");
            Assert.Equal((long)list["count"], list["cardgroups"].Count());

            // This read takes a user id, while the PATCH and DELETE below take the group's own id
            // from the response.
            var (_, group) = Call("GET", "api/cardgroup/2"); // by user id
            Assert.Equal("1002", (string)group["cardgroupname"]);

            var (_, patched) = Call("PATCH", $"api/cardgroup/{(int)group["id"]}", new { Name = "Grupp B", ShowBooked = true, RaStamp = (string)group["rastamp"] });
            Assert.Equal("Grupp B", (string)patched["name"]);
            Assert.True((bool)patched["showbooked"]);

            Assert.Equal((int)group["id"], (int)Call("DELETE", $"api/cardgroup/{(int)group["id"]}").Item2["id"]);
            // After deleting, the user's group is gone, so any later test reading user 2's group
            // sees ObjectNotExists.
            AssertError(ErrorHelper.errorcode.ObjectNotExists, Call("GET", "api/cardgroup/2"));
        }

        [Fact]
        public void Bookable_objects_and_the_users_who_can_book_are_listed()
        {
            var (_, objects) = Call("GET", "api/booking");
            JToken selection = Assert.Single(objects["selections"]);
            // The seed has exactly one selection with one bookable object.
            Assert.Equal("Tvattstuga", (string)Assert.Single(selection["bookobjects"])["objectname"]);

            var (_, users) = Call("GET", "api/user/bookusers?count=true");
            // Both bookable users are linked to object 1.
            Assert.Equal(2, (long)users["count"]);
            Assert.All(users["bookusers"], u => Assert.Equal(1, (int)u["bookobjectid"]));
        }

        [Fact]
        public void A_booked_slot_shows_as_booked_and_is_free_again_after_cancelling()
        {
            // A single-day calendar range, used to read slot 0 on 20300106.
            const string day = "api/booking/1/start/20300106/end/20300106";
            var (_, booked) = Call("POST", "api/bookings", new { BookObjectId = 1, BookUserId = 1, BookSlots = new[] { new { BookDate = "20300106", SlotIndex = 0 } } });
            // bookerror 0 is expected when the slot is booked.
            Assert.Equal(0, (int)booked["bookslots"][0]["bookerror"]);

            // The slot now carries the booker's id, first name and the SentToCentral status.
            JToken slot = Call("GET", day).Item2["scheduledays"][0]["scheduleslots"][0];
            Assert.Equal(1, (int)slot["bookuserid"]);
            Assert.Equal("Anna", (string)slot["firstname"]);
            Assert.Equal((int)Models.BookingStatus.SentToCentral, (int)slot["status"]);

            var (_, taken) = Call("POST", "api/bookings", new { BookObjectId = 1, BookUserId = 2, BookSlots = new[] { new { BookDate = "20300106", SlotIndex = 0 } } });
            // A second user booking the same slot gets bookerror 2 instead.
            Assert.Equal(2, (int)taken["bookslots"][0]["bookerror"]);

            // Cancelling takes the bookid read from the calendar.
            var (_, cancelled) = Call("POST", "api/bookings/delete", new { BookObjectId = 1, BookSlots = new[] { new { BookId = (int)slot["bookid"] } } });
            Assert.Equal(0, (int)cancelled["bookslots"][0]["bookerror"]);
            // Afterwards the slot's bookid is a JSON null, so the slot shows as free.
            Assert.Equal(JTokenType.Null, Call("GET", day).Item2["scheduledays"][0]["scheduleslots"][0]["bookid"].Type);
        }

        [Theory]
        [InlineData(1, "20301225", 0, 3)]  // a special day whose only slot is not bookable
        [InlineData(1, "", 0, 4)]          // no date
        [InlineData(99, "20300107", 0, 1)] // no booking right
        public void A_slot_that_cannot_be_booked_gives_its_error(int userId, string date, int slot, int error)
        {
            // The call still answers 200; each refused slot reports its own bookerror value.
            var (status, body) = Call("POST", "api/bookings", new { BookObjectId = 1, BookUserId = userId, BookSlots = new[] { new { BookDate = date, SlotIndex = slot } } });

            Assert.Equal(HttpStatusCode.OK, status);
            Assert.Equal(error, (int)body["bookslots"][0]["bookerror"]);
        }

        [Theory]
        [InlineData("20301222", "20301225", HttpStatusCode.OK)]
        [InlineData("20300101", "20300501", HttpStatusCode.BadRequest)] // more than 90 days
        public void The_calendar_gives_each_day_with_its_weekday_or_special_day(string start, string end, HttpStatusCode expected)
        {
            // Weekdays are numbered 1 to 7 with Sunday as 7. 20301222 to 20301225 gives four days,
            // 7, 1, 2, 3. The second case spans 20300101 to 20300501, which is 120 days and beyond
            // the 90-day limit.
            var (status, body) = Call("GET", $"api/booking/1/start/{start}/end/{end}");

            Assert.Equal(expected, status);
            if (expected != HttpStatusCode.OK)
                return;
            var days = body["scheduledays"].ToList();
            Assert.Equal(new[] { 7, 1, 2, 3 }, days.Select(d => (int)d["weekday"]));
            Assert.Equal(2, days[0]["scheduleslots"].Count()); // Sunday has its two slots
            // The fourth day is special day 1; it has a single slot, and that slot is not
            // bookable.
            Assert.Equal(1, (int)days[3]["specialday"]);
            Assert.False((bool)Assert.Single(days[3]["scheduleslots"])["bookable"]);
        }

        [Theory]
        [InlineData(1, HttpStatusCode.OK)]
        [InlineData(99, HttpStatusCode.InternalServerError)] // no card group to grant it to: DbError
        public void An_extra_booking_is_granted_to_a_user_with_a_card_group(int userId, HttpStatusCode expected)
        {
            // User 99 has no card group, so the grant fails with a 500.
            Assert.Equal(expected, Call("POST", $"api/user/{userId}/addbooking").Item1);
        }
    }
}
