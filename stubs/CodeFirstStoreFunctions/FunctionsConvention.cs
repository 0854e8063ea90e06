// A small replacement for the CodeFirstStoreFunctions library (FunctionsConvention<T>), written from
// this project's callers: FenvatiaContext adds new FunctionsConvention<FenvatiaContext>("dbo") to its
// model conventions so that its [DbFunction] methods returning IQueryable<TComplex> become
// table-valued store functions (dbo.<Name>) with a composable function import in the EF6 model.
namespace CodeFirstStoreFunctions
{
    using System;
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Data.Entity.Core.Mapping;
    using System.Data.Entity.Core.Metadata.Edm;
    using System.Data.Entity.Infrastructure;
    using System.Data.Entity.ModelConfiguration.Conventions;
    using System.Linq;
    using System.Reflection;

    public class FunctionsConvention<T> : IStoreModelConvention<EntityContainer>
        where T : DbContext
    {
        private readonly string defaultSchema;

        public FunctionsConvention(string defaultSchema)
        {
            this.defaultSchema = defaultSchema;
        }

        public void Apply(EntityContainer item, DbModel model)
        {
            foreach (var method in typeof(T).GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static))
            {
                var attribute = method.GetCustomAttribute<DbFunctionAttribute>();
                if (attribute == null)
                {
                    continue;
                }

                var returnType = method.ReturnType;
                // This stub throws for any [DbFunction] method that does not return IQueryable<>.
                // The CodeFirstStoreFunctions library also maps methods returning ObjectResult<>
                // to stored procedures.
                if (!returnType.IsGenericType || returnType.GetGenericTypeDefinition() != typeof(IQueryable<>))
                {
                    throw new NotSupportedException(
                        "Store function " + method.Name + " must return IQueryable<T> of a complex type.");
                }

                AddTableValuedFunction(model, method, attribute.FunctionName, returnType.GetGenericArguments()[0]);
            }
        }

        private void AddTableValuedFunction(DbModel model, MethodInfo method, string name, Type resultClrType)
        {
            // Only a complex type of the model is accepted as the result here. The library also
            // lets a table-valued function return an entity type.
            var complexType = model.ConceptualModel.ComplexTypes.SingleOrDefault(c => c.Name == resultClrType.Name);
            if (complexType == null)
            {
                throw new InvalidOperationException(
                    "The result type " + resultClrType.Name + " of store function " + name + " is not a complex type of the model.");
            }

            // Store side: dbo.<name>(params) returning a table whose columns are the complex type's properties.
            var storeColumns = complexType.Properties
                .Select(p => EdmProperty.Create(p.Name, StoreTypeOf(model, p.TypeUsage)))
                .ToList();
            var storeFunction = EdmFunction.Create(
                name,
                model.StoreModel.EntityTypes.Select(e => e.NamespaceName).FirstOrDefault() ?? "CodeFirstDatabaseSchema",
                DataSpace.SSpace,
                new EdmFunctionPayload
                {
                    Schema = defaultSchema,
                    StoreFunctionName = name,
                    IsComposable = true,
                    IsBuiltIn = false,
                    IsNiladic = false,
                    IsFunctionImport = false,
                    ParameterTypeSemantics = ParameterTypeSemantics.AllowImplicitConversion,
                    Parameters = method.GetParameters()
                        .Select(p => FunctionParameter.Create(p.Name, StoreTypeOf(model, ConceptualTypeOf(p.ParameterType)).EdmType, ParameterMode.In))
                        .ToList(),
                    ReturnParameters = new[]
                    {
                        FunctionParameter.Create("ReturnType", RowType.Create(storeColumns, null).GetCollectionType(), ParameterMode.ReturnValue)
                    }
                },
                null);
            model.StoreModel.AddItem(storeFunction);

            // Conceptual side: a composable function import in the context's container.
            var functionImport = EdmFunction.Create(
                name,
                model.ConceptualModel.Container.Name,
                DataSpace.CSpace,
                new EdmFunctionPayload
                {
                    IsComposable = true,
                    IsFunctionImport = true,
                    Parameters = method.GetParameters()
                        .Select(p => FunctionParameter.Create(p.Name, ConceptualTypeOf(p.ParameterType).EdmType, ParameterMode.In))
                        .ToList(),
                    ReturnParameters = new[]
                    {
                        FunctionParameter.Create("ReturnType", complexType.GetCollectionType(), ParameterMode.ReturnValue)
                    }
                },
                null);
            model.ConceptualModel.Container.AddFunctionImport(functionImport);

            // Mapping: each complex property reads the column of the same name.
            var resultMapping = new FunctionImportResultMapping();
            resultMapping.AddTypeMapping(new FunctionImportComplexTypeMapping(
                complexType,
                new System.Collections.ObjectModel.Collection<FunctionImportReturnTypePropertyMapping>(
                    complexType.Properties
                        .Select(p => (FunctionImportReturnTypePropertyMapping)new FunctionImportReturnTypeScalarPropertyMapping(p.Name, p.Name))
                        .ToList())));
            model.ConceptualToStoreMapping.AddFunctionImportMapping(new FunctionImportMappingComposable(
                functionImport, storeFunction, resultMapping, model.ConceptualToStoreMapping));
        }

        private static TypeUsage ConceptualTypeOf(Type clrType)
        {
            var type = Nullable.GetUnderlyingType(clrType) ?? clrType;
            if (type.IsEnum)
            {
                type = Enum.GetUnderlyingType(type);
            }

            var primitive = PrimitiveType.GetEdmPrimitiveTypes().FirstOrDefault(p => p.ClrEquivalentType == type);
            if (primitive == null)
            {
                throw new NotSupportedException("Store function parameter type " + clrType.Name + " is not a primitive type.");
            }

            return TypeUsage.CreateDefaultTypeUsage(primitive);
        }

        private static TypeUsage StoreTypeOf(DbModel model, TypeUsage conceptual)
        {
            return model.ProviderManifest.GetStoreType(conceptual);
        }
    }
}
