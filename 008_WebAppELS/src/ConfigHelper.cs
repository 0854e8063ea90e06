using System;
using System.IO;
using System.Linq;
using System.Web.Hosting;
using System.Xml.Serialization;
using log4net;

namespace WebAppELS
{
    /// <summary>
    /// Reads the server list (App_Data/rcoservers.xml, format of rcoservers); without that file the
    /// built-in list rcoconfig.defaultconfig is used.
    /// </summary>
    public static class ConfigHelper
    {
        public const string ServerListFile = "rcoservers.xml";

        private static readonly ILog Log = LogManager.GetLogger(typeof(ConfigHelper));

        // Files of the application live in App_Data of the site folder when hosted, else in
        // App_Data beside this assembly (bin/, where the build copies them).
        public static string GetDataFile(string name)
        {
            string dir = HostingEnvironment.IsHosted ? HostingEnvironment.ApplicationPhysicalPath : Path.GetDirectoryName(typeof(ConfigHelper).Assembly.Location);
            return Path.Combine(dir, "App_Data", name);
        }

        /// <summary>
        /// The server list, or null when it cannot be read.
        /// </summary>
        public static rcoservers GetConfigObject()
        {
            string file = GetDataFile(ServerListFile);
            try
            {
                var serializer = new XmlSerializer(typeof(rcoservers));
                using (TextReader reader = File.Exists(file) ? (TextReader)new StreamReader(file) : new StringReader(rcoconfig.defaultconfig))
                {
                    var cfg = (rcoservers)serializer.Deserialize(reader);
                    if (cfg.server == null)
                        cfg.server = new rcoserversServer[0];
                    return cfg;
                }
            }
            catch (Exception e)
            {
                Log.Error("Server list " + file + " could not be read", e);
                return null;
            }
        }

        private static rcoserversServer GetServer(int id)
        {
            rcoservers cfg = GetConfigObject();
            return cfg == null ? null : cfg.server.FirstOrDefault(s => s.id == id);
        }

        // The system entry of a server; a server without a systems list accepts every system.
        private static bool FindSystem(rcoserversServer server, string system, out rcoserversServerSystem found)
        {
            found = null;
            if (server.systems == null)
                return true;
            found = server.systems.FirstOrDefault(s => s.name != null && system != null && s.name.ToLower().Equals(system.ToLower()));
            return found != null;
        }

        /// <summary>
        /// Endpoint address (url) and identity of server id. For a localhost server the identity is
        /// the machine name, as in RaService.ListSystems.
        /// </summary>
        public static bool GetEndpoint(int id, out string endPointAddress, out string identity)
        {
            endPointAddress = identity = null;
            rcoserversServer server = GetServer(id);
            if (server == null || string.IsNullOrEmpty(server.url))
                return false;
            endPointAddress = server.url;
            identity = server.identity ?? "";
            if (endPointAddress.ToLower().Contains("localhost") || endPointAddress.Contains("127.0.0.1"))
                identity = Environment.MachineName;
            return true;
        }

        public static bool ValidateSystem(int id, string system)
        {
            rcoserversServer server = GetServer(id);
            return server != null && FindSystem(server, system, out _);
        }

        /// <summary>
        /// The settings text of the system, else of its server.
        /// </summary>
        public static bool GetSettings(int id, string system, out string settings)
        {
            settings = null;
            rcoserversServer server = GetServer(id);
            if (server == null || !FindSystem(server, system, out rcoserversServerSystem found))
                return false;
            settings = found != null && !string.IsNullOrEmpty(found.settings) ? found.settings : server.settings;
            return true;
        }

        /// <summary>
        /// The override translation file of the system, else of its server; empty when none is set.
        /// </summary>
        public static bool GetLanguageFile(int id, string system, out string file)
        {
            file = null;
            rcoserversServer server = GetServer(id);
            if (server == null || !FindSystem(server, system, out rcoserversServerSystem found))
                return false;
            file = (found != null && !string.IsNullOrEmpty(found.lang) ? found.lang : server.lang) ?? "";
            return true;
        }
    }
}
