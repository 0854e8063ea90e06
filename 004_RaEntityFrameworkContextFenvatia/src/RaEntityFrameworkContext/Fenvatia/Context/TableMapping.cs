/*
 * Resolves the database table name, column names and per-table permission for entity types by
 * walking the Entity Framework metadata of a DbContext. An object-space entity is matched to its
 * conceptual entity set, then through the container mapping to the store table or scalar column
 * mappings. Results are cached per CLR type in two static dictionaries shared by every context, so
 * only the first call for a type walks the metadata and cached entries are never refreshed.
 */
namespace RaEntityFrameworkContext.Fenvatia.Context
{
    using System;
    using System.Data;
    using System.Data.Entity;
    using System.Data.Entity.Core.Mapping;
    using System.Data.Entity.Core.Metadata.Edm;
    using System.Data.Entity.Infrastructure;
    using System.Linq;
    using System.Collections.Generic;
    using DaldaLia.M5.DataAccessContract;
    using SystemResources;

    public static class TableMapping
    {
        /// <summary>
        /// Maps a CLR type to its resolved table name and is filled only by GetTableName.
        /// </summary>
        private static Dictionary<Type, string> TableName { get; set; }
        /// <summary>
        /// Maps each CLR type to a property-to-column map, which GetColumnName fills once per type
        /// and which may be empty.
        /// </summary>
        private static Dictionary<Type, Dictionary<string, string>> TableColumnMap { get; set; }

        static TableMapping()
        {
            TableName = new Dictionary<Type, string>();
            TableColumnMap = new Dictionary<Type, Dictionary<string, string>>();
        }

        public static Permission GetTablePermission(this DbContext dbContext, RaTable raTableNumber
          , IRaSystemConnection conn)
        {
            // Rights are keyed by the integer value of the table enum, and a table with no entry
            // gets a new Permission built from 255 instead of throwing.
            if(!conn.MyTableSecurityRights.ContainsKey((int)raTableNumber ))
            {
                return new Permission(255);
            }

            return conn.MyTableSecurityRights[(int)raTableNumber];
        }

        public static string GetColumnName(this DbContext dbContext, Type entType, string propertyName)
        {
            // A cached type whose map lacks the property falls through to the final lookup and
            // yields "?".
            if (TableColumnMap.ContainsKey(entType))
            {
                if (TableColumnMap[entType].ContainsKey(propertyName))
                {
                    return TableColumnMap[entType][propertyName];
                }
            }
            else
            {
                Dictionary<string, string> columnMap = new Dictionary<string, string>();
                MetadataWorkspace workspace
                    = ((IObjectContextAdapter) dbContext)
                    .ObjectContext.MetadataWorkspace;

                ObjectItemCollection objectItemCollection = (ObjectItemCollection)workspace
                  .GetItemCollection(DataSpace.OSpace);

                // Matching uses the simple name of the given type or of its base type, so a class
                // derived from a mapped entity resolves to that entity, and Single throws when
                // none or several match.
                EntityType entityType = workspace
                    .GetItems<EntityType>(DataSpace.OSpace)
                    .Single(
                        e =>
                            objectItemCollection.GetClrType(e).Name.Equals(entType.BaseType.Name) ||
                            objectItemCollection.GetClrType(e).Name.Equals(entType.Name)
                    );

                EntitySet entitySet = workspace
                    .GetItems<EntityContainer>(DataSpace.CSpace)
                    .Single()
                    .EntitySets
                    .Single(s => s.ElementType.Name.Equals(entityType.Name));

                // SingleOrDefault gives null when the set has no type mapping, which leaves the
                // map empty, but it still throws when there are several.
                EntityTypeMapping entityTypeMap = workspace
                    .GetItems<EntityContainerMapping>(DataSpace.CSSpace)
                    .Single()
                    .EntitySetMappings
                    .Single(s => s.EntitySet.Name.Equals(entitySet.Name))
                    .EntityTypeMappings.SingleOrDefault();

                if (entityTypeMap != null)
                {
                    MappingFragment fragment = entityTypeMap.Fragments
                        .SingleOrDefault();

                    if (fragment != null)
                    {
                        // Only scalar properties are kept, and for a repeated property name the
                        // first column wins.
                        foreach (PropertyMapping propertyMapping in fragment
                           .PropertyMappings
                           .Where(propertyMapping => propertyMapping is ScalarPropertyMapping && !columnMap
                           .ContainsKey(propertyMapping.Property.Name)))
                        {
                            columnMap
                               .Add(propertyMapping.Property.Name
                               , ((ScalarPropertyMapping)propertyMapping).Column.Name);
                        }
                    }
                }

                // The map is cached even when empty, so later calls for this type skip the
                // metadata and return "?" for every property.
                TableColumnMap.Add(entType, columnMap);
            }

            return TableColumnMap[entType]
                .ContainsKey(propertyName)
                ? TableColumnMap[entType][propertyName]
                : "?";
        }

        public static string GetTableName(this DbContext context, Type type)
        {
            if (TableName.ContainsKey(type))
            {
                return TableName[type];
            }

            MetadataWorkspace workspace
                = ((IObjectContextAdapter) context)
                .ObjectContext.MetadataWorkspace;

            ObjectItemCollection objectItemCollection = (ObjectItemCollection)workspace
                .GetItemCollection(DataSpace.OSpace);

            EntityType entityType = workspace
                .GetItems<EntityType>(DataSpace.OSpace)
                .Single(
                    e =>
                        objectItemCollection.GetClrType(e).Name.Equals(type.BaseType.Name) ||
                        objectItemCollection.GetClrType(e).Name.Equals(type.Name)
                );

            EntitySet entitySet = workspace
                .GetItems<EntityContainer>(DataSpace.CSpace)
                .Single()
                .EntitySets
                .Single(s => s.ElementType.Name.Equals(entityType.Name));

            // Unlike GetColumnName, every step uses Single, so a set with no type mapping or
            // fragment, or with several, throws here.
            EntitySet storeEntitySet = workspace
                .GetItems<EntityContainerMapping>(DataSpace.CSSpace)
                .Single()
                .EntitySetMappings
                .Single(s => s.EntitySet.Name.Equals(entitySet.Name))
                .EntityTypeMappings
                .Single()
                .Fragments
                .Single()
                .StoreEntitySet;

            // The table name comes from the store set's Table metadata property and falls back to
            // the store set name when that value is null.
            TableName.Add(type, (string)storeEntitySet.MetadataProperties["Table"].Value
                ?? storeEntitySet.Name);

            return TableName[type];
        }
    }
}
