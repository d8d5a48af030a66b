/*
 * Drops five columns from Fires and then deletes two leftover tables. Deletion runs in repeated
 * passes until every table is gone or a pass fails on as many tables as the pass before it, at
 * which point it throws. Revert does nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
	[Migration(1660)]
	public class v1660RemoveOldTables: IMigration
	{
		#region IMigration Members

		public ITransformationProvider Database
		{
			get;
			set;
		}

		public string Name
		{
			get
			{
				return "Удаление старых таблиц";
			}
		}

		public void Apply()
		{
			Database.RemoveColumn("Fires", "nZatrArenda");
			Database.RemoveColumn("Fires", "nZatrProchie");
			Database.RemoveColumn("Fires", "nZatrLeshoz");
			Database.RemoveColumn("Fires", "nZatrVost");
			Database.RemoveColumn("Fires", "nSvyaz");

			var oldTables = new[] { "_temp_Fires", "_temp_Zatr" };

			List<String> notDeletedTables = new List<string>();
			var before = notDeletedTables.Count;

			// The column removals are committed before the drop loop starts.
			Database.Commit();

			do
			{
				before = notDeletedTables.Count;
				notDeletedTables.Clear();

				foreach (var table in oldTables)
				{
					try
					{
						// This looks up the bracketed schema.table name. A table absent from
						// sys.tables yields no name, so it is skipped rather than counted as a
						// failure.
						string tableFullname = String.Format(@"select '[' +s.name + '].[' + t.name + ']' from sys.tables t
left join sys.schemas s on t.schema_id = s.schema_id
where t.name='{0}'", table);

						string fullName = (Database.ExecuteScalar(tableFullname)) as string;

						if (!String.IsNullOrEmpty(fullName))
							Database.RemoveTable(fullName);
					}
					catch
					{
						notDeletedTables.Add(table);
					}
				}

				oldTables = notDeletedTables.ToArray();
			} while (notDeletedTables.Count > 0 && before != notDeletedTables.Count);

			if (notDeletedTables.Count > 0)
				throw new Exception("Следующие таблицы не были удалены: " + String.Join(",", notDeletedTables));
		}

		public void Revert()
		{
			
		}

		#endregion
	}
}
