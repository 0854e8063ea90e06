using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using log4net;

namespace WebAppELS.Models
{
    /// <summary>
    /// The UI translations: App_Data/translation.xml (format of translation) holds every key in
    /// en, sv, fi, nb and da; a server's override file (same format) replaces single texts.
    /// </summary>
    public static class LanguageHelper
    {
        public const string DefaultTranslationFile = "translation.xml";

        private static readonly ILog Log = LogManager.GetLogger(typeof(LanguageHelper));

        /// <summary>
        /// The server's language for a client language code (en, sv, fi, nb, da).
        /// </summary>
        public static bool GetRaServerLangCode(string lang, out DaldaLia.M5.LanguageServices.Language code)
        {
            switch ((lang ?? "").ToLower())
            {
                case "en": code = DaldaLia.M5.LanguageServices.Language.English; return true;
                case "sv": code = DaldaLia.M5.LanguageServices.Language.Swedish; return true;
                case "fi": code = DaldaLia.M5.LanguageServices.Language.Finnish; return true;
                case "nb": code = DaldaLia.M5.LanguageServices.Language.Norwegian; return true;
                case "da": code = DaldaLia.M5.LanguageServices.Language.Danish; return true;
                default: code = default(DaldaLia.M5.LanguageServices.Language); return false;
            }
        }

        // The text of one item in the language; null when the item has none.
        private static string GetText(translationItem item, DaldaLia.M5.LanguageServices.Language code)
        {
            switch (code)
            {
                case DaldaLia.M5.LanguageServices.Language.Swedish: return item.sv;
                case DaldaLia.M5.LanguageServices.Language.Finnish: return item.fi;
                case DaldaLia.M5.LanguageServices.Language.Norwegian: return item.nb;
                case DaldaLia.M5.LanguageServices.Language.Danish: return item.da;
                default: return item.en;
            }
        }

        private static translation ReadFile(string file)
        {
            using (var reader = new StreamReader(file))
            {
                return (translation)new XmlSerializer(typeof(translation)).Deserialize(reader);
            }
        }

        /// <summary>
        /// Key to text in the language, English where the language has no text. Null when the
        /// file cannot be read.
        /// </summary>
        public static Dictionary<string, string> GetDefaultTranslation(DaldaLia.M5.LanguageServices.Language code)
        {
            string file = ConfigHelper.GetDataFile(DefaultTranslationFile);
            try
            {
                var result = new Dictionary<string, string>();
                foreach (translationItem item in ReadFile(file).list ?? new translationItem[0])
                {
                    if (!string.IsNullOrEmpty(item.key))
                        result[item.key] = GetText(item, code) ?? item.en ?? "";
                }
                return result;
            }
            catch (Exception e)
            {
                Log.Error("Translation " + file + " could not be read", e);
                return null;
            }
        }

        /// <summary>
        /// The translation with the texts of the override file (a name in App_Data or a full path)
        /// put over it. Null when the file cannot be read.
        /// </summary>
        public static Dictionary<string, string> GetOverrideTranslation(Dictionary<string, string> translation, DaldaLia.M5.LanguageServices.Language code, string overrideFile)
        {
            string file = Path.IsPathRooted(overrideFile) ? overrideFile : ConfigHelper.GetDataFile(overrideFile);
            try
            {
                var result = new Dictionary<string, string>(translation);
                foreach (translationItem item in ReadFile(file).list ?? new translationItem[0])
                {
                    string text = GetText(item, code);
                    if (!string.IsNullOrEmpty(item.key) && text != null)
                        result[item.key] = text;
                }
                return result;
            }
            catch (Exception e)
            {
                Log.Error("Override translation " + file + " could not be read", e);
                return null;
            }
        }
    }
}
