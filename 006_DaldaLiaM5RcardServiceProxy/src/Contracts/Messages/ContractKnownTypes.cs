using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using DaldaLia.M5.DataAccessContract;
using DaldaLia.M5.DataAccessContract.DataObjects;
using DaldaLia.M5.DataAccessContract.RaCliCommand;
using DaldaLia.M5.RcardService.DataTransferObjects;
using RaEntityFrameworkContext.Fenvatia.Models;

namespace DaldaLia.M5.RcardService.Messages
{
    /// <summary>
    /// The types that may travel in the object-typed members of the messages (DataClass.Data,
    /// DataClass.DataArray, DefaultResponse.Data, EntityResponse.EntityObjects and the members
    /// typed as a transfer object base). Mono ignores [ServiceKnownType] on sync operations, so the
    /// message classes name this list through [KnownType(nameof(GetKnownTypes))].
    /// </summary>
    public static class ContractKnownTypes
    {
        private static readonly Lazy<Type[]> _types = new Lazy<Type[]>(Collect);

        /// <summary>
        /// Every entity type (DbBase subclass) with its array form (DataClass.DataArray holds the
        /// array of a Save/Delete), every transfer object type, the remote commands, the result
        /// objects and the include list of the reads. A List and an array of one element type share
        /// one contract name, so only one of the two forms can be known.
        /// </summary>
        public static IEnumerable<Type> Types => _types.Value;

        private static Type[] Collect()
        {
            var types = new List<Type>();

            foreach (var entity in ConcreteSubclasses(typeof(DbBase)))
            {
                types.Add(entity);
                types.Add(entity.MakeArrayType());
            }

            types.AddRange(ConcreteSubclasses(typeof(TransferObject)));
            types.AddRange(ConcreteSubclasses(typeof(AbstractRaCliCommand)));

            types.AddRange(new[]
            {
                typeof(DbResult), typeof(QueryObject), typeof(List<string>)
            });

            return types.Distinct().ToArray();
        }

        private static IEnumerable<Type> ConcreteSubclasses(Type baseType)
        {
            Type[] candidates;
            try
            {
                candidates = baseType.Assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                candidates = ex.Types.Where(t => t != null).ToArray();
            }

            return candidates.Where(t => baseType.IsAssignableFrom(t) && t != baseType && t.IsClass && t.IsPublic
                                         && !t.IsAbstract && !t.ContainsGenericParameters)
                             .OrderBy(t => t.FullName, StringComparer.Ordinal);
        }
    }
}
