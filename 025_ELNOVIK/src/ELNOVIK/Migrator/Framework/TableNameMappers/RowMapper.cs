using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

namespace ELNOVIK.Migrator.Framework.TableNameMappers
{
    /// <summary>
    /// Maps objects to table columns and back by property name. Where a type marks properties
    /// with [DataMember], only those are columns.
    /// </summary>
    public static class RowMapper
    {
        public static PropertyInfo[] Columns(Type type)
        {
            var props = type.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.CanRead && p.GetIndexParameters().Length == 0).ToArray();
            var marked = props.Where(p => p.IsDefined(typeof(DataMemberAttribute), true)).ToArray();
            return marked.Length > 0 ? marked : props;
        }

        /// <summary>
        /// Column names and values of an object; properties holding null are left out, so the
        /// column keeps its default.
        /// </summary>
        public static IList<KeyValuePair<string, object>> GetValues(object row)
        {
            return Columns(row.GetType())
                .Select(p => new KeyValuePair<string, object>(p.Name, p.GetValue(row, null)))
                .Where(v => v.Value != null)
                .ToList();
        }

        /// <summary>
        /// New object of the type filled from the record's columns that match a writable property.
        /// </summary>
        public static object Read(Type type, IDataRecord record)
        {
            var obj = Activator.CreateInstance(type);
            var props = Columns(type).Where(p => p.CanWrite).ToDictionary(p => p.Name, StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < record.FieldCount; i++)
            {
                PropertyInfo prop;
                if (record.IsDBNull(i) || !props.TryGetValue(record.GetName(i), out prop))
                    continue;
                var target = Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType;
                var value = record.GetValue(i);
                if (target == typeof(Guid))
                    value = value is Guid ? value : new Guid(value.ToString());
                else if (target == typeof(string))
                    value = Convert.ToString(value);
                else if (!target.IsInstanceOfType(value))
                    value = Convert.ChangeType(value, target);
                prop.SetValue(obj, value, null);
            }
            return obj;
        }
    }
}
