/*
 * Adds a nullable char(5) TerId column to Yasen.TklProject and a foreign key from it to
 * dbo.Ter.ter.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(1281)]
    public class v1281UpdateTklTables : IMigration
    {
        public ITransformationProvider Database { get; set; }
        public string Name
        {
            get
            {
                return "Добавление колонки субъект в таблицу для ТКЛ";
            }
        }

        public void Apply()
        {
            // The column is added before the constraint that references it. It must be nullable
            // because ON DELETE SET NULL clears TerId when its Ter row is deleted.
            Database.ExecuteNonQuery(@"
ALTER TABLE Yasen.TklProject ADD
	TerId char(5) NULL
GO
ALTER TABLE Yasen.TklProject ADD CONSTRAINT
	FK_TklProject_Ter FOREIGN KEY
	(
	TerId
	) REFERENCES dbo.Ter
	(
	ter
	) ON UPDATE  NO ACTION 
	 ON DELETE  SET NULL 
	
GO
");
        }

        public void Revert()
        {

        }
    }
}
