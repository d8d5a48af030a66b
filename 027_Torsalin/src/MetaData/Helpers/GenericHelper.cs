using System;

namespace Torsalin.MetaData.Helpers
{
    internal static class GenericHelper
    {
        /// <summary>
        /// Создание объекта по третипизированному шаблону
        /// </summary>
        /// <param name="GenericType"></param>
        /// <param name="types"></param>
        /// <returns></returns>
        internal static Type GetGenericType(Type GenericType, params Type[] types)
        {
            // MakeGenericType requires GenericType to be a generic type definition, with one type
            // per parameter. For example, List<> with int gives List<int>.
            return GenericType.MakeGenericType(types);
        }
    }
}
