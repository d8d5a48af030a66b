/*
 * Deletes the _Abonent row with cvip '10241'. Revert is empty, so the row is not restored.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(630)]
    public class v630KillSomov2 : IMigration
    {
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "даление абонента Сомов2"; }
        }

        public void Apply()
        {
            Database.Delete("_Abonent", "cvip='10241'");
        }

        public void Revert()
        {

        }
    }
}
