namespace UpdateDb.Galretia.Year2013
{
    using System.Data;
    using ELNOVIK.Migrator.Framework;

    /// <summary>
    /// Добавление поля DateModify и триггера для него
    /// </summary>
    [Migration(1460)]
    public class V1460AddDateModifytoMarkaAndSetTrigger : IMigration
    {
        #region Implementation of IMigration

        private SchemaQualifiedObjectName marka = new SchemaQualifiedObjectName
                                                                {
                                                                    Name = "Marka",
                                                                    Schema = "dbo"
                                                                };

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
                return "Добавление даты изменения и триггера в таблицу Marka";
            }
        }

        /// <summary>
        /// Applies this migration.
        /// </summary>
        public void Apply()
        {
            // An existing DateModify column is taken to mean this migration already ran, so both
            // the column and the trigger are skipped. When the column is added, the getdate()
            // default fills it for rows already in the table.
            if (Database.ColumnExists(marka, "DateModify"))
                return;

                // Добавляем поля DateModify
                Database.AddColumn(
                    this.marka,
                    new Column("DateModify", new ColumnType(DbType.DateTime), ColumnProperty.NotNull, "getdate()"));


    
            // {0} is the table name and {1} its key column. After every insert or update, the
            // trigger rewrites DateModify for the affected rows with the server time, so any value
            // a client writes there is replaced.
            string sql = @"
CREATE TRIGGER dbo.{0}_DateModify
	ON  dbo.{0}
	AFTER INSERT, UPDATE
AS
BEGIN
	 SET NOCOUNT ON;
	 update {0} set DateModify=GETDATE() where {1} in (select {1} from inserted)
END
";
            // Добавляем триггер для DateModify
            Database.ExecuteNonQuery(string.Format(sql, "Marka", "id_marka"));

        }

        /// <summary>
        /// Reverts this migration.
        /// </summary>
        public void Revert()
        {
        }

        #endregion
    }
}
