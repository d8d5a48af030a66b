/*
 * Walks an object graph by reflection and, for each entity whose type is listed in the catalogue
 * table, finds a stored record that matches on the listed fields, then moves the object's data
 * onto that record. Replace goes depth-first through reference-typed properties and enumerable
 * items before handling the object itself. The checkedObjects list is shared across the whole
 * recursion, so each object is processed at most once and cycles end. For a listed entity, Replace
 * builds a Where predicate at runtime and takes the first match. It copies data onto the match and
 * saves, gives the match a key and refreshes it, then detaches the original and copies again.
 * FindExistingCatalogue runs a separate lookup for another record with the same caption but a
 * different id, and GetEntityType supplies the model type for both.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Data.Objects;
using System.Data.Objects.DataClasses;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Torsalin.Interfaces.Data;
using Torsalin.Server.Services;
using EntityKeyValuePair = System.Data.EntityKeyMember;

namespace Torsalin.Server.MetaData.Helpers
{
    public static partial class CataloguesReplacer
    {
        /// <summary>
        /// Keys are compared with the runtime type's full name. The values are property names that
        /// must all be equal for a stored record to count as the same entry. If a type has no key
        /// here, Replace only recurses into that object and never queries for it.
        /// </summary>
        private static readonly Dictionary<string, List<string>> СataloguesList = new Dictionary<string, List<string>>
        {
            {"453cca2fd158495ca177d0715b3caf25", new List<string>() { "hierarchy", "list"}},
            {"455c0bb9c9e14928b72f91eb44caa52f", new List<string>() { "intcode", "caption"}},
            {"db3d620aeacb40a8afa9ec358ba03a46", new List<string>() { "intcode", "sname"}},
            {"50185cd7b5cd4a37bedcf9bcbe0afb21", new List<string>() { "credorg", "bkinn", "bkname", "intcode"}},
            {"62ccc55fde854f88959fa7931258a29b", new List<string>() { "list", "name", "intcode"}},
            {"ba21989232204d128d74d4bd179a48be", new List<string>() { "Department", "name", "intcode"}},
            {"f6d8862b6c844f288dfc26cbc4c87066", new List<string>() { "Department", "name", "surname", "patronymic", "intcode"}},
        };

        /// <summary>
        /// checkedObjects is created on the outermost call and passed down unchanged, so every
        /// level shares the same visited set. The context is checked after the list is set up, so a
        /// null context throws even when obj is null.
        /// </summary>
        public static void Replace(ObjectContext context, object obj, List<object> checkedObjects = null)
        {
            if (checkedObjects == null)
                checkedObjects = new List<object>();

            if (context == null)
                throw new ArgumentNullException("context");

            // Returning on an already visited object stops cycles between navigation properties
            // that point back at each other.
            if (obj == null || checkedObjects.Contains(obj))
                return;

            checkedObjects.Add(obj);

            // Runtime values whose (generic) type is one of these are treated as containers rather
            // than as single nested objects.
            var collectionTypes = new List<Type> { typeof(ICollection<>), typeof(IList<>), typeof(List<>), typeof(EntityCollection<>), typeof(MulticastDelegate), typeof(Delegate) };

            // A string is not walked, even though it is enumerable.
            if (obj.GetType() == typeof(string))
                return;
            var objectType = obj.GetType();
            // Only non-delegate properties of class or interface type can hold nested objects, so
            // value-typed properties are never visited.
            var propObjs = objectType.GetProperties().Where(prop => (!prop.PropertyType.IsDelegate()) && (prop.PropertyType.IsClass || prop.PropertyType.IsInterface)).ToList();

            foreach (PropertyInfo prop in propObjs)
            {
                // Indexers need arguments, and GetValue with null arguments would fail on them, so
                // they are skipped.
                if (prop.GetIndexParameters().Any())
                    continue;

                var val = prop.GetValue(obj, null);
                if (val == null)
                    continue;

                var propTypeC = val.GetType();

                // entityPropType is the T of the first ICollection<T> that the runtime type
                // implements, or the runtime type itself. Example: a List<Order> value gives
                // Order, and a Customer value gives Customer.
                var entityInf = propTypeC.GetInterfaces().FirstOrDefault(type => type.IsGenericType && type.GetGenericTypeDefinition() == typeof(ICollection<>));
                var entityPropType = entityInf != null ? entityInf.GetGenericArguments()[0] : val.GetType();

                var collectionType = propTypeC.IsGenericType ? propTypeC.GetGenericTypeDefinition() : propTypeC;
                // A value that is not a listed container and is not enumerable, either itself or
                // through its element type, is a single nested object and is recursed into
                // directly. Example: a Customer navigation value recurses here, while an
                // EntityCollection<Order> falls through to the item loop.
                if (!collectionTypes.Contains(collectionType) && entityPropType.GetInterface("IEnumerable") == null && collectionType.GetInterface("IEnumerable") == null)
                {
                    Replace(context, val, checkedObjects);
                    continue;
                }

                // A property whose value is not enumerable, or whose elements are values (such as
                // a byte array), is skipped here. Otherwise each of its elements is walked.
                if (!(val is IEnumerable) || entityPropType.IsValueType)
                    continue;

                foreach (var item in (IEnumerable)val)
                {
                    Replace(context, item, checkedObjects);
                }
            }

            // When obj is itself a collection (for example, a list passed in by the caller), its
            // items are walked after its properties.
            var enumerator = obj as IEnumerable;
            if (enumerator != null)
            {
                foreach (var item in enumerator)
                {
                    Replace(context, item, checkedObjects);
                }
            }

            // catalogueType is the model type resolved from the entity key when obj has a key in
            // the default container. Otherwise it is the CLR type, and it drives both the object
            // set and the predicate parameter.
            Type catalogueType = obj is IEntityWithKey ? GetEntityType(context, (IEntityWithKey)obj) : objectType;

            // Only EntityObject instances that are not virtual catalogues and whose runtime type
            // name is in the table go on to the lookup.
            if (!(obj is EntityObject) || obj is IVirtualCatalogue || !СataloguesList.ContainsKey(obj.GetType().FullName))
                return;

            // The id comes from ICatalogueRecord.Id, or from the entity key via GetEntityId. It
            // stays Guid.Empty when neither yields one, and later it is used only to fill an empty
            // key on the match.
            var id = Guid.Empty;
            if (obj is ICatalogueRecord)
                id = ((ICatalogueRecord)obj).Id;

            if (id == Guid.Empty)
            {
                var key = VariousUtils.GetEntityId(obj, true);
                if (key != null) id = (Guid)key;
            }

            IQueryable replacer = null;

            try
            {
                // If the context cannot create an object set for the type, the object is left as
                // it is and nothing is replaced.
                replacer = context.CreateObjectSet(catalogueType);
            }
            catch { return; }

            var resultTypeParameter = Expression.Parameter(catalogueType, "catalogue");

            // Each listed field becomes "catalogue.field == value read from obj". Example: the
            // list {"intcode", "caption"} gives catalogue.intcode == a and catalogue.caption == b.
            var conditions = СataloguesList[obj.GetType().FullName].Select(field => BinaryExpression.Equal(Expression.Property(resultTypeParameter, field), Expression.Constant(obj.GetPropertyValueWithNestedProperties(field)))).ToList();
            // Aggregate folds the comparisons pairwise, left to right, into a single conjunction:
            // ((c1 And c2) And c3).
            var equalityComparison = conditions.Aggregate(Expression.And);
            var predicate = Expression.Lambda(equalityComparison, resultTypeParameter);

            // Queryable.Where is called through an expression because the element type is only
            // known at runtime. The query runs against the store when it is enumerated.
            var catalogueObjects = replacer.Provider.CreateQuery(Expression.Call(typeof(Queryable), "Where", new Type[] { replacer.ElementType }, replacer.Expression, predicate));
            var enumerator2 = catalogueObjects.GetEnumerator();

            object catalogue = null;

            // Only the first matching row is used. Its enumerator is disposed before CopyData and
            // SaveChanges run on the same context.
            if (enumerator2.MoveNext())
            {
                catalogue = enumerator2.Current;
                var disposable2 = enumerator2 as IDisposable;
                if (disposable2 != null)
                    disposable2.Dispose();
                
                CopyData(obj, catalogue, catalogueType, false, true);
                
                context.SaveChanges();
            }

            // When there is no match, or the match is the very same instance, there is nothing to
            // swap.
            if (Equals(catalogue, default(object)) || catalogue == obj)
                return;

            var entityWithKey2 = catalogue as IEntityWithKey;
            var entityWithKey1 = obj as IEntityWithKey;

            var dataObjW = obj as IDataObjectBasic;
            var dataObjC = catalogue as IDataObjectBasic;

            // The original's ObjectDef is carried over to the match. The match also gets a fresh
            // Guid in its IdField when that field currently holds Guid.Empty.
            if (dataObjW != null && dataObjW.ObjectDef != null)
            {
                if (dataObjC != null)
                    dataObjC.ObjectDef = dataObjW.ObjectDef;

                var eo = catalogue as EntityObject;
                if (eo != null)
                {
                    var caption = eo.GetPropertyValueWithNestedProperties(dataObjW.ObjectDef.IdField);
                    if (caption != null && caption.IsEqual(Guid.Empty))
                        eo.SetPropertyValueWithNestedProperties(dataObjW.ObjectDef.IdField, Guid.NewGuid());
                }

                // This runs only for a match without IDataObjectBasic, when a CaptionField is
                // defined and the original has no entity set. It then looks for other records
                // whose caption equals the original's first key value (or its caption field when
                // it has no key) and whose id differs from the match's. If none exist, the match's
                // CFSearchText_SearchField gets a new Guid.
                if (dataObjC == null && !string.IsNullOrWhiteSpace(dataObjW.ObjectDef.CaptionField) && (!(obj is IEntityWithKey) || ((IEntityWithKey)obj).EntityKey == null || string.IsNullOrWhiteSpace(((IEntityWithKey)obj).EntityKey.EntitySetName)))
                {
                    var catalogueType2 = ((IEntityWithKey)catalogue).EntityKey.EntityContainerName == context.DefaultContainerName ?
                        context.MetadataWorkspace.ResolveEntityTypeByName(((IEntityWithKey)catalogue).EntityKey.EntityContainerName + "." + ((IEntityWithKey)catalogue).EntityKey.GetEntitySet(context.MetadataWorkspace).ElementType.Name) :
                        catalogue.GetType();
                    var finderClass = context.CreateObjectSet(catalogueType2);

                    var resultTypeParameter2 = Expression.Parameter(catalogueType2, "catalogue");

                    // Dotted field paths are split into segments for PropertyPath, e.g.
                    // "Owner.Name" becomes {"Owner", "Name"}.
                    var propertyAccess = PropertyPath(resultTypeParameter2, dataObjW.ObjectDef.CaptionField.Split('.').ToArray());
                    var propertyAccess2 = PropertyPath(resultTypeParameter2, dataObjW.ObjectDef.IdField.Split('.').ToArray());
                    var equalityComparison2 = Expression.Equal(propertyAccess, Expression.Constant(entityWithKey1 != null && entityWithKey1.EntityKey != null ? entityWithKey1.EntityKey.EntityKeyValues[0].Value : obj.GetPropertyValueWithNestedProperties(dataObjW.ObjectDef.CaptionField)));
                    var equalityComparison22 = Expression.NotEqual(propertyAccess2, Expression.Constant(catalogue.GetPropertyValueWithNestedProperties(dataObjW.ObjectDef.IdField)));
                    var and = Expression.And(equalityComparison2, equalityComparison22);
                    var predicate2 = Expression.Lambda(and, resultTypeParameter2);

                    var catalogueObjects2 = finderClass.Provider.CreateQuery(Expression.Call(typeof(Queryable), "Where", new Type[] { finderClass.ElementType }, finderClass.Expression, predicate2));

                    if (catalogueObjects2.IsNullOrEmpty())
                        ((dynamic)catalogue).CFSearchText_SearchField = Guid.NewGuid();
                }
            }

            var entityKey1 = entityWithKey1.EntityKey;
            var entityKey2 = entityWithKey2.EntityKey;

            // A match whose key has no values, or whose first value is Guid.Empty, receives the
            // original's id. The key member name is the original's first key name when the match
            // has a Guid property of that name, otherwise "Id". Example: original key
            // "CatalogueId", and the match has a Guid CatalogueId, gives CatalogueId = id.
            if ((entityKey2.EntityKeyValues == null || Guid.Empty.Equals(entityKey2.EntityKeyValues[0].Value)) && id != Guid.Empty)
            {
                if (entityKey2.EntityKeyValues == null)
                {
                    entityKey2.EntityKeyValues = new []{ new  EntityKeyValuePair()
                    {
                        Key = typeof(Guid) == catalogue.GetType().GetProperty(entityKey1.EntityKeyValues[0].Key).PropertyType ? entityKey1.EntityKeyValues[0].Key : "Id",
                        Value = id
                    }};
                }
                else
                {
                    entityKey2.EntityKeyValues[0] = new EntityKeyValuePair()
                    {
                        Key = typeof(Guid) == catalogue.GetType().GetProperty(entityKey1.EntityKeyValues[0].Key).PropertyType ? entityKey1.EntityKeyValues[0].Key : "Id",
                        Value = id
                    };
                }

                // The rebuilt key is assigned back to the entity so that the context uses it.
                entityWithKey2.EntityKey = entityKey2;
            }

            var state = context.ObjectStateManager.GetObjectStateEntryOrEntityKey(entityWithKey2.EntityKey);

            // For an Unchanged match, ClientWins keeps the in-memory values and marks them to be
            // written at the next save.
            if (state.State.IsIn(EntityState.Unchanged))
            {
                Type type = obj.GetType();

                // The property named after the original's first key member is left out.
                type.GetProperties().Where(prop => (!prop.PropertyType.IsDelegate()) && (prop.PropertyType.IsClass || prop.PropertyType.IsInterface) && (entityWithKey1.EntityKey == null || (entityWithKey1.EntityKey.EntityKeyValues == null || entityKey1.EntityKeyValues[0].Key != prop.Name))).ToList().ForEach(prop =>
                {
                    var val = prop.GetValue(obj, null);
                     
                    if (val == null)
                        return;

                    var collectionType = val.GetType().IsGenericType ? val.GetType().GetGenericTypeDefinition() : val.GetType();
                    if (!collectionTypes.Contains(collectionType)) 
                        return;

                    ((IEnumerable<object>)val).ToList().ForEach(val2 => context.ObjectStateManager.GetObjectStateEntryOrEntityKey(((IEntityWithKey)val2).EntityKey));
                });

                context.Refresh(RefreshMode.ClientWins, catalogue);
            }

            // The original is detached before the final copy, so the context no longer tracks it
            // alongside the match.
            context.Detach(obj);
            CopyData(obj, catalogue, catalogueType, false, false);
        }

        /// <summary>
        /// A key in the default container is resolved to "Container.ElementTypeName" through the
        /// metadata workspace. A null key, or a key in another container, falls back to the CLR
        /// type.
        /// </summary>
        static Type GetEntityType(ObjectContext context, IEntityWithKey ent)
        {
            return ent.EntityKey != null && ent.EntityKey.EntityContainerName == context.DefaultContainerName
                ? context.MetadataWorkspace.ResolveEntityTypeByName(ent.EntityKey.EntityContainerName + "." + ent.EntityKey.GetEntitySet(context.MetadataWorkspace).ElementType.Name)
                : ent.GetType();
        }

        /// <summary>
        /// Returns the first stored record of the same model type whose caption field equals the
        /// given object's caption and whose id field differs. It returns null when there is no
        /// ObjectDef, when CaptionField is empty or when nothing matches.
        /// </summary>
        public static object FindExistingCatalogue(ObjectContext context, object catalogue)
        {
            IDataObjectBasic dataCatalogue = catalogue as IDataObjectBasic;
            dynamic result = null;

            if (dataCatalogue != null && dataCatalogue.ObjectDef != null && !string.IsNullOrEmpty(dataCatalogue.ObjectDef.CaptionField))
            {
                var baseEntity = context.CreateObjectSet(GetEntityType(context, catalogue as EntityObject));

                var resultTypeParameter = Expression.Parameter(GetEntityType(context, catalogue as EntityObject), "catalogue");

                var captionField = PropertyPath(resultTypeParameter, dataCatalogue.ObjectDef.CaptionField.Split('.').ToArray());
                var idField = PropertyPath(resultTypeParameter, dataCatalogue.ObjectDef.IdField.Split('.').ToArray());
                var equalityComparison = Expression.Equal(captionField, Expression.Constant(catalogue.GetPropertyValueWithNestedProperties(dataCatalogue.ObjectDef.CaptionField)));
                var notEqualityComparison = Expression.NotEqual(idField, Expression.Constant(catalogue.GetPropertyValueWithNestedProperties(dataCatalogue.ObjectDef.IdField)));
                // Expression.And joins the "same caption" test with the "different id" test, so
                // the object never finds itself.
                var and = Expression.And(equalityComparison, notEqualityComparison);
                var predicate = Expression.Lambda(and, resultTypeParameter);

                var catalogueObjects = baseEntity.Provider.CreateQuery(Expression.Call(typeof(Queryable), "Where", new Type[] { baseEntity.ElementType }, baseEntity.Expression, predicate));

                var enumerator2 = catalogueObjects.GetEnumerator();

                if (enumerator2.MoveNext())
                {
                    result = enumerator2.Current;
                }
            }

            return result;
        }
    }
}
