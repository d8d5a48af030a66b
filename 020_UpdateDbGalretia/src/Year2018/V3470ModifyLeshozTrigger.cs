/*
 * Replaces the dbo.Leshoz DateModify trigger with a version that also matches on Year and Prinad.
 * Both Apply and Revert drop the current trigger if it is present and then create one: Apply
 * installs newTrigger, and Revert restores oldTrigger, which matches only on cod_leshoz and
 * cod_lesvo.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2018
{
    [Migration(3470)]
    public class v3470ModifyLeshozTrigger : IMigration
    {
        private const string dropTrigger = @"
IF  EXISTS (SELECT * FROM sys.triggers WHERE object_id = OBJECT_ID(N'[dbo].[Leshoz_DateModify]'))
DROP TRIGGER [dbo].[Leshoz_DateModify]";

        /// <summary>
        /// Each key column is tested separately with IN against inserted. A row is therefore
        /// stamped when each of its four values occurs somewhere in inserted, not necessarily in
        /// the same inserted row.
        /// </summary>
        private const string newTrigger = @"
	 CREATE TRIGGER [dbo].[Leshoz_DateModify]
	ON  [dbo].[Leshoz]
	AFTER INSERT, UPDATE
AS
BEGIN
UPDATE Leshoz SET DateModify=GETDATE() WHERE 
	cod_leshoz IN (SELECT cod_leshoz FROM inserted) AND 
	cod_lesvo IN (SELECT cod_lesvo FROM inserted) AND 
	Year IN (SELECT Year FROM inserted) AND 
	Prinad IN (SELECT Prinad FROM inserted)
END";

        private const string oldTrigger = @"
CREATE TRIGGER [dbo].[Leshoz_DateModify]
	ON  [dbo].[Leshoz]
	AFTER INSERT, UPDATE
AS
BEGIN
	 SET NOCOUNT ON;
	 update Leshoz set DateModify=GETDATE() where cod_leshoz in (select cod_leshoz from inserted) and cod_lesvo in (select cod_lesvo from inserted) 
END";

        public void Apply()
        {
           
            // The drop and the create are separate calls because CREATE TRIGGER must start its own
            // batch.
            Database.ExecuteNonQuery(dropTrigger);
            Database.ExecuteNonQuery(newTrigger);
        }

        public void Revert()
        {
            Database.ExecuteNonQuery(dropTrigger);
            Database.ExecuteNonQuery(oldTrigger);
        }

        public string Name
        {
            get { return "Обновление тригера для лесничества"; }
        }

        #region Accessors

        public ITransformationProvider Database { get; set; }

        #endregion
    }
}
