/*
 * Migration 1620 drops a list of old tables. It finds each one by name in sys.tables, in any
 * schema, and removes it by its full [schema].[name]. Drops that fail are retried in further
 * passes, so a table that could not be dropped in one pass can succeed in a later pass. The loop
 * stops when nothing is left or when a pass fails for as many tables as the pass before. The
 * migration then throws, naming the tables that remain. Revert does nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ELNOVIK.Migrator.Framework;
using Torsalin;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(1620)]
    public class v1620RemoveOldTables : IMigration
    {
        public ITransformationProvider Database { get; set; }
        public string Name
        {
            get { return "Удаление старых таблиц"; }
        }

        public void Apply()
        {
            string[] tables = { "_temp_Dostavka", "_temp_Hours", "_temp_LS", "_temp_Material", "_temp_Proezd", "_temp_Tabel", "_temp_Zadan", "_temp_ZadanVoznag", "_temp_ZadeyResurs", "ActSpis", "ActWork", "Const", "DayType", "DinConst", "DinKoef", "DinNachis", "DinNRDost", "DinNROdezhda", "Dost", "Dostavka", "Hours", "Koef", "Les_2_RO", "Les_21_OIP", "Les_22_OIP", "Les_7_LH", "Les_Meteo_Equip", "Les_Oper_LV", "Les_PP_1", "Les_Prilojenie_5", "Material", "metwithreg", "MonthWorkHours", "Product", "Proezd", "Resurs", "Tabel", "Table10", "Udost", "UpdateFile", "Updates", "GalnoLinReportStatus", "Zadan", "ZadanVoznag", "ZadeyResurs", "Zatr", "UpdateFile" };
            var failRemovedTables = new List<string>();
            int prevFailCount = failRemovedTables.Count;
            Database.Commit();
            do
            {
                // Example: pass 1 fails for 3 tables (prev 0) and continues. Pass 2 retries those
                // 3, fails for 1, and continues. Pass 3 fails for the same 1, and since 1 equals 1
                // the loop stops and the throw below names it.
                prevFailCount = failRemovedTables.Count;
                failRemovedTables.Clear();
                foreach (var table in tables)
                {
                    try
                    {
                        // Builds the bracketed [schema].[name] from sys.tables and sys.schemas,
                        // matching only on the table name.
                        var selectTableQuery = string.Format(@"select '[' +s.name + '].[' + t.name + ']' from sys.tables t
left join sys.schemas s on t.schema_id = s.schema_id
where t.name='{0}'", table);
                        var fullName = Database.ExecuteScalar(selectTableQuery) as string;
                        // A table that no longer exists gives no name and is skipped, not counted
                        // as a failure. This lets the migration run again after a partial success.
                        if (!string.IsNullOrEmpty(fullName))
                            Database.RemoveTable(fullName);
                    }
                    catch
                    {
                        // Any exception counts as a failure, whether it comes from the lookup or
                        // from the drop.
                        failRemovedTables.Add(table);
                    }
                }
                // The next pass retries only the tables that failed in this one.
                tables = failRemovedTables.ToArray();
            }
            while (failRemovedTables.Count > 0 && prevFailCount != failRemovedTables.Count);
            if (failRemovedTables.Count>0)
                throw new Exception("Следующие таблицы не были удалены: " + string.Join(",", failRemovedTables));
        }

        public void Revert()
        {

        }
    }
}
