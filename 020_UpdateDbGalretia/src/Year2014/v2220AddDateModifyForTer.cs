/*
 * Adds a DateModify timestamp to dbo.Ter and a trigger that keeps it current on insert and update.
 * Revert drops both.
 */
namespace UpdateDb.Galretia.Year2014
{
    using System.Data;
    using ELNOVIK.Migrator.Framework;

    [Migration(2220)]
    public class v2220AddDateModifyForTer : IMigration
    {
        SchemaQualifiedObjectName Ter = new SchemaQualifiedObjectName { Name = "Ter", Schema = "dbo" };

        /// <summary>
        /// NotNull with the getdate() default lets the column be added to a table that already has
        /// rows. Each existing row receives the time of the migration.
        /// </summary>
        readonly Column dateModifyColumn =
            new Column("DateModify", new ColumnType(DbType.DateTime), ColumnProperty.NotNull, "getdate()");

        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Добавление столбца DateModify и триггера в таблицу Субъектов РФ"; }
        }

        public void Apply()
        {
            if (Database.TableExists(Ter) && !Database.ColumnExists(Ter, dateModifyColumn.Name))
                Database.AddColumn(Ter, dateModifyColumn);

            // The trigger Ter_DateModify stamps every row whose TerId appears in the inserted
            // pseudo-table, so a multi-row insert or update stamps all affected rows.
            if (Database.TableExists(Ter))
                Database.ExecuteNonQuery(string.Format(@"
CREATE TRIGGER {0}.{1}_DateModify
	ON  {0}.{1}
	AFTER INSERT, UPDATE
AS
BEGIN
	 SET NOCOUNT ON;
	 update {0}.{1} set DateModify=GETDATE() where {2} in (select {2} from inserted)
END
", Ter.Schema, Ter.Name, "TerId"));
        }

        public void Revert()
        {
            if (Database.TableExists(Ter))
            {
                // The name is built from the column name, giving Ter_DateModify, the name that
                // Apply created.
                Database.ExecuteNonQuery(string.Format("drop trigger {0}.{1}_{2}", Ter.Schema, Ter.Name, dateModifyColumn.Name));
                if (Database.ColumnExists(Ter, dateModifyColumn.Name)) Database.RemoveColumn(Ter, dateModifyColumn.Name);
            }
        }
    }
}
