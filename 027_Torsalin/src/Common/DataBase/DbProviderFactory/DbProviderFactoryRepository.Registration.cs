using System;
using System.Linq;

namespace Torsalin.Common.DataBase.DbProviderFactory
{
    public static partial class DbProviderFactoryRepository
    {
        /// <summary>
        /// Регистрация встроенных провайдеров; без реализации берутся провайдеры из конфигурации машины.
        /// </summary>
        static partial void RegisterBuiltInDbProviders();

        private static bool In<T>(this T value, params T[] values)
        {
            return values.Contains(value);
        }
    }
}
