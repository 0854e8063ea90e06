using System;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.SqlServer;
using System.Diagnostics;
using System.Reflection;

namespace RaEntityFrameworkContext
{
    /// <summary>
    /// Base for all contexts made by RaContextFactory.CreateContext; the constructor takes a
    /// connection string, which the factory passes through Activator.
    /// </summary>
    public abstract class AbstractRaContext : DbContext
    {
        protected AbstractRaContext(string connStr)
            : base(connStr)
        {
            /**
             * Fix for C# compiler optimization trick.
             * this call ensures that the entity framework dll is copied to the bin folder when the library is built.
             */
            var initInstanceCall = SqlProviderServices.Instance;
        }

        /// <summary>
        /// Marked obsolete with error=true, so direct calls do not compile; only callers found by
        /// the stack check below reach the real save.
        /// </summary>
        [Obsolete("Do not use this method, use SaveChanges(IBridge) instead.", true)]
        public override int SaveChanges() {
            // Frame 1 is the immediate caller; a call from any type not named RaDataExtension gets
            // -1 and nothing is written.
            var stackTrace = new StackTrace();
            if (stackTrace.GetFrame(1).GetMethod().DeclaringType.Name.Equals("RaDataExtension"))
                return base.SaveChanges();
            else return -1;
        }
    }
}
