/*
 * Migration 1680 changes _SystemValues.Value to text NOT NULL with a single ALTER TABLE; Revert is
 * left empty.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2013
{
    [Migration(1680)]
    public class v1680ChangeValueColumnTypeInSystemValues : IMigration
    {
        #region Реализация IMigration

        public ITransformationProvider Database { get; set; }
        public string Name
        {
            get { return @"Изменение типа столбца Value на тип text для таблицы _SystemValues"; }
        }

        public void Apply()
        {
            // Because of NOT NULL, the alter fails if any _SystemValues row holds a null Value.
            Database.ExecuteNonQuery("alter table [dbo].[_SystemValues] alter column [Value] text not null");

        }    

        public void Revert()
        {
            //В старой структуре есть потенциальная возможность потеряь данные при конвертации
            //поэтому откат не производим
        }
        #endregion
    }
}
