/*
 * Makes ALO.LookRoundArea VarNumeric(10,2) and tags Yasen.PeopleType and Yasen.TechnicType with
 * the extended property TableType = 'G'. It gives both tables a non-null DateModify column and an
 * AFTER INSERT, UPDATE trigger that stamps it with GETDATE(). Revert works in the opposite
 * direction: it sets the precision back to (8,2), drops the properties, then the triggers, then
 * the columns.
 */
using System;
using System.Data;
using System.Linq;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(60)]
    public class v60ModifyTableAloTehnicsTypeAndPeopleType : IMigration
    {
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Модификация таблицы АЛО и добавление ex properties в таблицу TehnicsType и PeopleType"; }
        }

        public void Apply()
        {
            // An existing column has its type changed. Otherwise the column is added as nullable,
            // so existing ALO rows need no value.
            if(Database.ColumnExists("ALO", "LookRoundArea"))
                Database.ChangeColumn("ALO", "LookRoundArea", 
                    new ColumnType(DbType.VarNumeric, 10, 2), false);
            else
                Database.AddColumn("ALO",
                    new Column("LookRoundArea", new ColumnType(DbType.VarNumeric, 10, 2), ColumnProperty.Null));

            
            Database.ExecuteNonQuery(
                "EXEC sys.sp_addextendedproperty @name=N'TableType', @value=N'G' , @level0type=N'SCHEMA',@level0name=N'Yasen', @level1type=N'TABLE',@level1name=N'PeopleType'");
            Database.ExecuteNonQuery(
                "EXEC sys.sp_addextendedproperty @name=N'TableType', @value=N'G' , @level0type=N'SCHEMA',@level0name=N'Yasen', @level1type=N'TABLE',@level1name=N'TechnicType'");

          
            // A NOT NULL column needs a value for existing rows, and the getdate() default
            // supplies it when the column is added.
            Database.AddColumn(
                new SchemaQualifiedObjectName { Name = "PeopleType", Schema = "Yasen" },
                new Column("DateModify", new ColumnType(DbType.DateTime), ColumnProperty.NotNull, "getdate()"));

            Database.AddColumn(
                new SchemaQualifiedObjectName { Name = "TechnicType", Schema = "Yasen" },
                new Column("DateModify", new ColumnType(DbType.DateTime), ColumnProperty.NotNull, "getdate()"));

            

            // {0} is the table and {1} its key column. For ("PeopleType", "PeopleTypeId") this
            // gives trigger Yasen.PeopleType_DateModify, which updates PeopleType where
            // PeopleTypeId is in the inserted pseudo-table. Because the trigger joins on the set
            // of inserted keys, it covers statements that touch many rows at once. SET NOCOUNT ON
            // keeps the trigger's own update from sending row-count messages.
            var triggerSql = @"
CREATE TRIGGER Yasen.{0}_DateModify
	ON  Yasen.{0}
	AFTER INSERT, UPDATE
AS
BEGIN
	 SET NOCOUNT ON;
	 update {0} set DateModify=GETDATE() where {1} in (select {1} from inserted)
END
";

            Database.ExecuteNonQuery(string.Format(triggerSql, "PeopleType", "PeopleTypeId"));
            Database.ExecuteNonQuery(string.Format(triggerSql, "TechnicType", "TechnicTypeId"));


        }

        public void Revert()
        {
            Database.ChangeColumn("ALO", "LookRoundArea",
                   new ColumnType(DbType.VarNumeric, 8, 2), false);

            Database.ExecuteNonQuery(
                "EXEC sys.sp_dropextendedproperty @name=N'TableType' , @level0type=N'SCHEMA',@level0name=N'yasen', @level1type=N'TABLE',@level1name=N'PeopleType'");
            Database.ExecuteNonQuery(
                "EXEC sys.sp_dropextendedproperty @name=N'TableType' , @level0type=N'SCHEMA',@level0name=N'yasen', @level1type=N'TABLE',@level1name=N'TechnicType'");

            // The triggers are dropped before the columns because each trigger body updates
            // DateModify.
            Database.ExecuteNonQuery(
                "Drop trigger yasen.PeopleType_DateModify");
            Database.ExecuteNonQuery(
                "Drop trigger yasen.TechnicType_DateModify");

            Database.RemoveColumn(
                new SchemaQualifiedObjectName { Name = "PeopleType", Schema = "Yasen" }, "DateModify");

            Database.RemoveColumn(
                new SchemaQualifiedObjectName { Name = "TechnicType", Schema = "Yasen" }, "DateModify");

        }
    }
}
