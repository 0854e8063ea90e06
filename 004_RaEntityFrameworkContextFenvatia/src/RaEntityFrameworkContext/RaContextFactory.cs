using System;
using System.Data.Entity;
using System.Linq;
using System.Security.Policy;
using RaEntityFrameworkContext;
using DaldaLia.M5.DataAccessContract;

namespace RaEntityFrameworkContext
{
    /// <summary>
    /// Helper class do for creation of the Context object.
    /// It is fully implemented in this library.
    /// </summary>
    public static class RaContextFactory
    {
        /// <summary>
        /// Creates the context for Entity Framework bound database.
        /// Using the connection, whether initialised or not
        /// </summary>
        /// <param name="connection"></param>
        /// <returns></returns>
        public static T CreateContext<T>(IRaSystemConnection connection) where T : AbstractRaContext
        {
            // Null when the connection is missing, not connected, or the context cannot be built.
            return CreateCtx<T>(connection);
        }
        /// <summary>
        /// Accepts any DbContext, so the save guard in AbstractRaContext does not apply to contexts
        /// made here.
        /// </summary>
        [Obsolete("Try not to use this method, use CreateContext instead which forces the context class to inherit from AbstractRaContext.")]
        public static T CreateDbCtx<T>(IRaSystemConnection connection) where T : DbContext {
            return CreateCtx<T>(connection);
        }
        /// <summary>
        /// T must have a public constructor taking one string; otherwise Activator throws and the
        /// catch turns that into null.
        /// </summary>
        private static T CreateCtx<T> (IRaSystemConnection connection) where T : DbContext {
            // An unconnected connection yields null rather than a context with an unusable
            // connection string.
            if (connection == null || !connection.IsConnected)
            {
                return null;
            }
            try
            {
                return (Activator.CreateInstance(typeof(T), connection.GetDbConnectionString())) as T;
            }
            catch(Exception)
            {
                // Every construction failure is swallowed, so callers must check for null.
                return null;
            }
        }
    }
}
