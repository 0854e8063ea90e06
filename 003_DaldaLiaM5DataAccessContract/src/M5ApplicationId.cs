namespace DaldaLia.M5.DataAccessContract {
    /**
     * \brief Class with support functions for M5 Application Ids
     */

    public static class M5ApplicationId {

        /**
         * \brief Application Ids
         */

        public enum M5Application {
            /// <summary>
            /// Values are explicit and not consecutive. Reordering members does not change them,
            /// but each new member needs its own explicit number.
            /// </summary>
            Unknown = 0,
            Rclient2000 = 1,
            Default = 3,
            DefaultWebApp = 9999,
            Odm = 65,
            RControl = 66,
            Id06 = 67,
            ElsWebAdmin = 68,
            Welnevia = 69,
            M5AdminAPI = 70,
            M5UserAPIApp = 71,
            M5UserAPIExtern = 72,
            M5AdminAPIEasy = 73,
            M5AdminAPILite = 74,
            ELS = 75 };

        /**
         * \brief Function to determine if the application is a web-app
         */

        public static bool IsWebApp(M5Application id) {

            // DefaultWebApp and every id from 67 to 75 count as web apps; Unknown, Rclient2000,
            // Default, Odm and RControl do not. A new application id must be added here to count.
            return id == M5Application.Id06
                || id == M5Application.ElsWebAdmin
                || id == M5Application.DefaultWebApp
                || id == M5Application.M5AdminAPI
                || id == M5Application.M5UserAPIApp
                || id == M5Application.M5UserAPIExtern
                || id == M5Application.Welnevia
                || id == M5Application.M5AdminAPIEasy
                || id == M5Application.M5AdminAPILite
                || id == M5Application.ELS;
        }
    }
}
