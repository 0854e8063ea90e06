// Stand-in for the access-control server (not the real server): a small host written from this
// project's client code (006) so the client can be run and tested without the real server.
//
// The entity calls: Read/ReadMany/Select/SelectOne/Count by the entity type's full name (a dynamic LINQ
// expression, ordering and paging over the in-memory rows), Save and Delete. "signaldb" asks the server
// to pass a change on to the door controllers: this stand-in has none, so it has nothing to pass on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DaldaLia.M5.RcardService.Messages;
using RaEntityFrameworkContext.Fenvatia.Models;

namespace RcardServer
{
    public partial class RcardService
    {
        public EntityResponse Read(DefaultRequest request, string typeName)
        {
            return SelectOne(request, typeName);
        }

        public EntityResponse ReadMany(DefaultRequest request, string typeName)
        {
            return Select(request, typeName);
        }

        public EntityResponse Select(DefaultRequest request, string typeName)
        {
            return Call<EntityResponse>(request, Need.Logon, (s, r) =>
            {
                var rows = _store.Select(EntityType(typeName), Param<string>(request, "expression"), Includes(request),
                    request.StartRow, request.PageSize, request.OrderBy, request.OrderByDescending);
                r.EntityObjects = rows.Cast<object>().ToList();
            });
        }

        public EntityResponse SelectOne(DefaultRequest request, string typeName)
        {
            // No match answers one null entity (the client reads element 0 and treats null as "not found").
            return Call<EntityResponse>(request, Need.Logon, (s, r) =>
            {
                var row = _store.Select(EntityType(typeName), Param<string>(request, "expression"), Includes(request), -1, 1).FirstOrDefault();
                r.EntityObjects = new List<object> { row };
            });
        }

        public DefaultResponse Count(DefaultRequest request, string typeName)
        {
            return Call<DefaultResponse>(request, Need.Logon, (s, r) =>
                r.Data = _store.Count(EntityType(typeName), Param<string>(request, "expression")));
        }

        public DefaultResponse Save(DefaultRequest request)
        {
            return Call<DefaultResponse>(request, Need.Logon, (s, r) => r.Data = _store.Save(Objects(request)));
        }

        public DefaultResponse Delete(DefaultRequest request)
        {
            return Call<DefaultResponse>(request, Need.Logon, (s, r) => r.Data = _store.Delete(Objects(request)));
        }

        private static Type EntityType(string typeName)
        {
            return DataStore.ResolveType(typeName) ?? throw new ArgumentException("Unknown entity type: " + typeName);
        }

        private static IEnumerable<DbBase> Objects(DefaultRequest request)
        {
            var array = request.Parameters != null && request.Parameters.TryGetValue("objects", out var dc) ? dc?.DataArray : null;
            return (array ?? new object[0]).Select(o => o as DbBase ?? throw new ArgumentException("Not an entity: " + o?.GetType().FullName)).ToList();
        }

        private static IEnumerable<string> Includes(DefaultRequest request)
        {
            var value = Param<object>(request, "includes");
            return value is string one ? new[] { one } : (value as IEnumerable)?.OfType<string>() ?? Enumerable.Empty<string>();
        }

        /// <summary>A named argument's Data converted to T (default when missing or empty).</summary>
        private static T Param<T>(DefaultRequest request, string name)
        {
            if (request?.Parameters == null || !request.Parameters.TryGetValue(name, out var dc) || dc?.Data == null)
            {
                return default(T);
            }

            if (dc.Data is T t)
            {
                return t;
            }

            var target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            return (T)Convert.ChangeType(dc.Data, target, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
