/*
 * Replaces trigger dbo.Insert_FiresId on dbo.Fires, dropping any existing one first. For inserted
 * rows that arrive without a FiresId, the new trigger sets a fresh NEWID(). Rows that come with a
 * FiresId keep it. Revert is empty, so rolling back keeps the new trigger.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2014
{
    /// <summary>
    /// Исправление триггера на добавление пожара
    /// </summary> 
    [Migration(2030)]
    public class v2030AlterTriggerInsertFiresId : IMigration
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
                return "Исправление триггера при добавлении пожара";
            }
        }

        public void Apply()
        {
            // The trigger finds rows by id instead of FiresId, because the rows it must update are
            // the ones whose FiresId is null.
            Database.ExecuteNonQuery(@"
IF  EXISTS (SELECT * FROM sys.triggers WHERE object_id = OBJECT_ID(N'[dbo].[Insert_FiresId]'))
DROP TRIGGER [dbo].[Insert_FiresId]
GO

CREATE TRIGGER [dbo].[Insert_FiresId]
ON [dbo].[Fires]
FOR INSERT
AS BEGIN
  UPDATE Fires SET FiresId = NEWID()
  where id IN (SELECT id FROM inserted where FiresId is null) 
  --UPDATE dbo.Fires SET dbo.Fires.FiresId = NEWID()
  --FROM INSERTED
  --WHERE inserted.FiresId is null
END
GO");
        }
        
        public void Revert()
        {
            
        }
    }
}
