/*
 * Narrows cUserID in _ServerLogin and _Queue to non-null nvarchar(36). It detaches _ChannelSub
 * from _ServerServer by dropping two constraints and the idServer column. It then deletes 22
 * obsolete tables in passes that retry failures until every table is gone or a pass makes no
 * progress, and throws with the names of any tables left. Revert is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
	[Migration(1730)]
	public class v1730RemoveOldTables : IMigration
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
			Database.ChangeColumn("_ServerLogin", "cUserID", ColumnType.NVarchar(36), false);
			Database.ChangeColumn("_Queue", "cUserID", ColumnType.NVarchar(36), false);

			// The column cannot be dropped while its foreign key and default constraint still
			// exist. Dropping the foreign key also lets _ServerServer, which is in the list below,
			// be removed.
			Database.RemoveConstraint("_ChannelSub", "FK__ChannelSub__ServerServer");
			Database.RemoveConstraint("_ChannelSub", "DF__ChannelSub_idServer");

			Database.RemoveColumn("_ChannelSub", "idServer");

			// The list need not follow dependency order. A table that fails because another still
			// references it is retried on the next pass, after the referencing table is gone.
			var oldTables = new[] { 
				"_Accordence", 
				"_DataFormatter", 
				"_RPC", 
				"_RPA", 
				"_ReportLog", 
				"_ServerEmailOpts",
				"_ServerOperations",
				"_ServerSchedule",
				"_ServerScheduleAbonent",
				"_ServerScheduleParameter",
				"_ServerZone",
				"_ServerServer",
				"_ServiceMessage", 
				"_ServiceMessageType", 
				"_Journal", 
				"_JournalOperation", 
				"_JournalRecDiff", 
				"_JournalRecordGroup", 
				"_JournalTemplate",
				"_Users",
				"_RecivedDataModify",
				"_RecievedTempTable"
			};

			List<String> notDeletedTables = new List<string>();

			Database.Commit();

			int before;
			// Example: pass 1 fails on 3 tables (before 0), pass 2 on 1, and pass 3 on 1 again.
			// The loop stops there and the exception names that one table.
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

						// Tables already gone are skipped silently, so a rerun after partial
						// success only touches what remains.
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
