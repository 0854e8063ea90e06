/*
 * Turns an alarm state into display text by looking up a fixed text id for each of nine known
 * states in the language service.
 */
using M5ServerTypes.Types;
using DaldaLia.M5.LanguageServices;


namespace DaldaLia.M5.RcardModel
{
    public static class RaAlarmLang
    {

        public static string GetAlarmStateText(AlarmState status, ILanguageService languageService)
        {
            // Each state maps to its own text id. Whatever GetText returns, including null, is
            // passed back unchanged; DrawingLinkStatus turns null into an empty string.
            if (status == AlarmState.NotExecuted)
            {
                return languageService.GetText(62012);
            }
            if (status == AlarmState.Executed)
            {
                return languageService.GetText(62013);
            }
            if (status == AlarmState.NotAcknowledged)
            {
                return languageService.GetText(62014);
            }
            if (status == AlarmState.Idle)
            {
                return languageService.GetText(62015);
            }
            if (status == AlarmState.NotAccepted)
            {
                return languageService.GetText(62016);
            }
            if (status == AlarmState.InService)
            {
                return languageService.GetText(62017);
            }
            if (status == AlarmState.Issued)
            {
                return languageService.GetText(62018);
            }
            if (status == AlarmState.Inactive)
            {
                return languageService.GetText(62019);
            }
            if (status == AlarmState.Disabled)
            {
                return languageService.GetText(62020);
            }
            // Any other state returns this literal without touching the language service, so a
            // null service throws only for the nine known states.
            return "?";
        }

    }
}
