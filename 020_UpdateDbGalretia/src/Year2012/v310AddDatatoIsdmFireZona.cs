/*
 * Seeds the ISDMFireZona lookup table with six zones, ids 1 to 6, only when the table is empty.
 * The zones are ground, aviation and two levels of space monitoring, reserves and national parks,
 * and non-forest land.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
	[Migration(310)]
	public class v310AddDatatoIsdmFireZona : IMigration
	{
		public ITransformationProvider Database { get; set; }

		public string Name
		{
			get { return "Заполнение таблицы IsdmFireZona"; }
		}

		SchemaQualifiedObjectName ISDMFireZona = new SchemaQualifiedObjectName {Name = "ISDMFireZona", Schema = "dbo"};
		
		public void Apply()
		{
			// ExecuteScalar returns null when the query yields no rows. Any existing row therefore
			// skips the whole seed, and rerunning Apply adds no duplicates.
			if (Database.ExecuteScalar("Select * From IsdmFireZona") == null)
			{
				Database.Insert(ISDMFireZona,
					new[] { "Id", "Name" },
					new[] { "1", ("Зона наземного мониторинга") });
				Database.Insert(ISDMFireZona,
					new[] { "Id", "Name" },
					new[] { "2", ("Зона авиационного мониторинга") });
				Database.Insert(ISDMFireZona,
					new[] { "Id", "Name" },
					new[] { "3", ("Зона космического мониторинга 2 уровня") });
				Database.Insert(ISDMFireZona,
					new[] { "Id", "Name" },
					new[] { "4", ("Зона космического мониторинга 1 уровня") });
				Database.Insert(ISDMFireZona,
					new[] { "Id", "Name" },
					new[] { "5", ("Территории заповедников и национальных парков") });
				Database.Insert(ISDMFireZona,
					new[] { "Id", "Name" },
					new[] { "6", ("Нелесной фонд") });
			}
		}

		/// <summary>
		/// Revert is left empty, so the seeded rows stay after a revert.
		/// </summary>
		public void Revert()
		{
		}

	}
}
