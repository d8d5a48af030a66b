/*
 * Moves por_kod from Dinamika to Fires. The script adds a nullable column with a foreign key to
 * Poroda, fills it from each fire's linked Dinamika row, and then drops the old constraint and
 * column.
 */
using ELNOVIK.Migrator.Framework;


namespace UpdateDb.Galretia.Year2013
{
    [Migration(1710)]
    public class v1710AlterPokrovfromDinamikatoFires : IMigration
    {
        public ITransformationProvider Database { get; set; }
        public string Name { get { return "Перемещение поля Порода с динамики в пожары"; } }

        public void Apply()
        {
            Database.CommandTimeOut = 30000;

        // The UPDATE must run before the DROP. A fire with no linked Dinamika row, or a linked row
        // with a null code, keeps NULL.
        Database.ExecuteNonQuery(@"
ALTER TABLE dbo.Fires ADD por_kod numeric(3, 0) NULL
GO
ALTER TABLE dbo.Fires ADD CONSTRAINT
	FK_Fires_por_kod_Poroda FOREIGN KEY
	(
	por_kod
	) REFERENCES dbo.Poroda
	(
	por_kod
	) ON UPDATE  NO ACTION 
	 ON DELETE  NO ACTION 	
GO
UPDATE Fires SET por_kod = (select por_kod from Dinamika where Dinamika.id = Fires.id_dinamika and Dinamika.por_kod is not null)
GO
ALTER TABLE dbo.Dinamika DROP CONSTRAINT FK_DINAMIKA_REFERENCE_PORODA
GO
ALTER TABLE dbo.Dinamika DROP COLUMN por_kod
GO");
        }
        public void Revert()
        {
        }
    }
}
