/*
 * Serves one document as JSON by id, takes a Base64 PDF upload into the web cache for 20 minutes,
 * streams a cached PDF back by its key, deletes a document, and validates a posted document. Every
 * action except Download first resolves the access token and attaches a fresh RaServiceEls session
 * to it. Upload and Download share only System.Web.HttpRuntime.Cache: Upload returns the cache key
 * as DocumentRef, and Download expects that key in its route. Delete first clears an InfoMessage's
 * references to the document and then removes the document.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Web.Caching;
using System.Web.Http;
using Newtonsoft.Json.Linq;
using RaEntityFrameworkContext;
using RaEntityFrameworkContext.Fenvatia.Models;
using WebAppELS.Models;

namespace WebAppELS.Controllers
{
    public class DocumentController : ApiController
    {
        [HttpGet]
        public HttpResponseMessage Get(int id)
        {

            // The access token comes from the accesstoken query parameter and is passed with the
            // request to LoginHelper.GetToken; a null token ends the request before any session is
            // created.
            string strAccesstoken = System.Web.HttpUtility.ParseQueryString(Request.RequestUri.Query)["accesstoken"];
            var tk = LoginHelper.GetToken(Request, strAccesstoken);
            if (tk == null)
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            }
            // Each request builds its own RaServiceEls and must attach it to the token's id and
            // guid before any read or write, since every later call goes through this session.
            var session = new RaServiceEls();
            if (!session.AttachSession(tk.id, tk.guid))
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            }
            // For id 5 the query text is Id:'5'; an invalid query is answered with
            // QueryStringInvalid.
            var q = QueryHelper.NewQuery<Document>(String.Format(@"Id:'{0}'", id.ToString()));
            if (!q.valid)
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.QueryStringInvalid);
            }

            Document doc;
            // A false return from ReadOne is answered with the AccessTokenInvalid code, while a
            // successful read that finds nothing leaves doc null and gives ObjectNotExists below.
            if (!session.ReadOne(q, out doc))
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            }

            if (doc == null)
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.ObjectNotExists);
            }

            // The entity is converted to the web model WDocument before serialization, so the JSON
            // has the web model's shape.
            string stwDocument = SerializationHelper.ToJson(WebConverter.ToWDocument(doc));
            
            var responseMessage = new HttpResponseMessage(System.Net.HttpStatusCode.OK)
            {
                Content = new StringContent(stwDocument, Encoding.UTF8, "application/json")
            };

            return responseMessage;
        }

        [HttpPost]
        [Route("api/document/upload")]
        public HttpResponseMessage Upload([FromBody]JObject job)
        {

            // A missing body is rejected before the token is checked.
            if (job == null)
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.InputInvalid);
            }

            string strAccesstoken = System.Web.HttpUtility.ParseQueryString(Request.RequestUri.Query)["accesstoken"];
            var tk = LoginHelper.GetToken(Request, strAccesstoken);
            if (tk == null)
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            }
            var session = new RaServiceEls();
            if (!session.AttachSession(tk.id, tk.guid))
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            }
            WDocument wd = job.ToObject<WDocument>();
            if (wd == null)
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.InputInvalid);
            }


            // Only documents that carry DocumentImage text and whose DocumentType equals the Pdf
            // value are accepted.
            if (wd.DocumentImage == null || !wd.DocumentType.Equals((int)DocumentType.Pdf))
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.InputInvalid);
            }

            WDocumentRef wrf = new WDocumentRef();
            // DocumentImage holds Base64 text; the decoded bytes go to the cache, not through the
            // session.
            byte[] pdf = SerializationHelper.FromBase64String(wd.DocumentImage);

            // If decoding gives null or no bytes, nothing is cached and the response is still 200
            // with DocumentRef left unset.
            if (pdf != null && pdf.Length > 0)
            {
                // The key is a new GUID with its hyphens removed, 32 hex characters, and it is the
                // only handle to the cached bytes.
                string randomstring = Guid.NewGuid().ToString().Replace("-", "");
                // Expiry is absolute, 20 minutes after upload, with no sliding, so reads through
                // Download do not extend it; after that Download answers 410.
                System.Web.HttpRuntime.Cache.Add(randomstring, pdf, null, DateTime.Now.AddMinutes(20), System.Web.Caching.Cache.NoSlidingExpiration, System.Web.Caching.CacheItemPriority.Normal, null);
                wrf.DocumentRef = randomstring;
            }

            string stwDocumentRef = SerializationHelper.ToJson(wrf);

            var responseMessage = new HttpResponseMessage(System.Net.HttpStatusCode.OK)
            {
                Content = new StringContent(stwDocumentRef, Encoding.UTF8, "application/json")
            };

            return responseMessage;
        }

        [HttpGet]
        [Route("api/document/download/{guid}")]
        public HttpResponseMessage Download(string guid)
        {
            // Download checks no access token; the key from the route is the whole lookup.
            try
            {
                string key = guid;
                if (string.IsNullOrEmpty(key))
                {
                    return Request.CreateResponse(System.Net.HttpStatusCode.BadRequest);
                }

                // The entry is null when the key was never added, has expired or was evicted, and
                // each case is reported as 410 Gone.
                var data = System.Web.HttpRuntime.Cache[key];

                if (data == null)
                {
                    return new HttpResponseMessage(System.Net.HttpStatusCode.Gone);
                }

                var result = new HttpResponseMessage(System.Net.HttpStatusCode.OK);
                // The cached object is cast to byte[], matching what Upload stores; any exception
                // in this block is caught and becomes a 500.
                result.Content = new ByteArrayContent((byte[])data);
                // Inline disposition, the file name key.pdf and the type application/pdf let a
                // client display the PDF directly.
                result.Content.Headers.ContentDisposition =
                    new ContentDispositionHeaderValue("inline");
                result.Content.Headers.ContentDisposition.FileName = key + ".pdf";
                result.Content.Headers.ContentType = new MediaTypeHeaderValue("application/pdf");

                return result;

            }
            catch (Exception)
            {
                return Request.CreateResponse(System.Net.HttpStatusCode.InternalServerError);
            }
        }


        public HttpResponseMessage Delete(int id)
        {

            // Id 0 is rejected at once as invalid input.
            if (id == 0)
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.InputInvalid);
            }

            string strAccesstoken = System.Web.HttpUtility.ParseQueryString(Request.RequestUri.Query)["accesstoken"];
            var tk = LoginHelper.GetToken(Request, strAccesstoken);
            if (tk == null)
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            }
            var session = new RaServiceEls();
            if (!session.AttachSession(tk.id, tk.guid))
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            }

            // The query matches an InfoMessage on FkHeaderDocument and FkDocument, both set to the
            // document id, in the syntax QueryHelper parses.
            var q = QueryHelper.NewQuery<InfoMessage>(String.Format(@"FkHeaderDocument:'{0}'¤FkDocument:'{1}'", id.ToString(), id.ToString()));
            if (!q.valid)
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.QueryStringInvalid);
            }

            InfoMessage inf;
            // ReadOne returns at most one InfoMessage, so only that message's references are
            // cleared here.
            if (!session.ReadOne<InfoMessage>(q, out inf))
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            }

            // Each key is cleared only if it equals the id, so a reference to another document is
            // kept; the message is written back before the delete so it no longer points at the
            // document.
            if (inf != null && inf.FkHeaderDocument == id)
            {
                inf.FkHeaderDocument = null;
            }

            if (inf != null && inf.FkDocument == id)
            {
                inf.FkDocument = null;
            }

            // result starts at 0, so the -1 check below passes when no message was found and no
            // update ran.
            int result = 0;
            if (inf != null && !session.UpdateOne<InfoMessage>(inf, out result))
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            }

            if (result == -1)
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);
            }

            

            // The delete needs only the key, so a Document with just Id set is passed.
            if (!session.DeleteOne<Document>(new Document() { Id = id } , out result))
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            }

            if (result == -1)
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);
            }

            // The body echoes the deleted id, for example {"id":5}.
            string response = "{\"id\":" + id.ToString() + "}";
            var responseMessage = new HttpResponseMessage(System.Net.HttpStatusCode.OK)
            {
                Content = new StringContent(response, Encoding.UTF8, "application/json")
            };

            return responseMessage;
        }

        [HttpPost]
        [Route("api/document/validate")]
        public HttpResponseMessage ValidateDocument([FromBody]JObject job)
        {
            // Unlike Upload, the token is checked here before the body is tested for null.
            string strAccesstoken = System.Web.HttpUtility.ParseQueryString(Request.RequestUri.Query)["accesstoken"];
            var tk = LoginHelper.GetToken(Request, strAccesstoken);
            if (tk == null)
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            }
            var session = new RaServiceEls();
            if (!session.AttachSession(tk.id, tk.guid))
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            }
            if (job == null)
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.InputInvalid);
            }
            WDocument wd = job.ToObject<WDocument>();
            if (wd == null)
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.InputInvalid);
            }


            // The result starts valid; a non-null list from ValidationHelperEls marks it invalid
            // and carries the rejections.
            var wvr = new WValidateResult();
            wvr.IsValid = true;

            var rl = ValidationHelperEls.ValidateDocument(wd);

            if (rl != null)
            {
                wvr.IsValid = false;
                wvr.RejectList = rl;
            }

            // Property names in the reject list are lowered before serialization; this also runs
            // on the valid path, where RejectList has not been set here.
            wvr.RejectList = ValidationHelper.PropertiesToLower(wvr.RejectList);
            
            string response = SerializationHelper.ToJson(wvr);
            var responseMessage = new HttpResponseMessage(System.Net.HttpStatusCode.OK)
            {
                Content = new StringContent(response, Encoding.UTF8, "application/json")
            };

            return responseMessage;
        }
    }
}
