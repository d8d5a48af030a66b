
/*
 * Reruns the GUID correction of migration 1970 by passing this migration's Database to its
 * DoMigration; Revert does nothing.
 */
namespace UpdateDb.Galretia.Year2015
{
	using ELNOVIK.Migrator.Framework;

	[Migration(2600)]
	public class V2600FixGuidsALOLeshoz : IMigration
	{
		public ITransformationProvider Database { get; set; }

		public string Name
		{
			get
			{
				return "Корректировка гуидов ALO и Leshoz старой миграцией 1970";
			}
		}

		public void Apply()
		{
			var migration = new Year2014.V1970ChangeGuidsinAloLeshoz();
			migration.DoMigration(Database);
		}

		public void Revert()
		{
		}
	}
}
