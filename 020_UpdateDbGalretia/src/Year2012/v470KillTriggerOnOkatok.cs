/*
 * Migration 470 drops the trigger dbo.RNK_code_check only when sys.triggers lists it, so Apply
 * also succeeds where it is already gone. Revert does not recreate it.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(470)]
    public class v470KillTriggerOnOkatok: IMigration
    {
        #region Implementation of IMigration

        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Удалить триггер проверки для таблицы Okatok"; }
        }

        public void Apply()
        {
            Database.ExecuteNonQuery(
@"IF  EXISTS (SELECT * FROM sys.triggers WHERE object_id = OBJECT_ID(N'[dbo].[RNK_code_check]'))
DROP TRIGGER [dbo].[RNK_code_check]");
        }

        public void Revert()
        {
        }
        #endregion
    }
}
