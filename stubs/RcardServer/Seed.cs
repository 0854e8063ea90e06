// Stand-in for the access-control server (not the real server): a small host written from this
// project's client code (006) so the client can be run and tested without the real server.
//
// The seed file (seed.json beside the program): the operator accounts, the system name and the rows
// (by entity type name of 004) loaded into the in-memory store at start.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RaEntityFrameworkContext.Fenvatia.Models;

namespace RcardServer
{
    public class Operator
    {
        public string Name { get; set; }
        public string Password { get; set; }
        public int Language { get; set; }

        /// <summary>Rights sent in the server info (CanSeeUsers, ...); a right not listed is granted.</summary>
        public Dictionary<string, bool> Rights { get; set; } = new Dictionary<string, bool>();

        /// <summary>Most sessions logged on at once with this account (0 = no limit).</summary>
        public int MaxSessions { get; set; }
    }

    // Reads every public column of a row, also those an entity does not mark as DataMember (its DataContract would skip them).
    internal sealed class AllColumns : Newtonsoft.Json.Serialization.DefaultContractResolver
    {
        protected override IList<Newtonsoft.Json.Serialization.JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization) =>
            base.CreateProperties(type, MemberSerialization.OptOut);
    }

    public class Seed
    {
        public string SystemName { get; set; } = "System";
        public List<Operator> Operators { get; set; } = new List<Operator>();

        /// <summary>Minutes of idle time before a client logs its operator out (0 = never), sent in the server info.</summary>
        public int AutoLogoutTime { get; set; }

        /// <summary>API secrets that ValidateApiSecret accepts.</summary>
        public List<string> ApiSecrets { get; set; } = new List<string>();

        /// <summary>Database version sent in the server info.</summary>
        public int DatabaseVersion { get; set; }

        /// <summary>Loads a seed file into a new store.</summary>
        public static Seed Load(string path, DataStore store)
        {
            var json = JObject.Parse(File.ReadAllText(path));
            var seed = new Seed
            {
                SystemName = (string)json["system"] ?? "System",
                Operators = json["operators"]?.ToObject<List<Operator>>() ?? new List<Operator>(),
                AutoLogoutTime = (int?)json["autoLogoutTime"] ?? 0,
                DatabaseVersion = (int?)json["databaseVersion"] ?? 0,
                ApiSecrets = json["apiSecrets"]?.ToObject<List<string>>() ?? new List<string>()
            };

            if (json["rows"] is JObject rows)
            {
                foreach (var table in rows.Properties())
                {
                    var type = DataStore.ResolveType(table.Name)
                               ?? DataStore.ResolveType(typeof(DbBase).Namespace + "." + table.Name)
                               ?? DataStore.ResolveType(typeof(DbBase).Namespace + ".Els." + table.Name)
                               ?? throw new InvalidDataException("Seed: unknown entity type " + table.Name);
                    foreach (var row in (JArray)table.Value)
                    {
                        store.Add((DbBase)row.ToObject(type, JsonSerializer.CreateDefault(new JsonSerializerSettings { ContractResolver = new AllColumns() })));
                    }
                }
            }

            return seed;
        }
    }
}
