namespace UpdateDb.Galretia.Year2013
{
    using System.Data;
    using ELNOVIK.Migrator.Framework;

    /// <summary>
    /// Удаление колонки IsActive из таблицы Leaseholder
    /// </summary>
    [Migration(1500)]
    public class v1500DeleteColumnIsActiveFromLeaseholder : IMigration
    {
        #region Implementation of IMigration

        /// <summary>
        /// This table is in the Yasen schema, not dbo.
        /// </summary>
        private static SchemaQualifiedObjectName leaseholder = new SchemaQualifiedObjectName { Name = "Leaseholder", Schema = "Yasen" };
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
                return "Удаление колонки IsActive из таблицы Leaseholder";
            }
        }

        /// <summary>
        /// Применяет изменения
        /// </summary>
        public void Apply()
        {
            // The existence check lets Apply run on databases where the column was never created
            // or was already removed.
            if (Database.ColumnExists(leaseholder, "IsActive"))
                Database.RemoveColumn(leaseholder, "IsActive");
        }

        /// <summary>
        /// Отменяет изменения
        /// </summary>
        public void Revert()
        {
            // Restores only a nullable, empty column. The values removed by Apply are not brought
            // back.
            if (!Database.ColumnExists(leaseholder, "IsActive"))
                Database.AddColumn(leaseholder, new Column("IsActive", new ColumnType(DbType.Boolean), ColumnProperty.None, null));
        }

        #endregion
    }
}
