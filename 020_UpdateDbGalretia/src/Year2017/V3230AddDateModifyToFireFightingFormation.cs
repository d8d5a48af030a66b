/*
 * Adds a non-null DateModify column, defaulting to getdate(), to Yasen.FireFightingFormation and
 * installs an AFTER INSERT, UPDATE trigger that stamps that column with the current time. Apply
 * adds the column only when the table exists and lacks it, then creates the trigger whenever the
 * table exists. Revert drops the trigger, then the column.
 */
using System.Data;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2017
{
    [Migration(3230)]
    public class v3230AddDateModifyToFireFightingFormation : IMigration
    {
        private SchemaQualifiedObjectName fffTable = new SchemaQualifiedObjectName
                                                  {
                                                      Name = "FireFightingFormation",
                                                      Schema = "Yasen",
                                                  };

        /// <summary>
        /// The getdate() default supplies a value for the NOT NULL column.
        /// </summary>
        private readonly Column dateModifyColumn = new Column("DateModify", new ColumnType(DbType.DateTime), ColumnProperty.NotNull, "getdate()");


        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Добавление столбца DateModify и триггера в таблицу ЛПФ"; }
        }

        public void Apply()
        {

            if (Database.TableExists(fffTable) && !Database.ColumnExists(fffTable, dateModifyColumn.Name))
                Database.AddColumn(fffTable, dateModifyColumn);

            // The trigger updates every row whose FireFightingFormationId appears in the inserted
            // pseudo-table, so each inserted or updated row gets the time of that statement.
            if (Database.TableExists(fffTable))
                Database.ExecuteNonQuery(
                    string.Format(@"
CREATE TRIGGER {0}.{1}_DateModify
	ON  {0}.{1}
	AFTER INSERT, UPDATE
AS
BEGIN
	 SET NOCOUNT ON;
	 update {0}.{1} set DateModify=GETDATE() where {2} in (select {2} from inserted)
END
", fffTable.Schema, fffTable.Name, "FireFightingFormationId"));
        }

        public void Revert()
        {
            if(Database.TableExists(fffTable))
            {
                // The trigger name is built here from the column name, giving
                // {schema}.{table}_DateModify, which equals the name Apply used only because the
                // column is called DateModify.
                Database.ExecuteNonQuery(string.Format(@"drop trigger {0}.{1}_{2}", fffTable.Schema, fffTable.Name, dateModifyColumn.Name));

                if (Database.ColumnExists(fffTable, dateModifyColumn.Name))
                    Database.RemoveColumn(fffTable, dateModifyColumn.Name);
            }
        }
    }
}
