// Example for 004: create FenvatiaContext through RaContextFactory and show the SQL Server SQL a
// LINQ query over Users/Cards translates to. No SQL Server is needed: the provider manifest token
// is answered ("2012") instead of being read from a server.
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.SqlServer;
using System.Linq;
using DaldaLia.M5.DataAccessContract;
using RaEntityFrameworkContext;
using RaEntityFrameworkContext.Fenvatia.Context;

namespace Fenvatia.Example
{
    /// <summary>A system connection as the server hands it to the factory.</summary>
    internal class SystemConnection : IRaSystemConnection
    {
        private readonly string connectionString;

        public SystemConnection(bool connected, string connectionString)
        {
            IsConnected = connected;
            this.connectionString = connectionString;
        }

        public bool IsConnected { get; }

        public Dictionary<int, Permission> MyTableSecurityRights { get; } = new Dictionary<int, Permission>();

        public string GetDbConnectionString() => connectionString;
    }

    /// <summary>SQL Server provider, with the manifest token given rather than asked of a server.</summary>
    internal class OfflineSqlServerConfiguration : DbConfiguration
    {
        public OfflineSqlServerConfiguration(string manifestToken)
        {
            SetProviderServices(SqlProviderServices.ProviderInvariantName, SqlProviderServices.Instance);
            SetManifestTokenResolver(new FixedManifestToken(manifestToken));
        }

        private class FixedManifestToken : IManifestTokenResolver
        {
            private readonly string token;
            public FixedManifestToken(string token) { this.token = token; }
            public string ResolveManifestToken(DbConnection connection) => token;
        }
    }

    internal static class Program
    {
        private static int Main()
        {
            DbConfiguration.SetConfiguration(new OfflineSqlServerConfiguration("2012"));
            const string connStr = "Data Source=localhost;Initial Catalog=Fenvatia;Integrated Security=True";

            var offline = RaContextFactory.CreateContext<FenvatiaContext>(new SystemConnection(false, connStr));
            Console.WriteLine("Not connected: context " + (offline == null ? "is null" : "was created"));

            using (var context = RaContextFactory.CreateContext<FenvatiaContext>(new SystemConnection(true, connStr)))
            {
                if (context == null)
                {
                    Console.WriteLine("Connected: context could not be created");
                    return 1;
                }

                var container = ((IObjectContextAdapter)context).ObjectContext.MetadataWorkspace
                    .GetItems<System.Data.Entity.Core.Metadata.Edm.EntityContainer>(System.Data.Entity.Core.Metadata.Edm.DataSpace.CSpace)
                    .Single();
                Console.WriteLine("Connected: model built, " + container.EntitySets.Count + " entity sets, table of User: "
                    + context.GetTableName(typeof(RaEntityFrameworkContext.Fenvatia.Models.User)));

                var lastName = "Smith";
                var query = context.Users
                    .Where(u => u.LastName == lastName && u.Cards.Any(c => c.Blocked == 0))
                    .OrderBy(u => u.FirstName)
                    .Select(u => new { u.Id, u.FirstName, u.LastName, Cards = u.Cards.Count() });
                Console.WriteLine("SQL of the query:");
                Console.WriteLine(query.ToString());

                // The context's [DbFunction] RaSecurity is a table-valued store function (dbo.RaSecurity)
                // registered by the FunctionsConvention; composed into a query it becomes part of the SQL.
                var mySecurityGroups = new byte[32];
                var visibleCards = context.Cards
                    .Where(c => context.RaSecurity(mySecurityGroups, c.RaSecurityGroups).Any(r => r.Flag == 1))
                    .Select(c => c.CardIdentity);
                Console.WriteLine("SQL of a query through the RaSecurity store function:");
                Console.WriteLine(visibleCards.ToString());
            }

            return 0;
        }
    }
}
