/*
 * Parses a server string of '¤'-separated key=value pairs into static properties (licences, server
 * version and location, database version, permission flags, auto-logout time). It also keeps a
 * SHA-256 hash of the login credentials so CheckLogin can compare later ones. All state is static
 * and shared process-wide. InitServerInfo must run before CheckLogin; until then the stored hash
 * is null and CheckLogin returns false.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace DaldaLia.M5.RcardService.Proxy
{
    public static class ServerInfo
    {
        /// <summary>
        /// Equals int.MaxValue (2147483647); used when AutoLogoutTime is missing, unparsable or not
        /// positive.
        /// </summary>
        private const int DEFAULT_LOCKTIME = 0x7fffffff;
        /// <summary>
        /// Hex digest of the last login passed to InitServerInfo; CheckLogin compares against it.
        /// </summary>
        private static string _currentLoginHash;

        /// <summary>
        /// Initialize server info state with data from server string. 
        /// </summary>
        /// <param name="serverStr"></param>
        /// <param name="userName"></param>
        public static void InitServerInfo(string serverStr, string systemName, string userName, string password)
        {
            UserName = userName;
            SystemName = systemName;
            _currentLoginHash = GetHash(systemName, userName, password);

            // Each pair is split on '=' and keys are matched case-sensitively. A repeated key
            // overwrites the earlier value, and keys absent from the string leave their properties
            // at whatever a previous call set.
            var props = serverStr.Split('¤').Select(prop => prop.Split('='));
            foreach (var prop in props)
            {
                if (prop[0].Equals("RControlLic"))
                {
                    // Any value other than "0" counts as licensed, so "2" or "yes" both give true.
                    HasRcontrolLicense = !prop[1].Equals("0");
                }

                if (prop[0].Equals("ID06Lic"))
                {
                    HasId06License = !prop[1].Equals("0");
                }

                if (prop[0].Equals("RaServerVer"))
                {
                    RaServerVersion = prop[1];
                }

                if (prop[0].Equals("RaServerLocation"))
                {
                    RaServerLocation = prop[1];
                }

                if (prop[0].Equals("AutoLogoutTime"))
                {
                    int autoLogoutTime;
                    // Worked values: "300" gives 300; "abc" fails to parse and "0" or "-5" fail
                    // the positivity check, so all three give 2147483647.
                    autoLogoutTime = Int32.TryParse(prop[1], out autoLogoutTime) ? autoLogoutTime : DEFAULT_LOCKTIME;
                    if (autoLogoutTime <= 0)
                    {
                        autoLogoutTime = DEFAULT_LOCKTIME;
                    }
                    AutoLogoutTime = autoLogoutTime;
                }

                if (prop[0].Equals("Database"))
                {
                    int databaseVersion;
                    // An unparsable value gives 0 rather than keeping an earlier version.
                    databaseVersion = Int32.TryParse(prop[1], out databaseVersion) ? databaseVersion : 0;
                    DatabaseVersion = databaseVersion;
                }

                if (prop[0].Equals("CanSeeEvents"))
                {
                    // Only the exact text "True" sets a permission flag; "true" or "1" give false.
                    // The same rule applies to every Can* key below.
                    CanSeeEvents = prop[1].Equals("True");
                }
                
                if (prop[0].Equals("CanSeeAlarms"))
                {
                    CanSeeAlarms = prop[1].Equals("True");
                }
                
                if (prop[0].Equals("CanSeeSystem"))
                {
                    CanSeeSystem = prop[1].Equals("True");
                }
                
                if (prop[0].Equals("CanUseRControl"))
                {
                    CanUseRControl = prop[1].Equals("True");
                }
                
                if (prop[0].Equals("CanSeeUsers"))
                {
                    CanSeeUsers = prop[1].Equals("True");
                }
                
                if (prop[0].Equals("CanSeeMessages"))
                {
                    CanSeeMessages = prop[1].Equals("True");
                }
                
                if (prop[0].Equals("CanSeeBookings"))
                {
                    CanSeeBookings = prop[1].Equals("True");
                }
            }
        }

        public static string SystemName { get; private set; }

        public static string UserName { get; private set; }

        public static bool HasRcontrolLicense { get; private set; }

        public static bool HasId06License { get; private set; }

        public static string RaServerVersion { get; private set; }

        public static string RaServerLocation { get; private set; }

        public static int DatabaseVersion { get; private set; }
        
        public static bool CanSeeEvents { get; private set; }
        
        public static bool CanSeeAlarms { get; private set; }
        
        public static bool CanSeeSystem { get; private set; }
        
        public static bool CanUseRControl { get; private set; }
        
        public static bool CanSeeUsers { get; private set; }
        
        public static bool CanSeeMessages { get; private set; }
        
        public static bool CanSeeBookings { get; private set; }
        
        public static int AutoLogoutTime { get; private set; }

        private static string GetHash(string system, string userName, string password)
        {
            // System and user name are trimmed and lowercased but the password is not, so " Admin
            // " matches "admin" while the password stays case-sensitive. A null system or user
            // name throws here.
            var str = $"RCARD-M5{system.Trim().ToLower()}{userName.Trim().ToLower()}{password}";
            var inputBytes = Encoding.UTF8.GetBytes(str);
            var sha256 = new SHA256Managed();
            var result = sha256.ComputeHash(inputBytes);
            // Appends each byte as two lowercase hex digits, giving a 64-character string.
            return result.Aggregate(string.Empty, (current, x) => current + $"{x:x2}");
        }

        public static bool CheckLogin(string system, string userName, string password)
        {
            var givenHash = GetHash(system, userName, password);
            // Uses an ordinal string comparison of the two digests. This returns false when no
            // login has been stored, since Equals(null) is false.
            return givenHash.Equals(_currentLoginHash);
        }
    }
}
