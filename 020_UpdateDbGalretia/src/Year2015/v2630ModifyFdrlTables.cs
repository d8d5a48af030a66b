/*
 * Resizes five text columns in fdrl schema tables to varchar(50) in a single batch. Revert does
 * nothing.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2015
{
    [Migration(2630)]
    public class v2630ModifyFdrlTables : IMigration
    {
        public ELNOVIK.Migrator.Framework.ITransformationProvider Database { get; set; }
        public string Name { get { return @" Изменение размера полей в таблицах схемы fdrl"; } }

        public void Apply()
        {
            // Any stored value longer than 50 characters makes its ALTER fail.
            Database.ExecuteNonQuery(@"
ALTER TABLE fdrl.Nevisad ALTER COLUMN sokr varchar(50)
ALTER TABLE fdrl.Prich ALTER COLUMN sokr varchar(50)
ALTER TABLE fdrl.Poroda ALTER COLUMN name varchar(50)
ALTER TABLE fdrl.Spob ALTER COLUMN sokr varchar(50)
ALTER TABLE fdrl.Prinad ALTER COLUMN sokr varchar(50)
");
        }

        /// <summary>
        /// Because Revert is empty, rolling back leaves the columns at varchar(50).
        /// </summary>
        public void Revert()
        {
        }
    }
}
