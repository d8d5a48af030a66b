/*
 * Adds a non-null DateModify column with default getdate() to dbo.Podr, Dogovor, VS and LS, and to
 * StavkaNalet when that table exists. It then creates a dbo.<table>_DateModify AFTER INSERT,
 * UPDATE trigger on each table that refreshes the column. The trigger matches rows on the id
 * column.
 */
using System;
using System.Data;
using System.Linq;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(620)]
    public class v620AddDateModifyForSpr : IMigration
    {
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Добавление DateModify для справочников"; }
        }

        public void Apply()
        {
            Database.AddColumn(
                new SchemaQualifiedObjectName { Name = "Podr", Schema = "dbo" },
                new Column("DateModify", new ColumnType(DbType.DateTime), ColumnProperty.NotNull, "getdate()"));

            Database.AddColumn(
                new SchemaQualifiedObjectName { Name = "Dogovor", Schema = "dbo" },
                new Column("DateModify", new ColumnType(DbType.DateTime), ColumnProperty.NotNull, "getdate()"));

            Database.AddColumn(
                new SchemaQualifiedObjectName { Name = "VS", Schema = "dbo" },
                new Column("DateModify", new ColumnType(DbType.DateTime), ColumnProperty.NotNull, "getdate()"));

            Database.AddColumn(
                new SchemaQualifiedObjectName { Name = "LS", Schema = "dbo" },
                new Column("DateModify", new ColumnType(DbType.DateTime), ColumnProperty.NotNull, "getdate()"));

            // With no braces, the if governs only the single following statement. The same
            // existence test is repeated wherever StavkaNalet is touched.
            if (Database.TableExists("StavkaNalet"))
            Database.AddColumn(
                new SchemaQualifiedObjectName { Name = "StavkaNalet", Schema = "dbo" },
                new Column("DateModify", new ColumnType(DbType.DateTime), ColumnProperty.NotNull, "getdate()"));

            // For example, string.Format(triggerSql, "VS", "id") creates dbo.VS_DateModify, which
            // sets DateModify on VS rows whose id appears in the inserted pseudo-table.
            var triggerSql = @"
CREATE TRIGGER dbo.{0}_DateModify
	ON  dbo.{0}
	AFTER INSERT, UPDATE
AS
BEGIN
	 SET NOCOUNT ON;
	 update {0} set DateModify=GETDATE() where {1} in (select {1} from inserted)
END
";

            Database.ExecuteNonQuery(string.Format(triggerSql, "Podr", "id"));
            Database.ExecuteNonQuery(string.Format(triggerSql, "Dogovor", "id"));
            Database.ExecuteNonQuery(string.Format(triggerSql, "VS", "id"));
            Database.ExecuteNonQuery(string.Format(triggerSql, "LS", "id"));
            if (Database.TableExists("StavkaNalet"))
            Database.ExecuteNonQuery(string.Format(triggerSql, "StavkaNalet", "id"));
        }

        /// <summary>
        /// Revert drops the StavkaNalet trigger and column with the same existence check Apply uses,
        /// so it also works where that table is absent.
        /// </summary>
        public void Revert()
        {
            // The triggers are dropped before the columns because each trigger body writes
            // DateModify.
            Database.ExecuteNonQuery(string.Format("drop trigger dbo.{0}_DateModify", "Podr"));
            Database.ExecuteNonQuery(string.Format("drop trigger dbo.{0}_DateModify", "Dogovor"));
            Database.ExecuteNonQuery(string.Format("drop trigger dbo.{0}_DateModify", "VS"));
            Database.ExecuteNonQuery(string.Format("drop trigger dbo.{0}_DateModify", "LS"));
            if (Database.TableExists("StavkaNalet"))
            Database.ExecuteNonQuery(string.Format("drop trigger dbo.{0}_DateModify", "StavkaNalet"));

            Database.RemoveColumn("Podr", "DateModify");
            Database.RemoveColumn("Dogovor", "DateModify");
            Database.RemoveColumn("VS", "DateModify");
            Database.RemoveColumn("LS", "DateModify");
            if (Database.TableExists("StavkaNalet"))
            Database.RemoveColumn("StavkaNalet", "DateModify");

        }
    }
}
