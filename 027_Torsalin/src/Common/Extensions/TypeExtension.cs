/*
 * Reflection helpers that tell whether a type can hold null and unwrap Nullable<T> to its
 * underlying type.
 */
using System;
using System.Runtime.CompilerServices;


namespace Torsalin.Common.Extensions
{
    public static class TypeExtension
    {
        /// <returns>true, if type is nullable</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsNullable(this Type targetType)
        {
            // Example: string and int? give true, int gives false.
            return targetType.IsClass || (targetType.IsGenericType && targetType.GetGenericTypeDefinition() == typeof(Nullable<>));
        }

        /// <returns>underlying type of Nullable or original type</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Type GetOriginalFromNullable(this Type targetType)
        {
            // Example: int? gives int; int and string come back unchanged.
            return (targetType.IsGenericType && targetType.GetGenericTypeDefinition() == typeof(Nullable<>)) ? Nullable.GetUnderlyingType(targetType) : targetType;
        }
    }
}
