/*
 * Adds a NotNull DateModify column with a getdate() default to Yasen.Leaseholder, plus a trigger
 * that sets it to the current time for each inserted or updated row. Apply adds the column only
 * when it is missing, then recreates the trigger if the table exists. Revert drops the trigger and
 * then the column.
 */
using System;
using System.Linq;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2014
{
    ///<summary>
    /// Добавление DateModify в таблицу Leaseholder
    ///</summary>
    [Migration(1980)]
    public class v1980AddDateModifytoLeasholder : IMigration
    {
        public ITransformationProvider Database
        {
            get;
            set;
        }
        
        public string Name
        {
            get
            {
                return "Добавление DateModify в таблицу Leaseholder";
            }
        }

        private readonly SchemaQualifiedObjectName Leaseholder = new SchemaQualifiedObjectName { Name = "Leaseholder", Schema = "Yasen" };
        
        public void Apply()
        {
            // The existence check lets Apply run again without failing, and the getdate() default
            // gives existing rows a value that meets NotNull.
            if (!Database.ColumnExists(Leaseholder, "DateModify"))
                Database.AddColumn(Leaseholder, new Column("DateModify", new ColumnType(System.Data.DbType.DateTime), ColumnProperty.NotNull, "getdate()"));

            // Any existing trigger with this name is dropped before the create, so a trigger left
            // behind by an earlier run does not clash with it.
            if (Database.TableExists(Leaseholder))
                Database.ExecuteNonQuery(string.Format(@"
IF  EXISTS (SELECT * FROM sys.triggers WHERE object_id = OBJECT_ID(N'[Yasen].[Leaseholder_DateModify]'))
DROP TRIGGER [Yasen].[Leaseholder_DateModify]
GO
CREATE TRIGGER Yasen.Leaseholder_DateModify
	ON  Yasen.Leaseholder
	AFTER INSERT, UPDATE
AS
BEGIN
	 SET NOCOUNT ON;
	 update Yasen.Leaseholder set DateModify=GETDATE() where LeaseholderId in (select LeaseholderId from inserted)
END
"));
        }

        public void Revert()
        {
            Database.ExecuteNonQuery("Drop trigger Yasen.Leaseholder_DateModify");
            Database.RemoveColumn(new SchemaQualifiedObjectName { Name = "Leaseholder", Schema = "Yasen" }, "DateModify");
        }
    }
}
