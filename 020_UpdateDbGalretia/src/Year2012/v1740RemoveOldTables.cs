/*
 * Drops three foreign keys from BKPOFlight and then deletes twelve obsolete tables. Deletion
 * retries failed drops pass after pass until none remain or a pass fails on as many tables as the
 * previous one, and then throws with the names of the survivors. BKPOFlight itself is kept. Revert
 * is empty.
 */
using System;
using ELNOVIK.Migrator.Framework;
using System.Collections.Generic;

namespace UpdateDb.Galretia.Year2012
{
	[Migration(1740)]
	public class v1740RemoveOldTables : IMigration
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
			// The foreign keys go first, because SQL Server refuses to drop a table that a foreign
			// key still references.
			Database.RemoveConstraint("BKPOFlight", "FK_BKPOFLIG_REFERENCE_BKPOFLIG");
			Database.RemoveConstraint("BKPOFlight", "FK_BKPOFLIG_REFERENCE_BKPOPILO");
			Database.RemoveConstraint("BKPOFlight", "FK_BKPOFLIG_REFERENCE_BKPOPLAN");

			var oldTables = new[] { 
				"_QueueBad", 
				"BKPOFlightPlan", 
				"BKPOFlightPlanPoint",
				"BKPOPilot",
				"BKPOPlane", 
				"gpsEventSet",
				"gpsGraphRegionEvent",
				"gpsSensor",
				"MediaContent",
				"ShFires",
				"ShDinamika",
				"_XML_Reports"
			};

			List<String> notDeletedTables = new List<string>();

			Database.Commit();

			int before;
			// before holds the previous pass's failure count. A pass that fails on the same number
			// of tables ends the loop.
			do
			{
				before = notDeletedTables.Count;
				notDeletedTables.Clear();

				foreach (var table in oldTables)
				{
					try
					{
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

			// Reached only when some table failed on two consecutive passes with no change in
			// count.
			if (notDeletedTables.Count > 0)
				throw new Exception("Следующие таблицы не были удалены: " + String.Join(",", notDeletedTables));
		}

		public void Revert()
		{
			
		}

		#endregion
	}
}
