namespace DaldaLia.M5.LanguageServices
{
    /// <summary>
    /// Gives the translated text for a text id in the current language.
    /// </summary>
    public interface ILanguageService
    {
        string GetText(int textId);
    }
}
