/*
 * Swaps the unique index on Fires over nNumberLes, nYear and cod_leshoz for a unique index that
 * adds pri_kpri; Revert swaps them back.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
    /// <summary>
    /// Изменение первичного ключа для таблицы Fires
    /// </summary>
    [Migration(1020)]
    public class v1020ChangePrimaryKeyInFires : IMigration
    {
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get
            {
                return "Изменение первичного ключа для таблицы Fires";
            }
        }

        public void Apply()
        {
            Database.RemoveIndex("FireNumber_LV", "Fires");
            Database.AddIndex("IX_FIRES_nNumberLes_nYear_cod_leshoz_pri_kpri", true, "Fires", "nNumberLes", "nYear", "cod_leshoz", "pri_kpri");
        }

        public void Revert()
        {
            Database.RemoveIndex("IX_FIRES_nNumberLes_nYear_cod_leshoz_pri_kpri", "Fires");
            // Recreating the three-column unique index needs no two rows to share nNumberLes,
            // nYear and cod_leshoz, and the four-column index allows such rows.
            Database.AddIndex("FireNumber_LV", true, "Fires", "nNumberLes", "nYear", "cod_leshoz");
        }
    }
}
