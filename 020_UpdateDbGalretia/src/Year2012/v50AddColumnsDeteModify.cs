/*
 * Migration 50 adds a DateModify column to ALO, RNK, Okatok and Leshoz, plus a trigger on each
 * table that stamps the column with the current time on insert and update. Columns are added
 * before triggers because the triggers write to them. Revert runs in the opposite order, dropping
 * the triggers before the columns they reference.
 */
using System;
using System.Linq;
using ELNOVIK.Migrator.Framework;
using System.Data;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(50)]
    public class v50AddColumnsDeteModify: IMigration
    {
        #region Implementation of IMigration

        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Добавление колонок DateModify и триггеров в таблицы ALO, Okatok, RNK, Leshoz"; }
        }

        public void Apply()
        {
            // NOT NULL with default getdate() gives every existing row the time the migration runs
            // and gives new rows a value before the trigger fires.
            Database.AddColumn(new SchemaQualifiedObjectName { Schema = "dbo", Name = "ALO" }
                               , new Column("DateModify", new ColumnType(DbType.DateTime), ColumnProperty.NotNull, "getdate()"));
            Database.AddColumn(new SchemaQualifiedObjectName { Schema = "dbo", Name = "RNK" }
                                               , new Column("DateModify", new ColumnType(DbType.DateTime), ColumnProperty.NotNull, "getdate()"));
            Database.AddColumn(new SchemaQualifiedObjectName { Schema = "dbo", Name = "Okatok" }
                                               , new Column("DateModify", new ColumnType(DbType.DateTime), ColumnProperty.NotNull, "getdate()"));
            Database.AddColumn(new SchemaQualifiedObjectName { Schema = "dbo", Name = "Leshoz" }
                                               , new Column("DateModify", new ColumnType(DbType.DateTime), ColumnProperty.NotNull, "getdate()"));
            // Template for tables keyed by one column: {0} is the table and {1} its key. For ALO
            // it creates dbo.ALO_DateModify, which restamps every row whose alo_bzo appears in
            // inserted.
            string insUpd =
@"
CREATE TRIGGER dbo.{0}_DateModify
	ON  dbo.{0}
	AFTER INSERT, UPDATE
AS
BEGIN
	 SET NOCOUNT ON;
	 update {0} set DateModify=GETDATE() where {1} in (select {1} from inserted)
END
";
            // Template for Leshoz, keyed by two columns. Each column is matched against inserted
            // on its own. A row matches when its cod_leshoz occurs in some inserted row and its
            // cod_lesvo occurs in some inserted row, not necessarily the same one.
            string insUpd2 =
@"
CREATE TRIGGER dbo.{0}_DateModify
	ON  dbo.{0}
	AFTER INSERT, UPDATE
AS
BEGIN
	 SET NOCOUNT ON;
	 update {0} set DateModify=GETDATE() where {1} in (select {1} from inserted) and {2} in (select {2} from inserted) 
END
";
            // Trigger names are built from the table name, which gives the exact names Revert
            // drops.
            Database.ExecuteNonQuery(string.Format(insUpd, "ALO", "alo_bzo"));
            Database.ExecuteNonQuery(string.Format(insUpd, "RNK", "rn_kod"));
            Database.ExecuteNonQuery(string.Format(insUpd, "Okatok", "code"));
            Database.ExecuteNonQuery(string.Format(insUpd2, "Leshoz", "cod_leshoz", "cod_lesvo"));
        }

        public void Revert()
        {
            Database.ExecuteNonQuery("Drop trigger dbo.Leshoz_DateModify");
            Database.ExecuteNonQuery("Drop trigger dbo.Okatok_DateModify");
            Database.ExecuteNonQuery("Drop trigger dbo.RNK_DateModify");
            Database.ExecuteNonQuery("Drop trigger dbo.ALO_DateModify");
            Database.RemoveColumn(new SchemaQualifiedObjectName { Schema = "dbo", Name = "Leshoz" }, "DateModify");
            Database.RemoveColumn(new SchemaQualifiedObjectName { Schema = "dbo", Name = "Okatok" }, "DateModify");
            Database.RemoveColumn(new SchemaQualifiedObjectName { Schema = "dbo", Name = "RNK" }, "DateModify");
            Database.RemoveColumn(new SchemaQualifiedObjectName { Schema = "dbo", Name = "ALO" }, "DateModify");
        }
        #endregion
    }
}
