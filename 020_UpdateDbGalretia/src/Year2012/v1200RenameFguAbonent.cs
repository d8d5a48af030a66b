/*
 * Migration 1200 changes the name of the abonent with cVip 03033 from "ФГУ" to "ФБУ
 * Авиалесоохрана", and Revert writes the old name back to that same row.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(1200)]
    public class v1200RenameFguAbonent : IMigration
    {

        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Переименовывание абонента ФГУ"; }
        }

        public void Apply()
        {
           Database.ExecuteNonQuery("update _Abonent set cName='ФБУ Авиалесоохрана' where cVip='03033'");
        }

        public void Revert()
        {
           Database.ExecuteNonQuery("update _Abonent set cName='ФГУ Авиалесоохрана' where cVip='03033'");
        }
    }
}
