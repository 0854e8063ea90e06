using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Web;
using System.Web.Http;
using WebAppELS.Models;

namespace WebAppELS.Controllers
{
    /// <summary>
    /// Serves the translation dictionary as JSON. The default translation for the language is
    /// always loaded first, and a system-specific override file is applied on top only when the
    /// request carries a readable token.
    /// </summary>
    public class LocaleController : ApiController
    {
        public HttpResponseMessage Get()
        {
            NameValueCollection query = HttpUtility.ParseQueryString(Request.RequestUri.Query);

            // in query must have lang-code
            DaldaLia.M5.LanguageServices.Language raLangCode;
            // A missing or unmapped lang value stops the request here, before any translation file
            // is read.
            if (!LanguageHelper.GetRaServerLangCode(query["lang"], out raLangCode))
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.QueryStringInvalid);
            }

            //get default translation file
            Dictionary<string, string> translation = LanguageHelper.GetDefaultTranslation(raLangCode);
            if (translation == null)
            {
                return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.TranslationConfigInvalid);
            }

            //get overrides if there is auth token in the request
            string authToken = query["accesstoken"];

            // A null token is not an error here; the default translation is served as is.
            Token token = LoginHelper.GetToken(Request, authToken);

            //if there's anything wrong in the auth token do not return erro (lingual file is anonymous, allow frontend to inform use nonintrusively)
            //leave issue to log consolidator
            if (token != null)
            {
                string overrideFile = "";

                // A token that does parse but lacks id or system is rejected rather than falling
                // back to the default.
                if (token.id == 0 || string.IsNullOrEmpty(token.system))
                {
                    //mandatory token field not complete
                    return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.AccessTokenInvalid);
                }

                if (!ConfigHelper.GetLanguageFile(token.id, token.system, out overrideFile))
                {
                    return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.TranslationConfigInvalid);
                }

                // An empty file name means no override is configured for this system, so the
                // default stays.
                if (!string.IsNullOrEmpty(overrideFile))
                {
                    // The check is case-sensitive, so a name ending ".XML" is rejected.
                    if (!overrideFile.EndsWith(".xml"))
                    {
                        return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.TranslationConfigInvalid);
                    }

                    // get translation from override
                    translation = LanguageHelper.GetOverrideTranslation(translation, raLangCode, overrideFile);
                    if (translation == null)
                    {
                        return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.TranslationConfigInvalid);
                    }
                }
            }

            //serialize translation xml to json
            string translationJson = SerializationHelper.KeyValueToJson(translation);

            return new HttpResponseMessage(HttpStatusCode.OK)
            {
                Content = new StringContent(translationJson, Encoding.UTF8, "application/json")
            };
        }
    }
}
