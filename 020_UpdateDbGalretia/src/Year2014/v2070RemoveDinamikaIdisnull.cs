/*
 * Deletes rows from Yasen.TechnicWork and Yasen.PeopleWork that have a null DinamikaId, with both
 * statements sent in one batch. Revert is empty, so the deleted rows are not restored.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2014
{
    [Migration(2070)]
    public class v2070RemoveDinamikaIdisnull: IMigration
    {
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Удаление записей из людей-техники, где DinamikaId = NULL"; }
        }


        public void Apply()
        {
            Database.ExecuteNonQuery(@"
DELETE FROM Yasen.TechnicWork where DinamikaId is null
DELETE FROM Yasen.PeopleWork where DinamikaId is null");
        }

        public void Revert()
        {
        }
    }
}
