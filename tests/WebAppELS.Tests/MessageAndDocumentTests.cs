/*
 * Drives the web app's notice-board messages and documents over HTTP through the WebAppFixture
 * client. Each test gets its own instance, so the constructor logs on as admin and keeps the
 * access token as a ready query fragment. Call swaps that fragment into any URL containing the
 * literal "TOKEN", sends an optional JSON body and parses the reply as JSON, or null when it is
 * empty. Create posts a new message with a header document, optional body document and recipients,
 * and returns it with those expanded. The tests cover search, view, create, update, copy, delete,
 * attachment removal, PDF upload and download, validation and error codes.
 */
using System;
using System.Drawing.Text;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json.Linq;
using Xunit;

namespace WebAppELS.Tests
{
    /// <summary>
    /// Notice-board messages and documents through the web app against the stand-in (seed: messages 1 and 2
    /// shown, 3 of type 2 hidden; documents 1-5 used by them, 4 a PDF). Tests that change data work on
    /// messages they create.
    /// </summary>
    public class MessageAndDocumentTests : IClassFixture<WebAppFixture>
    {
        /// <summary>
        /// Bytes of a minimal PDF; the seeded document 4 downloads as exactly these bytes, and the
        /// upload test sends them.
        /// </summary>
        private static readonly byte[] Pdf = Encoding.ASCII.GetBytes("%PDF-1.4\n%%EOF\n");
        private readonly WebAppFixture _f;
        /// <summary>
        /// Held as "accesstoken=&lt;escaped token&gt;" so Call can substitute it directly for
        /// "TOKEN" in a query string.
        /// </summary>
        private readonly string _t;

        public MessageAndDocumentTests(WebAppFixture f)
        {
            _f = f;
            // The token is escaped because it is put back into URLs as a query value.
            var (_, body) = f.Get($"api/login?user=admin&password=admin&id=1&system={f.SystemName}&lang=sv");
            _t = "accesstoken=" + Uri.EscapeDataString((string)body["accesstoken"]);
        }

        private (HttpStatusCode, JToken) Call(string method, string url, object body = null)
        {
            var req = new HttpRequestMessage(new HttpMethod(method), url.Replace("TOKEN", _t));
            if (body != null)
                req.Content = new StringContent(body as string ?? JToken.FromObject(body).ToString(), Encoding.UTF8, "application/json");
            var r = _f.Client.SendAsync(req).Result;
            string text = r.Content == null ? "" : r.Content.ReadAsStringAsync().Result;
            // A reply with no content yields a null token instead of a parse error.
            return (r.StatusCode, text.Length == 0 ? null : JToken.Parse(text));
        }

        private static string B64(string s) => Convert.ToBase64String(Encoding.UTF8.GetBytes(s));

        /// <summary>
        /// Message documents carry their HTML base64-encoded in UTF-8 under "documenttext"; this
        /// decodes it.
        /// </summary>
        private static string Html(JToken doc) => Encoding.UTF8.GetString(Convert.FromBase64String((string)doc["documenttext"]));

        /// <summary>
        /// Ids are sorted ascending so comparisons ignore the order the server lists recipients in.
        /// </summary>
        private static int[] Ids(JToken list) => list.Select(x => (int)x["id"]).OrderBy(i => i).ToArray();

        /// <summary>
        /// The download URL carries no access token; the document reference alone fetches the
        /// bytes.
        /// </summary>
        private byte[] Download(string docRef) => _f.Client.GetAsync("api/document/download/" + docRef).Result.Content.ReadAsByteArrayAsync().Result;

        /// <summary>
        /// Builds a document of type 1, format 0 with the HTML base64-encoded, in the shape the
        /// message endpoints accept.
        /// </summary>
        private static object Doc(string html) => new { DocumentType = 1, DocumentFormat = 0, DocumentText = B64(html) };

        private JToken Create(string title, object document = null, int[] users = null, int[] units = null)
        {
            // Publishes from 20240101 to 20991231, and recipients go as objects holding only an
            // Id. A null users or units array becomes a null list in the body.
            var (status, body) = Call("POST", "api/infomessage?TOKEN&include=HeaderDocument,Document,VMessageUsers,VMessageUnits", new
            {
                MessageTitel = title, ShowIndex = 10, TimePublishStart = "20240101", TimePublishEnd = "20991231",
                HeaderDocument = Doc("<p>" + title + "</p>"), Document = document,
                VMessageUsers = users?.Select(i => new { Id = i }), VMessageUnits = units?.Select(i => new { Id = i })
            });
            Assert.Equal(HttpStatusCode.OK, status);
            return body;
        }

        [Theory]
        [InlineData("", new[] { 1, 2 }, 3)]
        [InlineData("MessageTitel:'*amb*'", new[] { 2 }, 1)]
        [InlineData("Name:'Entre'", new[] { 1 }, 2)]
        [InlineData("ShowWeb:false", new[] { 2 }, 1)]
        public void Search_applies_the_filter_and_hides_type_2(string filter, int[] found, int notFound)
        {
            // The filter is escaped into the query and count=true asks for a total. Found ids are
            // only checked as a subset, since messages created by other tests may also match.
            // Message 3 must be absent in every case; e.g. the empty filter must list 1 and 2 and
            // not 3.
            var (status, body) = Call("GET", "api/infomessage?TOKEN&count=true&filter=" + Uri.EscapeDataString(filter));

            Assert.Equal(HttpStatusCode.OK, status);
            int[] ids = Ids(body["infomessages"]);
            Assert.Empty(found.Except(ids));
            Assert.DoesNotContain(notFound, ids);
            // The reported count equals the number of messages listed.
            Assert.Equal(ids.Length, (int)body["count"]);
        }

        [Fact]
        public void View_gives_documents_recipients_and_counts_and_the_pdf_by_reference()
        {
            // VMessageInfo is included here to get the recipient and signing counts along with the
            // message.
            var (status, m) = Call("GET", "api/infomessage/2?TOKEN&include=HeaderDocument,Document,VMessageUsers,VMessageUnits,VMessageInfo");

            Assert.Equal(HttpStatusCode.OK, status);
            // The header HTML comes back with a CRLF after the closing paragraph tag.
            Assert.Equal("<p><span style=\"font-size:12pt\">Stambyte</span></p>\r\n", Html(m["headerdocument"]));
            // Message 2's body document is the PDF, fetched through its documentref and not
            // inline.
            Assert.Equal(Pdf, Download((string)m["document"]["documentref"]));
            Assert.Equal(new[] { 1, 2 }, Ids(m["vmessageusers"]));
            // User 1 has not signed and user 2 has, which gives usertotal 2 and usersigned 1
            // below.
            Assert.Equal(new[] { false, true }, m["vmessageusers"].OrderBy(u => (int)u["id"]).Select(u => (bool)u["issigned"]));
            Assert.Equal(2, (int)m["vmessageinfo"]["usertotal"]);
            Assert.Equal(1, (int)m["vmessageinfo"]["usersigned"]);
            Assert.True((bool)m["vmessageinfo"]["haspdf"]);

            var (docStatus, doc) = Call("GET", "api/document/4?TOKEN");
            Assert.Equal(HttpStatusCode.OK, docStatus);
            // Reading document 4 directly returns the PDF content as a string in documentimage.
            Assert.Equal(Encoding.UTF8.GetString(Pdf), (string)doc["documentimage"]);
        }

        [Fact]
        public void Create_stores_html_as_rtf_and_gives_back_the_same_formatting()
        {
            // A font kept as sent must be installed (ToRtf falls back to Arial otherwise).
            string font = new InstalledFontCollection().Families[0].Name, s = "font-size:12pt;font-family:" + font;
            // Bold and italic, underline with a 10.5pt size and red colour, and a centred
            // paragraph are all sent. Asserting that the exact HTML comes back checks that none of
            // that formatting is lost when the message is stored.
            string html = "<p><span style=\"" + s + "\"><strong><em>Fet kursiv</em></strong></span>" +
                          "<span style=\"text-decoration:underline;font-size:10.5pt;font-family:" + font + ";color:#FF0000\">Rod</span></p>\r\n" +
                          "<p style=\"text-align:center\"><span style=\"" + s + "\"><strong>Mitt</strong></span></p>\r\n";

            // One user and one unit are set as recipients, and messagetype must come back 0.
            JToken m = Create("Formaterad", Doc(html), new[] { 1 }, new[] { 3 });

            Assert.Equal(html, Html(m["document"]));
            Assert.Equal(new[] { 1 }, Ids(m["vmessageusers"]));
            Assert.Equal(new[] { 3 }, Ids(m["vmessageunits"]));
            Assert.Equal(0, (int)m["messagetype"]);
        }

        [Fact]
        public void Put_updates_fields_and_documents_and_syncs_recipients()
        {
            // Created without a body document, so the PUT below must add one.
            JToken m = Create("Gammal", null, new[] { 1 }, new[] { 3 });
            int id = (int)m["id"];

            // The RaStamp read at creation is sent back, and VMessageUnits is left out of the
            // body.
            var (status, put) = Call("PUT", $"api/infomessage/{id}?TOKEN&include=HeaderDocument,Document,VMessageUsers,VMessageUnits", new
            {
                RaStamp = (string)m["rastamp"], MessageTitel = "Ny titel",
                HeaderDocument = Doc("<p>Rubrik</p>"), Document = Doc("<p>Text</p>"), VMessageUsers = new[] { new { Id = 2 } }
            });

            Assert.Equal(HttpStatusCode.OK, status);
            Assert.Equal("Ny titel", (string)put["messagetitel"]);
            // The header document keeps its id, so the PUT updates it in place.
            Assert.Equal((int)m["headerdocument"]["id"], (int)put["headerdocument"]["id"]);
            Assert.Contains("Rubrik", Html(put["headerdocument"]));
            Assert.Contains("Text", Html(put["document"]));
            // Users sent as {2} replace the earlier {1}. Units, which were not sent, stay {3}.
            Assert.Equal(new[] { 2 }, Ids(put["vmessageusers"]));
            Assert.Equal(new[] { 3 }, Ids(put["vmessageunits"]));
        }

        [Fact]
        public void Copy_duplicates_documents_and_recipients_unpublished()
        {
            // The body is the literal "{}", sent unchanged by Call.
            var (status, c) = Call("POST", "api/infomessage/2/copy?TOKEN&include=HeaderDocument,Document,VMessageUsers", "{}");

            Assert.Equal(HttpStatusCode.OK, status);
            Assert.NotEqual(2, (int)c["id"]);
            // The copy gets a new header document, not one of the seeded documents 3 and 4, while
            // its body document still downloads as the same PDF bytes.
            Assert.DoesNotContain((int)c["headerdocument"]["id"], new[] { 3, 4 });
            Assert.Equal(Pdf, Download((string)c["document"]["documentref"]));
            Assert.Equal(new[] { 1, 2 }, Ids(c["vmessageusers"]));
            // The copy's publish end is yesterday's date in yyyyMMdd, so it is not shown as
            // published.
            Assert.Equal(DateTime.Now.AddDays(-1).ToString("yyyyMMdd"), (string)c["timepublishend"]);
        }

        [Fact]
        public void Delete_removes_the_message_and_its_documents()
        {
            JToken m = Create("Bort", Doc("<p>x</p>"), new[] { 1 });
            int id = (int)m["id"];

            // The delete reply carries the deleted message's id.
            var (status, body) = Call("DELETE", $"api/infomessage/{id}?TOKEN");

            Assert.Equal(HttpStatusCode.OK, status);
            Assert.Equal(id, (int)body["id"]);
            Assert.Equal(HttpStatusCode.InternalServerError, Call("GET", $"api/infomessage/{id}?TOKEN").Item1); // a missing message reads as DbError
            // Both documents the message owned are gone as well.
            Assert.Equal(HttpStatusCode.NotFound, Call("GET", $"api/document/{m["headerdocument"]["id"]}?TOKEN").Item1);
            Assert.Equal(HttpStatusCode.NotFound, Call("GET", $"api/document/{m["document"]["id"]}?TOKEN").Item1);
        }

        [Theory]
        [InlineData("infomessage")]
        [InlineData("document")]
        public void Removing_an_attachment_unlinks_and_deletes_only_that_document(string way)
        {
            // Created with a body document and no recipients.
            JToken m = Create("Bilaga", Doc("<p>Bilaga</p>"));
            int id = (int)m["id"], doc = (int)m["document"]["id"];

            // The attachment is removed either through the message's Document sub-resource or by
            // deleting the document itself; both must end the same way.
            var (status, _) = way == "infomessage" ? Call("DELETE", $"api/infomessage/{id}/Document?TOKEN") : Call("DELETE", $"api/document/{doc}?TOKEN");

            Assert.Equal(HttpStatusCode.OK, status);
            var (_, after) = Call("GET", $"api/infomessage/{id}?TOKEN&include=HeaderDocument,Document");
            // After removal the message's document is JSON null, its header document is untouched,
            // and the removed document reads as NotFound.
            Assert.Equal(JTokenType.Null, after["document"].Type);
            Assert.Equal((int)m["headerdocument"]["id"], (int)after["headerdocument"]["id"]);
            Assert.Equal(HttpStatusCode.NotFound, Call("GET", $"api/document/{doc}?TOKEN").Item1);
        }

        [Fact]
        public void Uploaded_pdf_downloads_as_the_same_bytes()
        {
            // A document of type 4 is uploaded with its content base64-encoded; the reply gives
            // the reference used for download.
            var (status, body) = Call("POST", "api/document/upload?TOKEN", new { DocumentType = 4, DocumentImage = Convert.ToBase64String(Pdf) });

            Assert.Equal(HttpStatusCode.OK, status);
            HttpResponseMessage r = _f.Client.GetAsync("api/document/download/" + (string)body["documentref"]).Result;
            // The download is served with the application/pdf media type and the bytes that were
            // uploaded.
            Assert.Equal("application/pdf", r.Content.Headers.ContentType.MediaType);
            Assert.Equal(Pdf, r.Content.ReadAsByteArrayAsync().Result);
        }

        [Theory]
        [InlineData("infomessage", "{'MessageTitel':'Ok','ShowIndex':10,'TimePublishEnd':'20991231'}", "")]
        [InlineData("infomessage", "{'MessageTitel':'123456789012345678901234567890123456789012345678901','ShowIndex':11,'TimeCreated':'20241301','RemoveAfter':4000}", "messagetitel,showindex,timecreated,removeafter")]
        [InlineData("document", "{'DocumentType':4,'DocumentFormat':0}", "")]
        [InlineData("document", "{'DocumentType':5,'DocumentFormat':3}", "documentformat,documenttype")]
        public void Validate_lists_the_fields_that_break_a_rule(string what, string json, string rejected)
        {
            // The case is valid when the expected list is empty. Otherwise the rejected field
            // names must match in order, joined by commas. For example, a 51-character title,
            // ShowIndex 11, TimeCreated with month 13 and RemoveAfter 4000 are all listed. A
            // missing rejectlist counts as empty.
            var (status, body) = Call("POST", $"api/{what}/validate?TOKEN", json);

            Assert.Equal(HttpStatusCode.OK, status);
            Assert.Equal(rejected.Length == 0, (bool)body["isvalid"]);
            Assert.Equal(rejected, string.Join(",", (body["rejectlist"] as JArray ?? new JArray()).Select(r => (string)r["name"])));
        }

        [Theory]
        [InlineData("GET", "api/infomessage?accesstoken=bad", null, HttpStatusCode.Unauthorized, 1)]
        [InlineData("GET", "api/infomessage?TOKEN&filter=Bogus:'1'", null, HttpStatusCode.BadRequest, 3)]
        [InlineData("POST", "api/infomessage?TOKEN", "{'MessageTitel':'x','ShowIndex':10}", HttpStatusCode.BadRequest, 2)]
        [InlineData("POST", "api/infomessage?TOKEN", "{'ShowWeb':1,'ShowIndex':10,'VMessageUsers':[{'Id':1}],'HeaderDocument':{'DocumentType':1}}", HttpStatusCode.BadRequest, 4)]
        [InlineData("PUT", "api/infomessage/1?TOKEN", "{'RaStamp':'old'}", HttpStatusCode.Conflict, 6)]
        [InlineData("PUT", "api/infomessage/1?TOKEN", "{'MessageTitel':'Utan stampel'}", HttpStatusCode.Conflict, 6)] // no stamp
        [InlineData("DELETE", "api/infomessage/1/other?TOKEN", null, HttpStatusCode.BadRequest, 2)]
        [InlineData("DELETE", "api/infomessage/3/document?TOKEN", null, HttpStatusCode.NotFound, 7)]
        [InlineData("DELETE", "api/infomessage/99?TOKEN", null, HttpStatusCode.NotFound, 7)]
        [InlineData("GET", "api/document/99?TOKEN", null, HttpStatusCode.NotFound, 7)]
        [InlineData("POST", "api/document/upload?TOKEN", "{'DocumentType':1,'DocumentImage':'AAAA'}", HttpStatusCode.BadRequest, 2)]
        public void Mistakes_give_the_error_the_code_names(string method, string url, string json, HttpStatusCode expected, int errorcode)
        {
            // Each case pairs an HTTP status with the numeric errorcode in the body. For example,
            // a stale or absent RaStamp on PUT gives Conflict with code 6, and an unknown id or a
            // document the message lacks gives NotFound with code 7.
            var (status, body) = Call(method, url, json);

            Assert.Equal(expected, status);
            Assert.Equal(errorcode, (int)body["errorcode"]);
        }

        [Fact]
        public void Download_of_an_unknown_reference_is_gone()
        {
            // An unknown download reference answers Gone, not NotFound.
            Assert.Equal(HttpStatusCode.Gone, _f.Client.GetAsync("api/document/download/0123456789abcdef").Result.StatusCode);
        }
    }
}
