/*
 * Apply and Revert have empty bodies, so applying or reverting migration 1870 sends no commands to
 * the database.
 */
using ELNOVIK.Migrator.Framework;
using ELNOVIK.Migrator.Framework.TableNameMappers;
using ELNOVIK.Migrator.Framework.LoggerProviders;

namespace UpdateDb.Galretia.Year2014
{
    [Migration(1870)]
    public class v1870AlterFiresInsertTrigger : IMigration
    {
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Исправление триггера на добавление пожара"; }
        }

        public void Apply()
        {
        }

        public void Revert()
        {
        }
    }
}
