using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;

namespace Torsalin.Common.DataBase.DbProviderFactory
{
    /// <summary>
    /// Хранилище дескрипторов провайдеров данных.
    /// </summary>
    public static partial class DbProviderFactoryRepository
    {
        /// <summary>
        /// Таблица хранения дескрипторов провайдеров БД.
        /// </summary>
        private static DataTable dbProviderFactoryTable;

        static DbProviderFactoryRepository()
        {
            RegisterBuiltInDbProviders();
            // Registration runs before OpenTable. Swapping the two would load the table before
            // that registration takes place.
            OpenTable();
        }

        private static void OpenTable()
        {
            dbProviderFactoryTable = DbProviderFactories.GetFactoryClasses();
            // The key on InvariantName lets Rows.Find in Delete work. It also makes Rows.Add
            // reject a second row with the same invariant name.
            dbProviderFactoryTable.PrimaryKey = new[] { dbProviderFactoryTable.Columns["InvariantName"] };
        }

        /// <summary>
        /// Добавить дескриптор провайдера.
        /// </summary>
        /// <param name="provider">Дескриптор провайдера.</param>
        public static void Add(DbProviderFactoryDescription provider)
        {
            // An invariant already present leaves the stored entry as it is, with no error. A null
            // provider throws NullReferenceException here.
            if (GetAll().Any(p => p.Invariant == provider.Invariant))
                return;

            var dbProviderDescription = dbProviderFactoryTable.NewRow();
            dbProviderDescription["Name"] = provider.Name;
            dbProviderDescription["Description"] = provider.Description ?? string.Empty;
            dbProviderDescription["InvariantName"] = provider.Invariant;
            dbProviderDescription["AssemblyQualifiedName"] = provider.Type;

            dbProviderFactoryTable.Rows.Add(dbProviderDescription);
        }

        /// <summary>
        /// Удалить дескриптор провайдера.
        /// </summary>
        /// <param name="provider">Дескриптор провайдера.</param>
        public static void Delete(DbProviderFactoryDescription provider)
        {
            // Rows.Remove drops the row from the table entirely. An invariant that is not present
            // is ignored.
            var dbRow = dbProviderFactoryTable.Rows.Find(provider.Invariant);
            if (dbRow != null)
                dbProviderFactoryTable.Rows.Remove(dbRow);
        }

        /// <summary>
        /// Получить все дескрипторы провайдеров.
        /// </summary>
        /// <returns>Перечисление дескрипторов.</returns>
        public static IEnumerable<DbProviderFactoryDescription> GetAll()
        {
            // Lazy query: rows are read on each enumeration. Every result is a new descriptor, so
            // changing it does not change the table.
            return dbProviderFactoryTable.Rows
                            .OfType<DataRow>()
                            .Where(o => !o.RowState.In(DataRowState.Deleted, DataRowState.Detached))
                            .Select(o => new DbProviderFactoryDescription(o));
        }

        /// <summary>
        /// Получить дескриптор провайдера БД по Invariant-имени.
        /// </summary>
        /// <param name="invariant">Invariant-имя.</param>
        /// <returns>Дескриптор провайдера.</returns>
        public static DbProviderFactoryDescription GetByInvariant(string invariant)
        {
            // This scans the rows rather than using Rows.Find. Key values are compared with
            // Equals, so matching is case-sensitive, and null is returned when nothing matches.
            return dbProviderFactoryTable.Rows
                .OfType<DataRow>()
                .Where(o => !o.RowState.In(
                    DataRowState.Deleted, DataRowState.Detached) &&
                    dbProviderFactoryTable.PrimaryKey.Select(c => o[c.ColumnName]).SequenceEqual(new[] { invariant }))
                .Select(o => new DbProviderFactoryDescription(o))
                .FirstOrDefault();
        }

        /// <summary>
        /// Проверить наличие дескриптора провайдера по Invariant-имени.
        /// </summary>
        /// <param name="invariant">Invariant-имя.</param>
        /// <returns><value>True</value> - экземпляр содержится в хранилище,<value>False</value> - экземпляр не содержится в хранилище.</returns>
        public static bool Contains(string invariant)
        {
            return GetByInvariant(invariant) != null;
        }

    }
}
