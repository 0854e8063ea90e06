// A small replacement for AutoMapper 4's static API (Mapper.CreateMap / Map /
// AssertConfigurationIsValid), written from this project's callers (006 ProxyDtoMapper,
// ByteTypeConverter, ImageTypeConverter). It holds only what they use. Rules, as in AutoMapper 4:
// - a destination member is a public property with a setter (of any visibility) or a get-only
//   collection property; it takes the source property of the same name (case-insensitive),
//   unless ForMember gives it a MapFrom or Ignore;
// - a value is mapped with the registered map for its runtime type; an Include on a base map
//   sends subtypes to their own map, and that map inherits the base map's member options;
//   a value asked for as an abstract base type is mapped with the registered map from its
//   runtime type to a subtype of that base;
// - collections (arrays, List, ObservableCollection, IEnumerable, ...) are mapped element by
//   element; a null source collection gives an empty collection, any other null stays null;
// - without a map, an assignable value is copied, and enums, strings and primitives are converted.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;

namespace AutoMapper
{
    public static class Mapper
    {
        private static readonly object Sync = new object();
        private static readonly List<TypeMap> Maps = new List<TypeMap>();

        public static IMappingExpression<TSource, TDestination> CreateMap<TSource, TDestination>()
        {
            lock (Sync)
            {
                TypeMap map = FindMap(typeof(TSource), typeof(TDestination));
                if (map == null)
                {
                    map = new TypeMap(typeof(TSource), typeof(TDestination));
                    Maps.Add(map);
                }
                return new MappingExpression<TSource, TDestination>(map, Sync);
            }
        }

        /// <summary>
        /// Map holds the same lock as CreateMap for the whole mapping, so calls into this stub run
        /// one at a time. AutoMapper does not serialize concurrent Map callers this way.
        /// </summary>
        public static TDestination Map<TDestination>(object source)
        {
            lock (Sync)
            {
                return (TDestination)MapValue(source, typeof(TDestination));
            }
        }

        /// <summary>
        /// Throws AutoMapperConfigurationException naming every destination member, of every map
        /// without a converter, that has neither a source member of its name, a MapFrom nor an
        /// Ignore, or whose source member type cannot be mapped to it.
        /// </summary>
        public static void AssertConfigurationIsValid()
        {
            lock (Sync)
            {
                var errors = new StringBuilder();
                foreach (TypeMap map in Maps.Where(m => m.Converter == null))
                {
                    foreach (PropertyInfo member in DestinationMembers(map.Destination))
                    {
                        MemberOptions options = OptionsFor(map, member.Name);
                        if (options != null)
                            continue;
                        PropertyInfo source = SourceMember(map.Source, member.Name);
                        if (source == null)
                            errors.AppendFormat("{0} -> {1}: {2} is not mapped{3}", map.Source.FullName, map.Destination.FullName, member.Name, Environment.NewLine);
                        else if (!CanMap(source.PropertyType, member.PropertyType))
                            errors.AppendFormat("{0} -> {1}: {2} ({3} to {4}) has no map{5}", map.Source.FullName, map.Destination.FullName, member.Name, source.PropertyType.FullName, member.PropertyType.FullName, Environment.NewLine);
                    }
                }
                if (errors.Length > 0)
                    throw new AutoMapperConfigurationException("Unmapped members were found:" + Environment.NewLine + errors);
            }
        }

        #region Mapping

        private static object MapValue(object source, Type destinationType)
        {
            if (source == null)
                return IsCollection(destinationType) ? MapCollection(new object[0], destinationType) : null;

            TypeMap map = ResolveMap(source.GetType(), destinationType);
            if (map != null)
                return map.Converter != null ? map.Converter(new ResolutionContext(source)) : MapObject(map, source);
            if (IsCollection(destinationType) && source is IEnumerable)
                return MapCollection((IEnumerable)source, destinationType);
            if (destinationType.IsInstanceOfType(source))
                return source;
            return ConvertValue(source, destinationType);
        }

        private static object MapObject(TypeMap map, object source)
        {
            if (map.Destination.IsAbstract || map.Destination.IsInterface)
                throw new AutoMapperMappingException(string.Format("Cannot create an instance of {0} (map {1} -> {0}).", map.Destination.FullName, map.Source.FullName));
            object destination = Activator.CreateInstance(map.Destination, true);
            foreach (PropertyInfo member in DestinationMembers(map.Destination))
            {
                MemberOptions options = OptionsFor(map, member.Name);
                if (options != null && options.Ignored)
                    continue;
                object value;
                if (options != null)
                    value = options.MapFrom(source);
                else
                {
                    PropertyInfo sourceMember = SourceMember(source.GetType(), member.Name);
                    if (sourceMember == null)
                        continue;
                    value = sourceMember.GetValue(source, null);
                }
                try
                {
                    SetMember(destination, member, MapValue(value, member.PropertyType));
                }
                catch (AutoMapperMappingException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    if (e is TargetInvocationException && e.InnerException != null)
                        e = e.InnerException;
                    throw new AutoMapperMappingException(string.Format("Mapping {0} -> {1}, member {2}: {3}", map.Source.FullName, map.Destination.FullName, member.Name, e.Message), e);
                }
            }
            return destination;
        }

        private static void SetMember(object destination, PropertyInfo member, object value)
        {
            MethodInfo setter = member.GetSetMethod(true);
            if (setter != null)
            {
                setter.Invoke(destination, new[] { value });
                return;
            }
            // A get-only collection is filled in place.
            var existing = member.GetValue(destination, null) as IList;
            if (existing == null || existing.IsReadOnly || existing.IsFixedSize)
                return;
            existing.Clear();
            foreach (object item in (IEnumerable)value)
                existing.Add(item);
        }

        private static object MapCollection(IEnumerable source, Type destinationType)
        {
            Type elementType = ElementType(destinationType);
            var items = new List<object>();
            foreach (object item in source)
                items.Add(MapValue(item, elementType));

            if (destinationType.IsArray)
            {
                Array array = Array.CreateInstance(elementType, items.Count);
                for (int i = 0; i < items.Count; i++)
                    array.SetValue(items[i], i);
                return array;
            }
            Type concrete = destinationType.IsInterface || destinationType.IsAbstract
                ? typeof(List<>).MakeGenericType(elementType)
                : destinationType;
            object collection = Activator.CreateInstance(concrete);
            var list = collection as IList;
            MethodInfo add = list == null ? concrete.GetMethod("Add", new[] { elementType }) : null;
            foreach (object item in items)
            {
                if (list != null)
                    list.Add(item);
                else if (add != null)
                    add.Invoke(collection, new[] { item });
                else
                    throw new AutoMapperMappingException("Cannot add elements to " + concrete.FullName);
            }
            return collection;
        }

        private static object ConvertValue(object source, Type destinationType)
        {
            Type target = Nullable.GetUnderlyingType(destinationType) ?? destinationType;
            try
            {
                if (target == typeof(string))
                    return source.ToString();
                if (target.IsEnum)
                {
                    if (source is string)
                        return Enum.Parse(target, (string)source, true);
                    if (source.GetType().IsEnum && Enum.IsDefined(target, source.ToString()))
                        return Enum.Parse(target, source.ToString());
                    return Enum.ToObject(target, Convert.ChangeType(source, Enum.GetUnderlyingType(target), CultureInfo.InvariantCulture));
                }
                if (source is IConvertible && typeof(IConvertible).IsAssignableFrom(target))
                    return Convert.ChangeType(source, target, CultureInfo.InvariantCulture);
            }
            catch (Exception e)
            {
                throw new AutoMapperMappingException(string.Format("Cannot convert {0} to {1}.", source.GetType().FullName, destinationType.FullName), e);
            }
            throw new AutoMapperMappingException(string.Format("Missing type map configuration or unsupported mapping: {0} -> {1}.", source.GetType().FullName, destinationType.FullName));
        }

        #endregion

        #region Maps and members

        private static TypeMap FindMap(Type source, Type destination)
        {
            return Maps.FirstOrDefault(m => m.Source == source && m.Destination == destination);
        }

        /// <summary>
        /// The map for a value of runtime type <paramref name="source"/> asked for as
        /// <paramref name="destination"/>: the map of the nearest source base type with exactly
        /// that destination, narrowed through Include; if that would build an abstract type, the
        /// map from the nearest source base type to the closest concrete subtype of the destination.
        /// </summary>
        private static TypeMap ResolveMap(Type source, Type destination)
        {
            TypeMap found = null;
            for (Type s = source; s != null && found == null; s = s.BaseType)
                found = FindMap(s, destination);
            if (found != null)
            {
                found = MostDerived(found, source);
                if (found.Converter != null || !found.Destination.IsAbstract)
                    return found;
            }
            for (Type s = source; s != null; s = s.BaseType)
            {
                TypeMap candidate = Maps
                    .Where(m => m.Source == s && !m.Destination.IsAbstract && destination.IsAssignableFrom(m.Destination))
                    .OrderBy(m => Depth(m.Destination))
                    .FirstOrDefault();
                if (candidate != null)
                    return MostDerived(candidate, source);
            }
            return found;
        }

        private static TypeMap MostDerived(TypeMap map, Type runtimeSource)
        {
            TypeMap best = map;
            foreach (Tuple<Type, Type> included in map.Includes)
            {
                TypeMap derived = FindMap(included.Item1, included.Item2);
                if (derived != null && derived.Source.IsAssignableFrom(runtimeSource) && best.Source.IsAssignableFrom(derived.Source))
                    best = derived;
            }
            return best == map ? map : MostDerived(best, runtimeSource);
        }

        private static int Depth(Type type)
        {
            int depth = 0;
            for (Type t = type; t != null; t = t.BaseType)
                depth++;
            return depth;
        }

        /// <summary>
        /// The member's own ForMember options, else those of a map that Includes this one.
        /// </summary>
        private static MemberOptions OptionsFor(TypeMap map, string member)
        {
            MemberOptions options;
            if (map.Members.TryGetValue(member, out options))
                return options;
            foreach (TypeMap baseMap in Maps.Where(m => m.Includes.Contains(Tuple.Create(map.Source, map.Destination))))
            {
                options = OptionsFor(baseMap, member);
                if (options != null)
                    return options;
            }
            return null;
        }

        /// <summary>
        /// Only properties count as destination members here. AutoMapper also maps public fields,
        /// which this stub leaves unset and never reports in AssertConfigurationIsValid.
        /// </summary>
        private static IEnumerable<PropertyInfo> DestinationMembers(Type type)
        {
            return PublicProperties(type).Where(p => p.GetSetMethod(true) != null || IsCollection(p.PropertyType));
        }

        /// <summary>
        /// A source member is found only as a property of the same name. AutoMapper also flattens,
        /// so a destination CustomerName is read from Customer.Name, and it reads Get-prefixed
        /// methods. Here such members stay unset in MapObject and are reported as not mapped by
        /// AssertConfigurationIsValid.
        /// </summary>
        private static PropertyInfo SourceMember(Type type, string name)
        {
            List<PropertyInfo> readable = PublicProperties(type).Where(p => p.GetGetMethod() != null).ToList();
            return readable.FirstOrDefault(p => p.Name == name)
                   ?? readable.FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Public instance properties, without indexers; a property hidden by a derived one of the
        /// same name is left out.
        /// </summary>
        private static IEnumerable<PropertyInfo> PublicProperties(Type type)
        {
            return type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.GetIndexParameters().Length == 0)
                .GroupBy(p => p.Name)
                .Select(g => g.OrderByDescending(p => Depth(p.DeclaringType)).First());
        }

        private static bool CanMap(Type source, Type destination)
        {
            if (destination.IsAssignableFrom(source) || ResolveMap(source, destination) != null)
                return true;
            if (IsCollection(destination) && IsCollection(source))
                return CanMap(ElementType(source), ElementType(destination));
            Type target = Nullable.GetUnderlyingType(destination) ?? destination;
            Type from = Nullable.GetUnderlyingType(source) ?? source;
            return target == typeof(string)
                   || (typeof(IConvertible).IsAssignableFrom(from) && typeof(IConvertible).IsAssignableFrom(target));
        }

        private static bool IsCollection(Type type)
        {
            return type != typeof(string) && typeof(IEnumerable).IsAssignableFrom(type);
        }

        private static Type ElementType(Type collectionType)
        {
            if (collectionType.IsArray)
                return collectionType.GetElementType();
            Type enumerable = collectionType.IsGenericType && collectionType.GetGenericTypeDefinition() == typeof(IEnumerable<>)
                ? collectionType
                : collectionType.GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>));
            return enumerable != null ? enumerable.GetGenericArguments()[0] : typeof(object);
        }

        #endregion
    }

    internal class MemberOptions
    {
        public bool Ignored;
        public Func<object, object> MapFrom;
    }

    internal class TypeMap
    {
        public TypeMap(Type source, Type destination)
        {
            Source = source;
            Destination = destination;
            Members = new Dictionary<string, MemberOptions>();
            Includes = new List<Tuple<Type, Type>>();
        }

        public Type Source { get; private set; }
        public Type Destination { get; private set; }
        public Dictionary<string, MemberOptions> Members { get; private set; }
        public List<Tuple<Type, Type>> Includes { get; private set; }
        public Func<ResolutionContext, object> Converter { get; set; }
    }

    public class AutoMapperConfigurationException : Exception
    {
        public AutoMapperConfigurationException(string message) : base(message)
        {
        }
    }

    public class AutoMapperMappingException : Exception
    {
        public AutoMapperMappingException(string message) : base(message)
        {
        }

        public AutoMapperMappingException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
