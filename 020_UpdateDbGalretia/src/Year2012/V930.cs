using System;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(930)]
    public class v930 : IMigration
    {
        private static SchemaQualifiedObjectName Meteo = new SchemaQualifiedObjectName { Name = "Meteo", Schema = "dbo" };
        public ITransformationProvider Database
        {
            get;
            set;
        }

        /// <summary>
        /// Одна строка, в DDL, поясняющая что именно выполняется в миграции
        /// </summary>
        public string Name
        {
            get
            {
                return @" Добавление поля Forecast в таблицу Meteo";
            }
        }

        /// <summary>
        /// Накатывает миграцию на базу данных
        /// </summary>
        public void Apply()
        {
            // The default of false is needed because the column is NOT NULL. Existing Meteo rows
            // get false, and without a default adding the column would fail on a non-empty table.
            Database.AddColumn(Meteo, new Column("Forecast", ColumnType.Boolean(), ColumnProperty.NotNull, false));
        }

        /// <summary>
        /// Откатывает миграцию с базы данных
        /// </summary>
        public void Revert()
        {
            // The existence check lets Revert run safely even if Apply never added the column.
            if (Database.ColumnExists(Meteo, "Forecast"))
                Database.RemoveColumn(Meteo, "Forecast");
        }
    }
}
