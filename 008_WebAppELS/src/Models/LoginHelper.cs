using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web;
using Newtonsoft.Json;

namespace WebAppELS.Models
{
    /// <summary>
    /// Reads the access token of a request and resumes its server session.
    /// </summary>
    public static class LoginHelper
    {
        public const string AccessTokenHeader = "Access-Token";

        /// <summary>
        /// The token from the accesstoken query value, else from the Access-Token header: base64
        /// of the Token's JSON. Null when there is none or it does not decode.
        /// </summary>
        public static Token GetToken(HttpRequestMessage request, string accesstoken)
        {
            IEnumerable<string> values;
            if (string.IsNullOrEmpty(accesstoken) && request != null && request.Headers.TryGetValues(AccessTokenHeader, out values))
                accesstoken = values.FirstOrDefault();
            if (string.IsNullOrEmpty(accesstoken))
                return null;
            try
            {
                // An unescaped '+' in a query string arrives as a space.
                return JsonConvert.DeserializeObject<Token>(SerializationHelper.FromBase64(accesstoken.Replace(' ', '+')));
            }
            catch (System.Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Attaches the service to the session of the request's token. Null when done, otherwise
        /// the error answer to send.
        /// </summary>
        public static HttpResponseMessage StartSession(RaService ras, HttpRequestMessage request)
        {
            Token token = GetToken(request, HttpUtility.ParseQueryString(request.RequestUri.Query)["accesstoken"]);
            if (token == null || !ras.AttachSession(token.id, token.guid))
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
            return null;
        }
    }
}
