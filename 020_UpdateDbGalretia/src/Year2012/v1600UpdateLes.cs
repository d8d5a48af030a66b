/*
 * Migration 1600 rewrites les_sokr in dbo.Les for the rows with les_kod 1, 2 and 3, setting short
 * abbreviated forms. Revert writes the longer forms back.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(1600)]
    public class v1600UpdateLes : IMigration
    {
        public ITransformationProvider Database { get; set; }
        public string Name
        {
            get { return "Изменение сокращений в таблице Категория лесов"; }
        }
        SchemaQualifiedObjectName Les = new SchemaQualifiedObjectName { Name = "Les", Schema = "dbo" };
        public void Apply()
        {
            // Each update filters on les_kod, so only these three rows change and rows with any
            // other code are left untouched.
            Database.Update(Les, new[] { "les_sokr" }, new[] {"Защ."}, "les_kod = 1");
            Database.Update(Les, new[] { "les_sokr" }, new[] { "Экс." }, "les_kod = 2");
            Database.Update(Les, new[] { "les_sokr" }, new[] { "Рез." }, "les_kod = 3");
        }

        public void Revert()
        {
            // Revert writes fixed texts, not the values that were there before Apply. Any other
            // text those rows held is not restored.
            Database.Update(Les, new[] {"les_sokr"}, new[] {"Защитные"}, "les_kod = 1");
            Database.Update(Les, new[] { "les_sokr" }, new[] { "Эксплуат." }, "les_kod = 2");
            Database.Update(Les, new[] { "les_sokr" }, new[] { "Резервные" }, "les_kod = 3");
        }
    }
}
