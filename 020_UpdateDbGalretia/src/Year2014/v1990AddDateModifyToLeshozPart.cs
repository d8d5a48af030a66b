/*
 * Gives Yasen.LeshozPart a DateModify timestamp. Apply adds a NOT NULL DateTime column defaulting
 * to getdate() when it is absent, then creates trigger LeshozPart_DateModify. That trigger sets
 * DateModify to GETDATE() on each inserted or updated row, matched by LeshozPartId. Revert drops
 * the trigger and then the column.
 */
using System.Data;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2014
{
    [Migration(1990)]
    public class v1990AddDateModifyToLeshozPart : IMigration
    {
        public ITransformationProvider Database { get; set; }

        private SchemaQualifiedObjectName leshozPartTable = new SchemaQualifiedObjectName { Name = "LeshozPart", Schema = "Yasen" };

        /// <summary>
        /// NOT NULL together with the getdate() default lets SQL Server add the column to a table
        /// that already holds rows.
        /// </summary>
        private Column dateModifyColumn = new Column("DateModify", new ColumnType(DbType.DateTime), 
            ColumnProperty.NotNull, "getdate()");

        public string Name
        {
            get { return "Добавление столбца DateModify и триггера в таблицу LeshozPart"; }
        }

        public void Apply()
        {
            if (Database.TableExists(leshozPartTable)
                && !Database.ColumnExists(leshozPartTable, dateModifyColumn.Name))
                Database.AddColumn(leshozPartTable, dateModifyColumn);

            if (Database.TableExists(leshozPartTable))
                Database.ExecuteNonQuery(string.Format(
@"
CREATE TRIGGER {0}.{1}_DateModify
	ON  {0}.{1}
	AFTER INSERT, UPDATE
AS
BEGIN
	 SET NOCOUNT ON;
	 update {0}.{1} set DateModify=GETDATE() where {2} in (select {2} from inserted)
END
", leshozPartTable.Schema, leshozPartTable.Name, "LeshozPartId"));
        }

        public void Revert()
        {
            if (Database.TableExists(leshozPartTable))
            {
                // The name is built as schema.table_column, which gives the same
                // LeshozPart_DateModify name that Apply creates. The trigger is dropped before the
                // column it writes to.
                Database.ExecuteNonQuery(string.Format("drop trigger {0}.{1}_{2}",
                    leshozPartTable.Schema, leshozPartTable.Name, dateModifyColumn.Name));

                if (Database.ColumnExists(leshozPartTable, dateModifyColumn.Name))
                    Database.RemoveColumn(leshozPartTable, dateModifyColumn.Name);
            }
        }
    }
}
