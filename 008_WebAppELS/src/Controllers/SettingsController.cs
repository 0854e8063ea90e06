/*
 * Returns the settings for the caller's session as JSON. The access token is decoded and a
 * per-request RaServiceEls is attached to the session it names. The settings that service fetches
 * are then serialized.
 */
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Web;
using System.Web.Http;
using WebAppELS.Models;

namespace WebAppELS.Controllers
{
    public class SettingsController : ApiController
    {
        [HttpGet]
        public HttpResponseMessage Get()
        {
            NameValueCollection query = HttpUtility.ParseQueryString(Request.RequestUri.Query);
            string accesstoken = query["accesstoken"];

            Token token = LoginHelper.GetToken(Request, accesstoken);
            if (token == null)
            {
                // if token is invalid, do not return result
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            }

            // create ra host per session
            RaServiceEls raService = new RaServiceEls();

            // The session named by the token's id and guid must attach before settings can be
            // requested; a failure here is reported as an invalid token.
            if (!raService.AttachSession(token.id, token.guid))
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            }

            // fetch all config options from all scopes
            WSettings settings;
            if (!raService.GetRaSettings(out settings))
            {
                // A false return is also reported as an invalid token, whereas a true return with
                // null settings is treated as a database error below.
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            }

            if(settings == null)
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);
            }

            string json = SerializationHelper.ToJson(settings);

            return new HttpResponseMessage(HttpStatusCode.OK)
            {
                Content = new StringContent(json, Encoding.UTF8, "application/json")
            };
        }
    }
}
