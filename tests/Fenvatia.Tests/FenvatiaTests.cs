/*
 * Tests the Fenvatia Entity Framework context without reaching a database server. A fixed test
 * connection and an offline SQL Server configuration let RaContextFactory build a context, whose
 * LINQ queries are turned into SQL text and checked but never run. Further tests cover the table
 * and column mapping lookups, table permissions read from the connection, DataContract round trips
 * of the entities, and the Card extensions that edit the comma-terminated access group list.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.SqlServer;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using DaldaLia.M5.DataAccessContract;
using RaEntityFrameworkContext;
using RaEntityFrameworkContext.Fenvatia.Context;
using RaEntityFrameworkContext.Fenvatia.Models;
using RaEntityFrameworkContext.Fenvatia.ModelsExtensions;
using SystemResources;
using Xunit;

namespace Fenvatia.Tests
{
    /// <summary>
    /// Connection handed to the factory; tests set IsConnected to decide whether a context is made,
    /// and MyTableSecurityRights holds per-table permissions keyed by the RaTable number.
    /// </summary>
    internal class TestConnection : IRaSystemConnection
    {
        public bool IsConnected { get; set; }
        public Dictionary<int, Permission> MyTableSecurityRights { get; } = new Dictionary<int, Permission>();
        public string GetDbConnectionString() => "Data Source=localhost;Initial Catalog=Fenvatia;Integrated Security=True";
    }

    /// <summary>SQL Server provider with the manifest token answered, so no server is asked.</summary>
    internal class OfflineSqlServerConfiguration : DbConfiguration, IManifestTokenResolver
    {
        /// <summary>
        /// Gate and set register the global configuration at most once per process, even when xUnit
        /// runs test classes in parallel; Entity Framework 6 throws if SetConfiguration is called
        /// again or after the configuration is in use.
        /// </summary>
        private static readonly object Gate = new object();
        private static bool set;

        public OfflineSqlServerConfiguration()
        {
            SetProviderServices(SqlProviderServices.ProviderInvariantName, SqlProviderServices.Instance);
            SetManifestTokenResolver(this);
        }

        /// <summary>
        /// Answering the manifest token here stops Entity Framework from opening a connection to
        /// ask the server for its version, and "2012" selects SQL Server 2012 SQL generation.
        /// </summary>
        public string ResolveManifestToken(DbConnection connection) => "2012";

        public static FenvatiaContext CreateContext()
        {
            lock (Gate)
            {
                if (!set)
                {
                    DbConfiguration.SetConfiguration(new OfflineSqlServerConfiguration());
                    set = true;
                }
            }

            // The configuration has to be in place before the first context is built, hence the
            // order of the two steps.
            return RaContextFactory.CreateContext<FenvatiaContext>(new TestConnection { IsConnected = true });
        }
    }

    public class FenvatiaContextTests
    {
        [Fact]
        public void FactoryContextTranslatesUsersWithCardsQuery()
        {
            using (var context = OfflineSqlServerConfiguration.CreateContext())
            {
                // In Entity Framework 6, ToString on a query returns the SQL it would send,
                // without executing it.
                var sql = context.Users.Where(u => u.Cards.Any(c => c.Blocked == 1)).Select(u => u.LastName).ToString();

                // Users maps to dbo.Users, and Any over Cards brings in dbo.Cards linked by
                // PkUserNumber = FkUserNumber, with the constant written first in the comparison.
                Assert.Contains("FROM [dbo].[Users] AS [Extent1]", sql);
                Assert.Contains("FROM [dbo].[Cards] AS [Extent2]", sql);
                Assert.Contains("[Extent1].[PkUserNumber] = [Extent2].[FkUserNumber]", sql);
                Assert.Contains("1 = [Extent2].[Blocked]", sql);
            }
        }

        [Theory]
        [InlineData(false, false)]
        [InlineData(true, false)]
        public void FactoryGivesNullForMissingOrUnconnectedConnection(bool hasConnection, bool connected)
        {
            // The two cases are no connection at all and a connection whose IsConnected is false;
            // both must give null, not a context.
            var connection = hasConnection ? new TestConnection { IsConnected = connected } : null;
            Assert.Null(RaContextFactory.CreateContext<FenvatiaContext>(connection));
        }

        [Fact]
        public void RaSecurityComposesAsStoreFunction()
        {
            using (var context = OfflineSqlServerConfiguration.CreateContext())
            {
                var groups = new byte[32];
                var sql = context.Cards.Where(c => context.RaSecurity(groups, c.RaSecurityGroups).Any(r => r.Flag == 1))
                    .Select(c => c.Id).ToString();

                // RaSecurity must become a table-valued function call in the FROM clause, with the
                // array sent as the first query parameter and the card's RaSecurityGroups column
                // as the second argument.
                Assert.Contains("FROM [dbo].[RaSecurity](@p__linq__0, [Extent1].[RaSecurityGroups])", sql);
            }
        }

        [Theory]
        [InlineData("Id", "PkCardCounter")]
        [InlineData("NoSuchProperty", "?")]
        public void ColumnNameFollowsMapping(string property, string column)
        {
            using (var context = OfflineSqlServerConfiguration.CreateContext())
            {
                // GetColumnName gives the mapped column, e.g. Id to PkCardCounter, and "?" for a
                // property with no mapping.
                Assert.Equal("Cards", context.GetTableName(typeof(Card)));
                Assert.Equal(column, context.GetColumnName(typeof(Card), property));
            }
        }

        [Fact]
        public void TablePermissionDefaultsToAllWhenTableHasNoEntry()
        {
            var connection = new TestConnection();
            // Permission(1) is expected to grant Read but not Write.
            connection.MyTableSecurityRights[(int)RaTable.Card] = new Permission(1);

            // The context is null, so the result comes only from the connection's
            // MyTableSecurityRights; User has no entry there and gets every right.
            var card = ((DbContext)null).GetTablePermission(RaTable.Card, connection);
            var user = ((DbContext)null).GetTablePermission(RaTable.User, connection);

            Assert.True(card.Read);
            Assert.False(card.Write);
            Assert.True(user.Read && user.Write && user.Delete && user.Add && user.Permissions && user.PermissionStamp);
        }

        [Fact]
        public void EntitiesRoundTripThroughDataContractSerializer()
        {
            var user = new User { Id = 5, LastName = "Berg", WebAccess = null };
            user.Cards = new List<Card> { new Card { Id = 9, User = user } };
            // The serializer is built for the base type DbBase, so reading back a User needs the
            // derived entity types to be known to DbBase's data contract.
            var serializer = new DataContractSerializer(typeof(DbBase));
            var stream = new MemoryStream();

            serializer.WriteObject(stream, user);
            stream.Position = 0;
            var back = (User)serializer.ReadObject(stream);

            // After the round trip, a User reports BusinessPartner as its table, a null WebAccess
            // comes back as NoAccess, and the card's User is the same object as the user, so the
            // cycle User to Cards to User is kept as a reference.
            Assert.Equal(RaTable.BusinessPartner, back.RaTableNumber);
            Assert.Equal(WebbAccess.NoAccess, back.WebAccess);
            Assert.Same(back, back.Cards.Single().User);
            Assert.Equal(RaTable.Card, back.Cards.Single().RaTableNumber);
        }
    }

    public class CardExtensionsTests
    {
        [Theory]
        [InlineData(null, 3, "3,")]
        [InlineData("3,7,", 5, "3,7,5,")]
        [InlineData("3,7,", 7, "3,7,")]
        public void AddAccessGroupAppendsOnce(string before, int id, string after)
        {
            // FkAccessGroups lists ids each followed by a comma, and null counts as empty; an id
            // is appended only when absent, so "3,7," plus 5 gives "3,7,5,", while plus 7 it stays
            // "3,7,".
            var card = new Card { FkAccessGroups = before };
            card.AddAccessGroup(id);
            Assert.Equal(after, card.FkAccessGroups);
        }

        [Theory]
        [InlineData("3,7,", 9, "3,7,")]
        [InlineData("3,", 3, null)]
        [InlineData("3,7,3,", 3, "7,3,")]
        public void RemoveAccessGroupDropsFirstMatch(string before, int id, string after)
        {
            // Only the first occurrence is removed ("3,7,3," without 3 gives "7,3,"), an absent id
            // leaves the list unchanged, and an emptied list is stored as null, not as an empty
            // string.
            var card = new Card { FkAccessGroups = before };
            card.RemoveAccessGroup(new AccessGroup { Id = id });
            Assert.Equal(after, card.FkAccessGroups);
        }

        [Fact]
        public void RemoveAllAccessGroupsStoresNull()
        {
            var card = new Card { FkAccessGroups = "3,7," };
            card.RemoveAllAccessGroups();
            Assert.Null(card.FkAccessGroups);
        }

        [Fact]
        public void NonNumericEntryThrows()
        {
            var card = new Card { FkAccessGroups = "3,x," };
            // Entries are parsed as numbers, so one non-numeric entry makes even an add fail with
            // FormatException.
            Assert.Throws<FormatException>(() => card.AddAccessGroup(4));
        }
    }
}
