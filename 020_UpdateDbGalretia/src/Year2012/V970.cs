using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(970)]
    public class v970 : IMigration
    {     
        public ITransformationProvider Database
        {
            get;
            set;
        }

        /// <summary>
        /// Одна строка, в DDL, поясняющая что именно выполняется в миграции
        /// </summary>
        public string Name
        {
            get
            {
                return @"Удление триггера на вставку в таблицу LastGpsPoint";
            }
        }

        /// <summary>
        /// Накатывает миграцию на базу данных
        /// </summary>
        public void Apply()
        {
            // The IF EXISTS check lets this run on databases with or without the trigger. Revert
            // does not recreate it.
            Database.ExecuteNonQuery(@"IF  EXISTS (SELECT * FROM sys.triggers WHERE object_id = OBJECT_ID(N'[dbo].[gpsPointOnInsert]'))
	DROP TRIGGER [dbo].[gpsPointOnInsert]");
        }

        /// <summary>
        /// Откатывает миграцию с базы данных
        /// </summary>
        public void Revert()
        {
        }
    }
}
