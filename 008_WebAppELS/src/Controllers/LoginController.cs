/*
 * Issues and revokes access tokens. GET reads its inputs from query parameters and POST reads them
 * from a Login body, and both pass them to LoginHandler. LoginHandler validates the inputs, maps
 * the language and logs in through a fresh RaService. On success it returns the token {id, system,
 * guid} as Base64-encoded JSON. Logout reads that token back, attaches a new RaService to the
 * session it names and ends that session.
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
using System.Web.Http.Results;

namespace WebAppELS.Controllers
{
    public class LoginController : ApiController
    {
        [HttpGet]
        public HttpResponseMessage Get()
        {
            NameValueCollection query = HttpUtility.ParseQueryString(Request.RequestUri.Query);
            string user = query["user"];
            string password = query["password"];
            string system = query["system"];
            string lang = query["lang"];
            int id;
            // An absent or non-numeric id, such as id=abc, becomes 0, which LoginHandler then
            // rejects as InputInvalid instead of failing here.
            if (!PatchHelper.GetInt(query["id"], out id))
            {
                id = 0;
            }

            return LoginHandler(user, password, id, system, lang);
        }

        public HttpResponseMessage Post(Login value)
        {
            if (value == null)
            {
                // A missing or unbindable body yields a bare 400 with no error payload, unlike the
                // helper-built errors used elsewhere.
                return new HttpResponseMessage(HttpStatusCode.BadRequest);
            }

            return LoginHandler(value.user, value.password, value.id, value.system, value.lang);
        }

        private HttpResponseMessage LoginHandler(string user, string password, int id, string system, string lang)
        {
            // if there's any problem in server config, block and let server manager to fix it
            // if there's any problem from incoming api request, block and let client error handler to handle & redirect

            //validate args
            if (string.IsNullOrEmpty(user) || string.IsNullOrEmpty(password) || id == 0 || string.IsNullOrEmpty(system))
            {
                // Id 0 counts as missing, so this check also catches an id that failed to parse in
                // the GET path.
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.InputInvalid);
            }

            //get host-ra session
            //create ra host per session
            RaService raService = new RaService();

            //get lang code to raserver
            DaldaLia.M5.LanguageServices.Language raLangCode;
            if (!LanguageHelper.GetRaServerLangCode(lang, out raLangCode))
            {
                // An unrecognised lang rejects the login before any server call is made.
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.QueryStringInvalid);
            }

            // Only id and system are set now; the guid is added once login succeeds, and
            // LoginHelper.GetToken later reads these fields back.
            Token token = new Token();
            token.id = id;
            token.system = system;

            // Login
            string sessionGuid;
            // Each listed failure maps to its own error code; any other result, success included,
            // falls through to default and a token is issued.
            switch (raService.Login(user, password, id, system, raLangCode, out sessionGuid))
            {
                case RaService.LoginError.ConfigError:
                    return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.ServerConfigInvalid);
                case RaService.LoginError.SystemInvalid:
                    return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.InputInvalid);
                case RaService.LoginError.ConnectFailed:
                    return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.DbError);
                case RaService.LoginError.LoginFailed:
                    return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.UserPasswordInvalid);
                case RaService.LoginError.LoginsExceeded:
                    return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.LoginsExceeded);
                default:
                    break;
            }

            // set guid
            token.guid = sessionGuid;

            // convert to json base64
            string accessToken = SerializationHelper.ToBase64(SerializationHelper.ToJson(token));

            // The same token string goes into the JSON body as accesstoken and into the
            // Access-Token header.
            return new HttpResponseMessage(HttpStatusCode.OK)
            {
                Content = new StringContent("{\"accesstoken\":\"" + accessToken + "\"}", Encoding.UTF8, "application/json"),
                Headers = { { "Access-Token", accessToken } }
            };
        }

        [HttpGet, Route("api/logout")]
        public HttpResponseMessage Logout()
        {
            RaService raService = new RaService();

            // parse token
            string accesstoken = HttpUtility.ParseQueryString(Request.RequestUri.Query)["accesstoken"];
            // GetToken receives both the request and the accesstoken query value; null means no
            // usable token came out of them.
            Token token = LoginHelper.GetToken(Request, accesstoken);
            if (token == null)
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            }

            // attch-session
            if (!raService.AttachSession(token.id, token.guid))
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            }

            // Logout acts on the session attached just above, so AttachSession must succeed first.
            raService.Logout();

            return new HttpResponseMessage(HttpStatusCode.OK);
        }
    }
}
