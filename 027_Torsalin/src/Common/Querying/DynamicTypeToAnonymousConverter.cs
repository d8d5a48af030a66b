using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Torsalin.Common.Querying
{
    /// <summary>
    /// Convert Dynamic EF to Anonymous with Type
    /// </summary>
    public class DynamicTypeToAnonymousConverter
    {
        /// <summary>
        /// Casting in anonymous type
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="fromObject"></param>
        /// <returns></returns>
        public static T ConvertTo<T>(object fromObject)
        {
            // The cast succeeds only when T is the generic List or the generic type picked for the
            // root object; any other T throws InvalidCastException.
            T typedObj = (T)ConvertTo(fromObject, typeof(T));

            return typedObj;
        }
        public static object ConvertTo(object fromObject, Type srsType)
        {
            // The scan walks generic arguments and collects every generic type it meets, so the
            // lookups in searchNeedType can find the target types by name.
            var anonTypes = recursiveScanAnonymousTypes(srsType);

            var result = convertInt(fromObject, srsType, anonTypes);

            return result;
        }


        /// <summary>
        /// Convert Dynamic types
        /// </summary>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <param name="anonTypes"></param>
        /// <returns></returns>
        private static object convertInt(object from, Type to, List<Type> anonTypes)
        {
            // Any reference-type sequence is taken as a collection, including an entity's
            // navigation collections; a List of value types does not match and falls through to
            // the property path.
            if (from is IEnumerable<object>)
            {
                var results = new List<object>();

                var fromCollection = from as IEnumerable<object>;
                // The target is assumed to be a single-argument generic such as List of X; a
                // non-generic target leaves this null and MakeGenericType below throws.
                var toInternalCollectionType = to.GetGenericArguments().FirstOrDefault();

                foreach (var obj in fromCollection)
                {
                    var binded = convertInt(obj, toInternalCollectionType, anonTypes);

                    results.Add(binded);
                }

                var typeListGen = typeof(List<>);
                var typeList = typeListGen.MakeGenericType(toInternalCollectionType);

                // Items are added through dynamic so the runtime binds Add to the concrete element
                // type, which a cast to IEnumerable of object cannot reach.
                var inst = (IEnumerable<object>)Activator.CreateInstance(typeList);

                foreach (var t in results)
                {
                    (inst as dynamic).Add(t as dynamic);
                }

                return inst;
            }
            else
            {
                var internalType = from.GetType();
                // Only String, Int32, DateTime and Boolean properties are copied, in reflection
                // order; that order must match the generic parameter order and constructor
                // argument order of the target type.
                var propsDyn = internalType.GetProperties().Where(x => x.PropertyType == typeof(System.String) || x.PropertyType == typeof(System.Int32) || x.PropertyType == typeof(System.DateTime) || x.PropertyType == typeof(System.Boolean));

                var props = propsDyn.ToList();

                var csharpType = searchNeedType(checkType(to), anonTypes);

                // The property types become the type arguments, so an object with properties
                // string and int yields a type closed over String and Int32 with a two-argument
                // constructor.
                var newBindType = csharpType.GetGenericTypeDefinition().MakeGenericType(props.Select(x => x.PropertyType).ToArray());

                var concreteActivator = Activator.CreateInstance(newBindType,
                    props.Select(x => x.GetValue(from, null)).ToArray());

                return concreteActivator;
            }

        }

        /// <summary>
        /// Check Type
        /// </summary>
        /// <param name="currentType"></param>
        /// <param name="anonTypes"></param>
        /// <returns></returns>
        private static Type searchNeedType(Type currentType, List<Type> anonTypes)
        {
            // A type two steps from ValueType is matched by its base type's name; all other types
            // are matched by their own name.
            if (currentType.BaseType.BaseType == typeof(System.ValueType))
            {
                var findOp = anonTypes.Where(y => y.ToString() == currentType.BaseType.ToString());

                var foundT = findOp.FirstOrDefault();

                return foundT;
            }
            else
            {
                var foundType = anonTypes.Where(y => y.ToString() == currentType.ToString()) .FirstOrDefault();

                return foundType;
            }
        }

        /// <summary>
        /// Descriptor type
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        private static string typeDescriptorByPropTypes(Type t, bool replaceTypes = false, List<Type> visitedTypes = null)
        {
            if (visitedTypes == null)
            {
                visitedTypes = new List<Type>();
            }

            // Unsupported property types are marked with a sentinel and dropped, so a type with
            // string, decimal and int properties gives "<String,Int32>".
            Func<Type, string> typeTransform = pt => pt == typeof(System.String) || pt == typeof(System.Int32) || pt == typeof(System.DateTime) || pt == typeof(System.Boolean)
                ? (replaceTypes ? checkType(pt).Name : pt.Name)
                : "UNNEEDTYPE";

            var typeDescriptor = "<" + String.Join(",", t.GetProperties().Select(x => typeTransform(x.PropertyType) == "UNNEEDTYPE" ? null : typeTransform(x.PropertyType)).Where(g => g != null).ToList()) + ">";

            return typeDescriptor;
        }

        /// <summary>
        /// Check types
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        private static Type checkType(Type t)
        {
            // Maps each supported primitive to its open generic wrapper; any other type is
            // returned unchanged.
            if (t == typeof(System.String))
            {
                return typeof(StringType<>);
            }
            else if (t == typeof(System.Int32))
            {
                return typeof(IntType<>);
            }
            else if (t == typeof(System.Boolean))
            {
                return typeof(BoolType<>);
            }
            else if (t == typeof(System.DateTime))
            {
                return typeof(DateTimeType<>);
            }
            else
            {
                return t;
            }
        }

        /// <summary>
        /// Scan in dynamic types, search dynamical type
        /// </summary>
        /// <param name="t"></param>
        /// <param name="visitedTypes"></param>
        /// <param name="foundTypes"></param>
        /// <returns></returns>
        private static List<Type> recursiveScanAnonymousTypes(Type t, List<Type> foundTypes = null, List<Type> visitedTypes = null)
        {
            if (foundTypes == null)
            {
                foundTypes = new List<Type>();
            }

            if (visitedTypes == null)
            {
                visitedTypes = new List<Type>();
            }

            // Records each generic type and recurses into every generic argument, so nested generics
            // such as a list of lists are all visited; visitedTypes is passed along but never consulted.
            if (t.GetGenericArguments().Count() != 0)
            {
                foundTypes.Add(t);

                foreach (var genType in t.GetGenericArguments())
                {
                    recursiveScanAnonymousTypes(genType, foundTypes, visitedTypes);
                }
            }

            return foundTypes;
        }

    }
}
