using System.Collections.Generic;

namespace DaldaLia.M5.DataAccessContract
{
    /// <summary>
    /// A connection to one system's database, as the DAOs and the context factory take it.
    /// </summary>
    public interface IRaSystemConnection
    {
        /// <summary>
        /// True once the connection has been opened to its system.
        /// </summary>
        bool IsConnected { get; }

        /// <summary>
        /// The logged-on user's rights per table, keyed by the table number (SystemResources.RaTable).
        /// </summary>
        Dictionary<int, Permission> MyTableSecurityRights { get; }

        /// <summary>
        /// The connection string of the system's database.
        /// </summary>
        string GetDbConnectionString();
    }
}
