using System.Text;
using WebAppELS;
using WebAppELS.Models;

namespace LanguageService
{
    /// <summary>
    /// Gives the localization texts of a language as a JSON object, from the default translation
    /// (LanguageHelper).
    /// </summary>
    public class LanguageHandler
    {
        public static LanguageHandler Instance { get; } = new LanguageHandler();

        private LanguageHandler()
        {
        }

        // repLang: en, sv, fi, nb or da in any case; an unknown language gives an empty object.
        public StringBuilder GetLocalizationString(string repLang)
        {
            DaldaLia.M5.LanguageServices.Language code;
            var texts = LanguageHelper.GetRaServerLangCode(repLang, out code) ? LanguageHelper.GetDefaultTranslation(code) : null;
            return new StringBuilder(texts == null ? "{}" : SerializationHelper.KeyValueToJson(texts));
        }
    }
}
