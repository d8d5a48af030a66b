using ELNOVIK.Migrator.Framework;
using System.Data;

namespace UpdateDb.Galretia.Year2013
{
    /// <summary>
    /// Добавление поля nNumberKrup в таблицу FiresLog
    /// </summary>
    [Migration(1530)]
    public class v1520AddnNumberKruptoFiresLog : IMigration
    {
        #region Implementation of IMigration

        /// <summary>
        /// The table is in the dbo schema.
        /// </summary>
        private static SchemaQualifiedObjectName firesLog = new SchemaQualifiedObjectName { Name = "FiresLog", Schema = "dbo" };
        /// <summary>
        /// Gets the database.
        /// </summary>
        /// <value>The database.</value>
        public ITransformationProvider Database { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get
            {
                return "Добавление поля nNumberKrup в таблицу FiresLog";
            }
        }

        /// <summary>
        /// Применяет изменения
        /// </summary>
        public void Apply()
        {
            // An existing column is taken to mean the migration already ran.
            if (Database.ColumnExists(firesLog, "nNumberKrup"))
                return;

            // numeric(4,0) holds whole numbers from -9999 to 9999. Because of NOT NULL, the
            // default 0 is needed to give existing rows a value.
            Database.AddColumn(firesLog, new Column("nNumberKrup", new ColumnType(DbType.VarNumeric, 4, 0), ColumnProperty.NotNull, 0));
        }

        /// <summary>
        /// Отменяет изменения
        /// </summary>
        public void Revert()
        {
            // Reverting on a database without the column does nothing.
            if (!Database.ColumnExists(firesLog, "nNumberKrup"))
                return;

            Database.RemoveColumn(firesLog, "nNumberKrup");
        }

        #endregion
    }
}
