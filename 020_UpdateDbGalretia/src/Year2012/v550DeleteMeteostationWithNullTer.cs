/*
 * Deletes every Meteostation row whose id_ter is null. Revert is empty, so the deleted rows are
 * not restored.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(550)]
    public class v550DeleteMeteostationWithNullTer : IMigration
    {
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Удаление метеостанций у которых не заполнено поле id_ter"; }
        }

        public void Apply()
        {
            Database.Delete("Meteostation", "id_ter is null");
            
        }

        public void Revert()
        {
        }
    }
}
