/*
 * Switches off the dbo.Dinamika_AutoFireKPO trigger on dbo.Dinamika with a raw T-SQL statement,
 * and Revert switches the same trigger back on.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2020
{
	/// <summary>
	/// Отключает триггер, предназначенный для автоматического выставления КПО при
	/// сохранении пожара.
	/// </summary>
	[Migration(3750)]
	public class v3750DisableDinamikaAutoKpoTrigger : IMigration
	{
		public string Name
		{
			get { return "Отключает триггер, предназначенный для автоматического выставления КПО при сохранении пожара";}
		}

		public ITransformationProvider Database { get; set; }

		public void Apply()
		{
			// No existence check comes before this statement, so SQL Server raises an error if the
			// trigger is not on the table.
			Database.ExecuteNonQuery(@"
                        DISABLE TRIGGER dbo.Dinamika_AutoFireKPO ON dbo.Dinamika
                    ");
		}

		public void Revert()
		{
            Database.ExecuteNonQuery(@"
                        ENABLE TRIGGER dbo.Dinamika_AutoFireKPO ON dbo.Dinamika
                    ");
		}
	}
}
