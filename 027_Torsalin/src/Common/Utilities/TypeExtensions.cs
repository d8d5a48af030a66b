using System;
using System.Reflection;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Torsalin.Common.Utilities
{
    /// <summary>
    /// Extensions on types
    /// </summary>
    public static class TypeExtensions
    {
        /// <summary>
        /// Matches a method-side type that contains generic parameters against a generic parameter on the
        /// requested side; every other pair must be the same type.
        /// </summary>
        class SimpleTypeComparer : IEqualityComparer<Type>
        {
            public bool Equals(Type x, Type y)
            {
                if (x.ContainsGenericParameters && y.IsGenericParameter)
                {
                    return true;
                }
                return x == y;
            }

            /// <summary>
            /// SequenceEqual only calls Equals, so this hash never has to agree with the loose
            /// match above.
            /// </summary>
            public int GetHashCode(Type obj)
            {
                return obj.GetHashCode();
            }
        }

        /// <summary>
        /// WARNING: This avoids some problems with generics however it then
        /// picks the FIRST method it finds with matching parameter types.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="name"></param>
        /// <param name="parameterTypes"></param>
        /// <returns></returns>
        public static MethodInfo GetGenericMethod(this Type type, string name, Type[] parameterTypes)
        {
            // Only public methods are searched, and the parameter count must match exactly.
            var methods =
              from m in type.GetMethods()
              where m.Name == name
                && m.GetParameters().Select(pi => pi.ParameterType).SequenceEqual(parameterTypes, new TypeExtensions.SimpleTypeComparer())
              select m;
            // Null when nothing matches; with several matches the first in GetMethods order wins.
            return methods.FirstOrDefault();
        }
    }
}
