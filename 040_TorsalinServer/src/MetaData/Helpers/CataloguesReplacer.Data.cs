using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Metadata.Edm;
using System.Data.Objects;
using System.Data.Objects.DataClasses;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace Torsalin.Server.MetaData.Helpers
{
    /// <summary>
    /// A catalogue that is not stored: CataloguesReplacer walks it but never replaces it.
    /// </summary>
    public interface IVirtualCatalogue
    {
    }

    /// <summary>
    /// A catalogue record that carries its own id.
    /// </summary>
    public interface ICatalogueRecord
    {
        Guid Id { get; }
    }

    /// <summary>
    /// A data object with the definition of its id and caption fields (dotted property paths).
    /// </summary>
    public interface IDataObjectBasic
    {
        DataObjectDefinition ObjectDef { get; set; }
    }

    public class DataObjectDefinition
    {
        public string IdField { get; set; }

        public string CaptionField { get; set; }
    }

    public static class VariousUtils
    {
        /// <summary>
        /// The first value of the entity's key; when it has none and useIdProperty is set, the
        /// value of its Id property; else null.
        /// </summary>
        public static object GetEntityId(object obj, bool useIdProperty)
        {
            var entity = obj as IEntityWithKey;
            if (entity != null && entity.EntityKey != null && entity.EntityKey.EntityKeyValues != null)
                return entity.EntityKey.EntityKeyValues[0].Value;

            PropertyInfo idProperty = useIdProperty ? obj.GetType().GetProperty("Id") : null;
            return idProperty == null ? null : idProperty.GetValue(obj, null);
        }
    }

    public static partial class CataloguesReplacer
    {
        /// <summary>
        /// Copies the non-null values of type's public settable properties from source to target:
        /// scalars always, single references (entities) unless scalarsOnly; key members and the
        /// EntityKey only when copyKeys; collections never.
        /// </summary>
        static void CopyData(object source, object target, Type type, bool copyKeys, bool scalarsOnly)
        {
            foreach (PropertyInfo prop in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!prop.CanRead || !prop.CanWrite || prop.GetIndexParameters().Any())
                    continue;

                var scalar = prop.GetCustomAttributes(typeof(EdmScalarPropertyAttribute), true).Cast<EdmScalarPropertyAttribute>().FirstOrDefault();
                bool isKey = prop.PropertyType == typeof(EntityKey) || (scalar != null && scalar.EntityKeyProperty);
                if (isKey && !copyKeys)
                    continue;

                bool isScalar = prop.PropertyType.IsValueType || prop.PropertyType == typeof(string) || prop.PropertyType == typeof(byte[]);
                if (!isScalar && (scalarsOnly || !typeof(IEntityWithKey).IsAssignableFrom(prop.PropertyType)))
                    continue;

                object value = prop.GetValue(source, null);
                if (value != null)
                    prop.SetValue(target, value, null);
            }
        }

        /// <summary>
        /// parameter.A.B... for the path { "A", "B", ... }.
        /// </summary>
        static Expression PropertyPath(Expression parameter, string[] path)
        {
            return path.Aggregate(parameter, Expression.Property);
        }
    }

    public static class CataloguesReplacerExtensions
    {
        public static bool IsDelegate(this Type type)
        {
            return typeof(Delegate).IsAssignableFrom(type);
        }

        public static bool IsIn<T>(this T value, params T[] values)
        {
            return values.Contains(value);
        }

        public static bool IsEqual(this object value, object other)
        {
            return Equals(value, other);
        }

        /// <summary>
        /// The CLR type of the model's entity type named by the last part of name (the part after
        /// the container or namespace).
        /// </summary>
        public static Type ResolveEntityTypeByName(this MetadataWorkspace workspace, string name)
        {
            string typeName = name.Substring(name.LastIndexOf('.') + 1);
            EntityType entityType = workspace.GetItems<EntityType>(DataSpace.CSpace).First(t => t.Name == typeName);
            var objectItems = (ObjectItemCollection)workspace.GetItemCollection(DataSpace.OSpace);
            return objectItems.GetClrType((StructuralType)workspace.GetObjectSpaceType(entityType));
        }

        /// <summary>
        /// The object set of the entity type as a query; throws when the context has no set for it.
        /// </summary>
        public static IQueryable CreateObjectSet(this ObjectContext context, Type entityType)
        {
            MethodInfo create = typeof(ObjectContext).GetMethod("CreateObjectSet", Type.EmptyTypes).MakeGenericMethod(entityType);
            try
            {
                return (IQueryable)create.Invoke(context, null);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        /// <summary>
        /// The state entry the context keeps for the key; null when it tracks no such entity.
        /// </summary>
        public static ObjectStateEntry GetObjectStateEntryOrEntityKey(this ObjectStateManager manager, EntityKey key)
        {
            ObjectStateEntry entry;
            return manager.TryGetObjectStateEntry(key, out entry) ? entry : null;
        }

        /// <summary>
        /// The value at a dotted property path ("Department.name"); null when a step is null.
        /// </summary>
        public static object GetPropertyValueWithNestedProperties(this object obj, string path)
        {
            foreach (string name in path.Split('.'))
            {
                if (obj == null)
                    return null;
                obj = obj.GetType().GetProperty(name).GetValue(obj, null);
            }
            return obj;
        }

        public static void SetPropertyValueWithNestedProperties(this object obj, string path, object value)
        {
            int last = path.LastIndexOf('.');
            object owner = last < 0 ? obj : obj.GetPropertyValueWithNestedProperties(path.Substring(0, last));
            owner.GetType().GetProperty(path.Substring(last + 1)).SetValue(owner, value, null);
        }
    }
}
