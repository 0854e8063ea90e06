// Stand-in for the access-control server (not the real server): a small host written from this
// project's client code (006) so the client can be run and tested without the real server.
//
// The in-memory "database": one list of rows per entity type of 004, loaded from the seed file at start.
// Queries use System.Linq.Dynamic.Core over the lists; includes fill the rows' own navigation members from
// the other lists (by foreign key); saved rows get new ids and stay for the life of the process.
// Views (VEls*, VMessage*) are read from their base table's rows, copied by member name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Reflection;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations.Schema;
using DaldaLia.M5.DataAccessContract;
using RaEntityFrameworkContext.Fenvatia.Models;
using RaEntityFrameworkContext.Fenvatia.Models.Els;

namespace RcardServer
{
    public class DataStore
    {
        private static readonly MethodInfo CloneMethod = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        // View type -> base table type whose rows it shows.
        private static readonly Dictionary<Type, Type> Views = new Dictionary<Type, Type>
        {
            { typeof(VElsUser), typeof(User) },
            { typeof(VElsBookUser), typeof(User) },
            { typeof(VElsCard), typeof(Card) },
            { typeof(VElsDebTransaction), typeof(DEBTransaction) },
            { typeof(VElsBooking), typeof(ZBookArea) },
            { typeof(VRaSetting), typeof(RaSetting) },
        };


        private readonly object _lock = new object();
        private readonly Dictionary<Type, List<DbBase>> _tables = new Dictionary<Type, List<DbBase>>();
        private int _stamp;

        /// <summary>The entity type of 004 with this full name, or null.</summary>
        public static Type ResolveType(string fullName)
        {
            if (string.IsNullOrEmpty(fullName))
            {
                return null;
            }

            var t = typeof(DbBase).Assembly.GetType(fullName, false);
            return t != null && typeof(DbBase).IsAssignableFrom(t) ? t : null;
        }

        /// <summary>Adds a seed row as it is (its own id kept; 0 gets a new id).</summary>
        public void Add(DbBase row)
        {
            lock (_lock)
            {
                foreach (var nav in Navigations(row.GetType()))
                {
                    nav.SetValue(row, null);
                }

                var table = Table(row.GetType());
                if (row.Id == 0)
                {
                    row.Id = NextId(table);
                }

                // A stored row has its stamp (rowversion) from the start, as in the database.
                var stamp = row.GetType().GetProperty("RaStamp");
                if (stamp != null && stamp.PropertyType == typeof(string) && stamp.CanWrite && stamp.GetValue(row) == null)
                {
                    stamp.SetValue(row, "/" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + "-" + (++_stamp).ToString("D6"));
                }

                ViewRules.FillColumns(row);
                table.Add(row);
            }
        }

        /// <summary>Rows of a type matching a dynamic LINQ expression, ordered and paged, with includes.</summary>
        public List<DbBase> Select(Type type, string expression, IEnumerable<string> includes, int startRow = -1, int pageSize = -1, string orderBy = null, bool descending = false)
        {
            lock (_lock)
            {
                IEnumerable<DbBase> rows = Filter(type, expression);
                rows = Order(type, rows, orderBy, descending);
                if (startRow > 0)
                {
                    rows = rows.Skip(startRow);
                }

                if (pageSize > 0)
                {
                    rows = rows.Take(pageSize);
                }

                var result = rows.Select(Clone).ToList();
                foreach (var include in includes ?? Enumerable.Empty<string>())
                {
                    if (!string.IsNullOrWhiteSpace(include))
                    {
                        foreach (var row in result)
                        {
                            Include(row, include.Trim().Split('.'), 0);
                        }
                    }
                }

                return result;
            }
        }

        public long Count(Type type, string expression)
        {
            lock (_lock)
            {
                return Filter(type, expression).LongCount();
            }
        }

        /// <summary>Ids of all rows of a type, in id order.</summary>
        public List<int> Ids(Type type)
        {
            lock (_lock)
            {
                return Rows(type).Select(r => r.Id).OrderBy(i => i).ToList();
            }
        }

        /// <summary>
        /// Saves rows: a row with Id 0 is inserted with a new id, others replace the stored row of that id
        /// (or are inserted with it). Rows in a saved row's navigation lists are saved with it, linked by their
        /// foreign key.
        /// </summary>
        public DbResult Save(IEnumerable<DbBase> objects)
        {
            lock (_lock)
            {
                var inserted = new List<InsertedObjectInfo>();
                var count = 0;
                foreach (var o in objects.Where(o => o != null))
                {
                    count += SaveOne(o, inserted);
                }

                var result = new DbResult(count, DbResultStatus.SUCCESS);
                result.InsertedObjectInfoList.AddRange(inserted);
                return result;
            }
        }

        public DbResult Delete(IEnumerable<DbBase> objects)
        {
            lock (_lock)
            {
                var count = 0;
                foreach (var o in objects.Where(o => o != null))
                {
                    count += Table(o.GetType()).RemoveAll(r => r.Id == o.Id);
                }

                return new DbResult(count, DbResultStatus.SUCCESS);
            }
        }

        /// <summary>A stored row (not a copy) by type and id, or null. Callers hold no lock: change with care.</summary>
        public T Find<T>(int id) where T : DbBase
        {
            lock (_lock)
            {
                return (T)Table(typeof(T)).FirstOrDefault(r => r.Id == id);
            }
        }

        public List<T> All<T>() where T : DbBase
        {
            lock (_lock)
            {
                return Rows(typeof(T)).Cast<T>().ToList();
            }
        }

        private int SaveOne(DbBase o, List<InsertedObjectInfo> inserted)
        {
            var type = o.GetType();
            var row = Clone(o);
            var children = new List<Tuple<PropertyInfo, IEnumerable>>();
            foreach (var nav in Navigations(row.GetType()))
            {
                if (nav.GetValue(row) is IEnumerable list && !(list is string))
                {
                    children.Add(Tuple.Create(nav, list));
                }

                nav.SetValue(row, null);
            }

            // (a stamp as the client's ValidateRaStamp takes it: "/" first, 20 to 99 characters)
            var stamp = row.GetType().GetProperty("RaStamp");
            if (stamp != null && stamp.PropertyType == typeof(string) && stamp.CanWrite)
            {
                stamp.SetValue(row, "/" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + "-" + (++_stamp).ToString("D6"));
            }

            ViewRules.FillColumns(row);
            var table = Table(type);
            if (row.Id == 0)
            {
                row.Id = NextId(table);
                inserted.Add(new InsertedObjectInfo(row.Id, o.GetType().FullName));
                table.Add(row);
            }
            else
            {
                var at = table.FindIndex(r => r.Id == row.Id);
                if (at >= 0)
                {
                    table[at] = row;
                }
                else
                {
                    table.Add(row);
                }
            }

            // The caller's object gets the new id and stamp too (its navigation lists stay as sent).
            o.Id = row.Id;
            if (stamp != null && stamp.CanWrite && stamp.PropertyType == typeof(string))
            {
                stamp.SetValue(o, stamp.GetValue(row));
            }

            var count = 1;
            foreach (var child in children)
            {
                foreach (var c in child.Item2.OfType<DbBase>())
                {
                    var fk = ForeignKeyTo(c.GetType(), row.GetType(), child.Item1);
                    if (fk != null)
                    {
                        SetInt(fk, c, row.Id);
                    }

                    count += SaveOne(c, inserted);
                }
            }

            return count;
        }

        private IEnumerable<DbBase> Filter(Type type, string expression)
        {
            var rows = Rows(type);
            if (string.IsNullOrWhiteSpace(expression))
            {
                return rows;
            }

            var lambda = DynamicExpressionParser.ParseLambda(ParsingConfig.Default, type, typeof(bool), expression);
            var test = lambda.Compile();
            return rows.Where(r =>
            {
                try
                {
                    return (bool)test.DynamicInvoke(r);
                }
                catch (TargetInvocationException)
                {
                    // e.g. a string function on a null column: the row does not match (as SQL NULL would not).
                    return false;
                }
            }).ToList();
        }

        private static IEnumerable<DbBase> Order(Type type, IEnumerable<DbBase> rows, string orderBy, bool descending)
        {
            if (string.IsNullOrWhiteSpace(orderBy))
            {
                return rows.OrderBy(r => r.Id);
            }

            var typed = Array.CreateInstance(type, 0);
            var list = rows.ToList();
            typed = Array.CreateInstance(type, list.Count);
            for (var i = 0; i < list.Count; i++)
            {
                typed.SetValue(list[i], i);
            }

            var ordering = descending && !orderBy.Trim().EndsWith("desc", StringComparison.OrdinalIgnoreCase) && !orderBy.Contains(",")
                ? orderBy + " descending"
                : orderBy;
            return typed.AsQueryable().OrderBy(ordering).Cast<DbBase>().ToList();
        }

        // Fills one navigation member (path[depth]) of a row, then goes on along the path.
        private void Include(DbBase row, string[] path, int depth)
        {
            if (row == null || depth >= path.Length)
            {
                return;
            }

            var nav = row.GetType().GetProperty(path[depth]);
            if (nav == null || !IsNavigation(nav))
            {
                return;
            }

            var value = nav.GetValue(row);
            if (value == null)
            {
                value = Related(row, nav);
                nav.SetValue(row, value);
            }

            if (value is IEnumerable list)
            {
                foreach (var r in list.OfType<DbBase>())
                {
                    Include(r, path, depth + 1);
                }
            }
            else
            {
                Include(value as DbBase, path, depth + 1);
            }
        }

        // Copies of the rows a navigation member of a row points at.
        private object Related(DbBase row, PropertyInfo nav)
        {
            var element = ElementType(nav.PropertyType);
            if (element == null)
            {
                // Reference: the row's own foreign key names the target.
                var fk = ForeignKeyOf(row.GetType(), nav);
                // (no key: a view sharing the row's key column, such as VMessageInfo's PkMessage, is the row's own)
                var id = fk == null ? (KeyColumn(row.GetType()) != null && KeyColumn(row.GetType()) == KeyColumn(nav.PropertyType) ? row.Id : (int?)null) : GetInt(fk, row);
                var target = id == null ? null : Rows(nav.PropertyType).FirstOrDefault(r => r.Id == id);
                return target == null ? null : Clone(target);
            }

            // List: the target rows' foreign key points back at this row...
            var back = ForeignKeyTo(element, row.GetType(), nav);
            List<DbBase> targets;
            if (back != null)
            {
                targets = Rows(element).Where(r => GetInt(back, r) == row.Id).ToList();
            }
            else
            {
                // ...or the row holds the target ids in a text column such as FkAccessGroups ("3,7,").
                var idsText = row.GetType().GetProperty("Fk" + nav.Name)?.GetValue(row) as string;
                var ids = (idsText ?? "").Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(s => int.TryParse(s.Trim(), out var i) ? i : -1).ToList();
                targets = Rows(element).Where(r => ids.Contains(r.Id)).ToList();
            }

            var listType = typeof(List<>).MakeGenericType(element);
            var result = (IList)Activator.CreateInstance(listType);
            foreach (var t in targets)
            {
                result.Add(Clone(t));
            }

            return result;
        }

        // The int member of "type" holding the id that the reference navigation "nav" points at.
        private static PropertyInfo ForeignKeyOf(Type type, PropertyInfo nav)
        {
            var attr = nav.GetCustomAttribute<ForeignKeyAttribute>();
            var names = new List<string>();
            if (attr != null)
            {
                names.Add(attr.Name);
            }

            names.Add("Fk" + nav.Name);
            names.Add("Fk" + nav.Name + "Number");
            names.Add("Fk" + nav.PropertyType.Name);
            names.Add(nav.Name == "Child" ? "FkChild" : nav.Name == "Parent" ? "FkParent" : "Fk" + nav.Name);
            names.Add(nav.PropertyType.Name); // Unit.System -> Unit.RaSystem (HasForeignKey(unit => unit.RaSystem))
            if (KeyColumn(nav.PropertyType) is string key && key.StartsWith("Pk"))
            {
                names.Add("Fk" + key.Substring(2)); // PkMessage -> FkMessage
            }
            return names.Select(n => type.GetProperty(n)).FirstOrDefault(p => p != null && IsIntLike(p.PropertyType));
        }

        // The int member of "element" pointing back at a row of "owner" (for the list navigation "nav").
        private static PropertyInfo ForeignKeyTo(Type element, Type owner, PropertyInfo nav)
        {
            var attr = nav.GetCustomAttribute<ForeignKeyAttribute>();
            if (attr != null && element.GetProperty(attr.Name) is PropertyInfo p0 && IsIntLike(p0.PropertyType))
            {
                return p0;
            }

            foreach (var back in element.GetProperties().Where(p => p.PropertyType == owner || p.PropertyType == BaseOf(owner) || BaseOf(p.PropertyType) == BaseOf(owner)))
            {
                var fk = ForeignKeyOf(element, back);
                if (fk != null)
                {
                    return fk;
                }
            }

            foreach (var n in new[] { "Fk" + owner.Name, "Fk" + owner.Name + "Number", "Fk" + BaseOf(owner).Name, "Fk" + BaseOf(owner).Name + "Number" })
            {
                var p = element.GetProperty(n);
                if (p != null && IsIntLike(p.PropertyType))
                {
                    return p;
                }
            }

            return null;
        }

        private static string KeyColumn(Type t) => t.GetProperty("Id")?.GetCustomAttribute<ColumnAttribute>()?.Name;

        private static bool IsIntLike(Type t) => t == typeof(int) || t == typeof(int?);

        private static int? GetInt(PropertyInfo p, object o) => (int?)p.GetValue(o);

        private static void SetInt(PropertyInfo p, object o, int value) => p.SetValue(o, value);

        private static Type ElementType(Type t)
        {
            if (t == typeof(string))
            {
                return null;
            }

            var e = t.IsGenericType && t.GetGenericArguments().Length == 1 ? t.GetGenericArguments()[0] : null;
            return e != null && typeof(DbBase).IsAssignableFrom(e) && typeof(IEnumerable).IsAssignableFrom(t) ? e : null;
        }

        private static bool IsNavigation(PropertyInfo p) =>
            p.CanWrite && (typeof(DbBase).IsAssignableFrom(p.PropertyType) || ElementType(p.PropertyType) != null);

        private static IEnumerable<PropertyInfo> Navigations(Type t) => t.GetProperties().Where(IsNavigation);

        private static Type BaseOf(Type t) => Views.TryGetValue(t, out var b) ? b : t;

        private List<DbBase> Table(Type t)
        {
            if (!_tables.TryGetValue(t, out var list))
            {
                list = new List<DbBase>();
                _tables[t] = list;
            }

            return list;
        }

        // The stored rows of a table, or a view's rows made from its base table.
        private List<DbBase> Rows(Type t)
        {
            var joined = ViewRules.Joined(this, t);
            if (joined != null)
            {
                return joined;
            }

            if (!Views.TryGetValue(t, out var b))
            {
                return Table(t);
            }

            var own = Table(t);
            var ownIds = new HashSet<int>(own.Select(r => r.Id));
            var rows = new List<DbBase>(own);
            foreach (var source in Table(b).Where(r => !ownIds.Contains(r.Id) && ViewRules.Shows(this, r, t)))
            {
                var view = (DbBase)Activator.CreateInstance(t);
                CopyMembers(source, view);
                ViewRules.Fill(this, source, view);
                rows.Add(view);
            }

            return rows;
        }

        // Copies same-named, same-typed data members (navigation members excluded).
        internal static void CopyMembers(object from, object to)
        {
            foreach (var p in to.GetType().GetProperties())
            {
                if (!p.CanWrite || IsNavigation(p))
                {
                    continue;
                }

                var s = from.GetType().GetProperty(p.Name);
                if (s != null && s.CanRead && p.PropertyType.IsAssignableFrom(s.PropertyType))
                {
                    p.SetValue(to, s.GetValue(from));
                }
            }
        }

        internal List<DbBase> RowsOf(Type t) => Rows(t);

        private static int NextId(List<DbBase> table) => table.Count == 0 ? 1 : table.Max(r => r.Id) + 1;

        private static DbBase Clone(DbBase row) => (DbBase)CloneMethod.Invoke(row, null);
    }
}
