namespace DaldaLia.M5.LanguageServices
{
    /// <summary>
    /// Languages the server can answer in; the number is the language code sent at logon. The
    /// order follows the languages of the translation files (en, sv, fi, nb, da).
    /// </summary>
    public enum Language
    {
        English,
        Swedish,
        Finnish,
        Norwegian,
        Danish
    }
}
