/*
 * Resolves dot-separated property paths by reflection and reads required XML attributes.
 * GetPropertyTypeByPath walks a path such as "Unit.Id" one segment at a time, moving to each
 * property's declared type, and returns the type of the last property. GetValueByPath walks the
 * path the same way but also reads each property's value, so the object and its declared type
 * advance together. A path that is not a string, or is empty, returns null from the type lookup
 * and the unchanged object from the value lookup. GetObligatoryAttribute returns an attribute's
 * value or throws ConfigurationException when the attribute is absent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Torsalin.Common.Helpers;
using Torsalin.MetaData.Configuration.Part;
using System.Xml.Linq;

namespace Torsalin.Server.MetaData.Configuration.Readers {
    class PropertyHelper {
        /// <summary>
        /// Intermediate segments match names case-insensitively, but the final segment must match
        /// exactly. For example, "unit.Id" finds Unit and returns the type of Id, while "Unit.id"
        /// throws when the property is named Id. A missing segment at any position throws
        /// SpecObjExc.
        /// </summary>
        static internal Type GetPropertyTypeByPath(Type t, object PropertyPath) {
            if (!(PropertyPath is string)) {
                return null;
            }
            string p = (string) PropertyPath;
            if (p == "") {
                return null;
            }
            var parts = p.Split('.');
            // Path builds up the segments walked so far and is used only in the error message for
            // the final segment.
            string Path = "";
            for (int i = 0; i < parts.Length; i++) {
                string v = parts[i];
                Path = Path + v;
                //Проходим дальше по пути
                if (i + 1 < parts.Length) {
                    // Intermediate segments match case-insensitively among all public instance
                    // properties of the current type.
                    var properties = t.GetProperties(BindingFlags.Instance | BindingFlags.Public).ToList();
                    var property = properties.FirstOrDefault(x => x.Name.ToUpper() == v.ToUpper());
                    if (property == null) throw new SpecObjExc("[PropertyHelper.GetPropertyTypeByPath] Не найдено свойство не пример", v);
                    t = property.PropertyType;
                    Path = Path + ".";
                } else {
                    var Values = new List<PropertyInfo>();
                    foreach (var field in t.GetProperties(BindingFlags.Instance | BindingFlags.Public)) {
                        Values.Add(field);
                    }
                    var Property = Values.FirstOrDefault(x => x.Name == v);
                    if (Property == null) {
                        throw new SpecObjExc("[PropertyHelper.GetPropertyTypeByPath] В поле Property[{0}], Path[{1}] обнаружена ошибка, такого пути не найдено", p, Path);
                    }
                    return Property.PropertyType;
                }
            }
            // Split returns at least one element, so the loop returns or throws before reaching
            // this line.
            return null;
        }

        /// <summary>
        /// Properties are looked up on objectType rather than on obj.GetType(), so members that
        /// exist only on a derived runtime type are not found. A missing intermediate property
        /// throws whatever ThrowOnNotFound is. A null object on the way, or a missing final
        /// property, throws only when ThrowOnNotFound is true and otherwise yields null. For
        /// example, with path "Customer.Name" and Customer null, the result is null when
        /// ThrowOnNotFound is false.
        /// </summary>
        static internal object GetValueByPath(object obj, Type objectType, object Path, bool ThrowOnNotFound) {
            if (!(Path is string)) {
                return obj;
            }
            string p = (string) Path;
            if (p == "") {
                return (obj);
            }
            var parts = p.Split('.');
            string PathPart = "";
            for (int i = 0; i < parts.Length; i++) {
                string EnumerableProperties = "";
                string v = parts[i];
                PathPart = PathPart + v;
                //Проходим дальше по пути
                if (i + 1 < parts.Length) {
                    // GetProperty(string) matches the exact, case-sensitive name, unlike the
                    // case-insensitive intermediate match in GetPropertyTypeByPath.
                    var property = objectType.GetProperty(v);
                    if (property == null) {
                        // The error text lists the current type's public properties whose types
                        // implement IEnumerable. Because string implements IEnumerable, string
                        // properties appear in this list too.
                        EnumerableProperties = objectType.GetProperties(BindingFlags.Instance | BindingFlags.Public).Where(x => typeof(System.Collections.IEnumerable).IsAssignableFrom(x.PropertyType)).Select(x => x.Name).Join("\n");
                        throw new SpecObjExc(@"[PropertyHelper.GetValueByPath] Path:{0} Не найдено свойство не пример:{1}
Перечислимые объекты: {2}", Path, v, EnumerableProperties);
                    }
                    // The property is checked before the null object, so a misspelled path is
                    // reported even when the value is null.
                    if (obj == null) {
                        if (ThrowOnNotFound) throw new SpecObjExc("[PropertyHelper.GetValueByPath] В поле Property[{0}], Path[{1}] обнаружена ошибка, при получении пути", p, PathPart);
                        return null;
                    }
                    obj = property.GetValue(obj, null);
                    objectType = property.PropertyType;
                    PathPart = PathPart + ".";
                } else {
                    if (obj == null) {
                        if (ThrowOnNotFound) throw new SpecObjExc("[PropertyHelper.GetValueByPath] В поле Property[{0}], Path[{1}] обнаружена ошибка, при получении пути", p, PathPart);
                        return null;
                    }
                    var Values = new List<PropertyInfo>();
                    foreach (var field in objectType.GetProperties(BindingFlags.Instance | BindingFlags.Public)) {
                        Values.Add(field);
                    }
                    var Property = Values.FirstOrDefault(x => x.Name == v);
                    if (Property == null) {
                        EnumerableProperties = objectType.GetProperties(BindingFlags.Instance | BindingFlags.Public).Where(x => typeof(System.Collections.IEnumerable).IsAssignableFrom(x.PropertyType)).Select(x => x.Name).Join("\n");
                        if (ThrowOnNotFound) throw new SpecObjExc(@"[PropertyHelper.GetValueByPath] В поле Property[{0}], Path[{1}] обнаружена ошибка, такого пути не найдено
Перечислимые объекты: {2}", p, PathPart, EnumerableProperties);
                        return null;
                    }
                    return Property.GetValue(obj, null);
                }
            }
            return null;
        }

        /// <summary>
        /// node is cast directly to XElement, so any other type throws InvalidCastException. The
        /// exception message names both the element and the missing attribute.
        /// </summary>
        static public String GetObligatoryAttribute(object node, object name) {
            var n = (XElement)node;
            var val = n.Attribute(name as string);
            if (val == null) throw new ConfigurationException("Отсутствует атрибут {0}: {1}", n.Name, name);
            return val.Value;
        }
    }
}
