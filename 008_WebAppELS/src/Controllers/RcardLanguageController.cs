/*
 * Serves the localization string for a language code as JSON. The string is fetched from the
 * shared LanguageHandler instance and logged before and after.
 */
using LanguageService;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Web;
using System.Web.Http;
using WebAppELS.Models;

namespace WebAppELS.Controllers
{
    public class RcardLanguageController : ApiController
    {
        [Route("api/rcardlanguage")]
        public HttpResponseMessage Get()
        {
            // When the URI carries no repLang, this action answers with the fixed code EN.
            string repLang = "EN";
            LogAPI.LogDebug("Incoming request from User with LangCode: " + repLang);
            var stb = LanguageHandler.Instance.GetLocalizationString(repLang);
            LogAPI.LogDebug($"LanguageAPI : Get*** sent ***{repLang}");
            return new HttpResponseMessage(HttpStatusCode.OK)
            {
                Content = new StringContent(stb.ToString(), Encoding.UTF8, "application/json")
            };
        }

        /// <summary>
        /// Loads in the Language Resource File.
        /// </summary>
        [Route("api/rcardlanguage")]
        [HttpGet]
        public HttpResponseMessage Get([FromUri]string repLang)
        {
            LogAPI.LogDebug("Incoming request from User with LangCode: " + repLang);
            // repLang is passed on as received, and the ToString text of the result is sent
            // verbatim as the application/json body.
            var stb = LanguageHandler.Instance.GetLocalizationString(repLang);
            LogAPI.LogDebug($"LanguageAPI : Get*** sent ***{repLang}");
            return new HttpResponseMessage(HttpStatusCode.OK)
            {
                Content = new StringContent(stb.ToString(), Encoding.UTF8, "application/json")
            };
        }
    }
}
