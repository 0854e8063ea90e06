// WebProvider's calls that 008 does not make (ID06 and attendance, camping, unit states, licensed units,
// web password, card PIN, tokens, API secrets), each with right and wrong input, and 001's logger at each level.
using System;
using DaldaLia.M5.Log4NetLogging;
using DaldaLia.M5.RcardService.Proxy;

namespace Proxy.Example
{
    static partial class Program
    {
        /// <summary>
        /// The WebProvider wraps the proxy of the logged-on provider, so every call runs in that
        /// session. Main calls this before ProviderCalls.
        /// </summary>
        static void WebCalls(Provider provider)
        {
            var web = new WebProvider(provider.Proxy);

            // ID06 needs its own licence on the server; without it each call is refused.
            TryWeb("Web_Id06_TimeSum(1, 2024-01-01..2024-01-31)", () => web.Web_Id06_TimeSum(1, new DateTime(2024, 1, 1), new DateTime(2024, 1, 31)));
            TryWeb("Web_Id06_AttendanceList(1)", () => web.Web_Id06_AttendanceList(1));
            TryWeb("Web_Id06_CompanyList(1)", () => web.Web_Id06_CompanyList(1));
            TryWeb("Web_Id06_SubscribeToAttendanceEvents", () => { web.Web_Id06_SubscribeToAttendanceEvents(); return "subscribed"; });
            TryWeb("Web_Id06_UnSubscribeToAttendanceEvents", () => { web.Web_Id06_UnSubscribeToAttendanceEvents(); return "unsubscribed"; });
            TryWeb("GetAttendanceRevision", () => web.GetAttendanceRevision());

            // CampingCheckIn, CampingCreateTransaction and CampingDelete run outside TryWeb, so
            // any exception from them ends WebCalls and Main. The period returned here is used by
            // the calculate, clear and delete calls that follow.
            var period = web.CampingCheckIn(1, "20240301100000");
            Console.WriteLine("CampingCheckIn(1): period " + period + "; CampingCreateTransaction: " + web.CampingCreateTransaction(1, "20240301110000", "Electricity", 25));
            TryWeb("CampingCalculate(" + period + ", 20240305093000)", () => web.CampingCalculate(period, "20240305093000"));
            // -5 is passed as a period number that is expected not to exist, giving the refusal
            // case.
            TryWeb("CampingCalculate(-5) (no such period)", () => web.CampingCalculate(-5, "20240305093000"));
            TryWeb("CampingClear(" + period + ")", () => web.CampingClear(period));
            web.CampingDelete(period);

            TryWeb("GetUnitStatesToString(2)", () => web.GetUnitStatesToString(2));
            TryWeb("GetUnitStatesToString(99) (no such unit)", () => web.GetUnitStatesToString(99));

            // The answer lists the units the server's access licence covers; an empty answer means none.
            var licensed = web.GetFENVATIAAccessLicUnits();
            // IsNullOrEmpty treats a null answer the same as an empty one.
            Console.WriteLine("GetFENVATIAAccessLicUnits: " + (string.IsNullOrEmpty(licensed) ? "no licensed units" : licensed));

            // The second call sets anna's password back to anna. ProviderCalls, run after this,
            // logs anna on with that password through LogonUser.
            TryWeb("ChangeWebUserPassword(anna)", () => web.ChangeWebUserPassword("anna", "0", "example"));
            TryWeb("ChangeWebUserPassword(anna) back", () => web.ChangeWebUserPassword("anna", "0", "anna"));
            TryWeb("ChangeWebUserPassword(nobody)", () => web.ChangeWebUserPassword("nobody", "0", "x"));
            TryWeb("CheckPinPolicy(1234)", () => web.CheckPinPolicy("1234"));
            TryWeb("CheckPinPolicy(12a)", () => web.CheckPinPolicy("12a"));
            // The first call breaks the PIN policy. The second sets 4321 from an empty old PIN, so
            // the third, with old PIN 0000, is the wrong-old-PIN case.
            TryWeb("ChangeCardPin(2, '' -> 12) (breaks policy)", () => web.ChangeCardPin(2, "", "12"));
            TryWeb("ChangeCardPin(2, '' -> 4321)", () => web.ChangeCardPin(2, "", "4321"));
            TryWeb("ChangeCardPin(2, 0000 -> 5555) (wrong old PIN)", () => web.ChangeCardPin(2, "0000", "5555"));
            TryWeb("ChangeCardPin(99) (no such card)", () => web.ChangeCardPin(99, "", "5555"));
            TryWeb("GenerateRandomToken(24)", () => web.GenerateRandomToken(24));
            TryWeb("ValidateApiSecret(demo-api-secret)", () => web.ValidateApiSecret("demo-api-secret"));
            TryWeb("ValidateApiSecret(wrong)", () => web.ValidateApiSecret("wrong"));

            // 001's logger writes through log4net as log4net.config beside the program sets it up.
            var logger = new Log4NetLogger();
            // One message at each of four levels, then an error carrying an exception with an
            // inner cause.
            logger.Debug("Example: debug");
            logger.Info("Example: info");
            logger.Error("Example: error");
            logger.Error(new InvalidOperationException("Example: error with exception", new Exception("inner cause")));
            logger.Fatal("Example: fatal");
            Console.WriteLine("Log4NetLogger: wrote debug, info, error, error(exception), fatal");
        }

        /// <summary>
        /// Catches only ApplicationException, which is how the refusals arrive here. Any other
        /// exception type goes out of WebCalls and ends Main, unlike Show, which catches
        /// everything. A null result prints as empty text after the colon.
        /// </summary>
        static void TryWeb(string call, Func<object> run)
        {
            try
            {
                Console.WriteLine(call + ": " + run());
            }
            catch (ApplicationException ex)
            {
                Console.WriteLine(call + " refused: " + ex.Message);
            }
        }
    }
}
