/*
 * Migration 1640 replaces check constraint CK_Dinamika_2 on Dinamika with CK_Dinamika_5 and
 * CK_Dinamika_6, and keeps the _Constraints name/description table in step. It then deletes the
 * _TempTable rows other than the Fires one and drops the _temp_ tables. Each schema step and each
 * _Constraints insert is guarded by an existence check, so reruns do not fail on them. The drops
 * run after a commit, in repeated passes, and Apply throws if some tables still cannot be dropped.
 */
using System;
using System.Collections.Generic;
using ELNOVIK.Migrator.Framework;
using System.Linq;
using UpdateDb.Galretia.Year2012.Helpers;


namespace UpdateDb.Galretia.Year2013
{
    /// <summary>
    /// Старые версии БД обеспечивали обратное перетаскивание данных
    /// Сейчас решено отказаться от этой функциональности, поэтому удаляем старые таблицы
    /// В _Constraints проблема с CK_Dinamika_2
    /// </summary>
    [Migration(1640)]
    public class v1640FixOldTables : IMigration
    {
        #region Реализация IMigration

        public ITransformationProvider Database { get; set; }
        public string Name
        {
            get { return @"Подчистка старых таблиц"; }
        }

        public void Apply()
        {
            Database.ExecuteNonQuery(
@"if exists(select name from sys.objects where name='CK_Dinamika_2') 
				ALTER TABLE dbo.Dinamika DROP CONSTRAINT CK_Dinamika_2");

            Database.ExecuteNonQuery(@"DELETE from _Constraints where name='CK_Dinamika_2'");
            Database.ExecuteNonQuery(
@"if not exists(select name from sys.objects where name='CK_Dinamika_5')
				ALTER TABLE dbo.Dinamika ADD CONSTRAINT CK_Dinamika_5 CHECK (([nPles]>=[nPverh]))");

            Database.ExecuteNonQuery(
@"if not exists(select name from sys.objects where name='CK_Dinamika_6')
				ALTER TABLE dbo.Dinamika ADD CONSTRAINT CK_Dinamika_6 CHECK (([nPles]>=[nPpodz]))");

            if (Convert.ToInt32(Database.ExecuteScalar(@"select count(*) from _Constraints where name = 'CK_Dinamika_5'")) == 0)
                Database.Insert("_Constraints", new[] { "name", "value" }, new[] { "CK_Dinamika_5", "Площадь, покрытая лесом >= Площадь верховая" });
            
            if (Convert.ToInt32(Database.ExecuteScalar(@"select count(*) from _Constraints where name = 'CK_Dinamika_6'")) == 0)
                Database.Insert("_Constraints", new[] { "name", "value" }, new[] { "CK_Dinamika_6", "Площадь, покрытая лесом >= Площадь подземная" });

            Database.ExecuteNonQuery(@"delete from _TempTable where cChildTableName != '[dbo].[Fires]'");

            // _temp_DinamikaKvartal is listed twice; after its first drop the lookup returns null
            // and the second entry is skipped.
            string[] tableForDelete = new string[]
            {"_temp_Tehnika", "_temp_People", "_temp_DinamikaKvartal", 
             "_temp_PeopleWork", "_temp_TechnicWork", "_temp_DinamikaVydel", "_temp_DinamikaKvartal", "_temp_Dinamika"};

            List<String> failedTable = new List<string>();
            int lastCount = failedTable.Count;

            Database.Commit();

            // Each pass retries only the tables that failed in the previous pass, since a drop can
            // succeed once the tables it depends on are gone. The loop stops when a pass fails
            // none, or fails as many as the pass before: with 3 failures, then 1, then 1, the
            // third pass ends it with one table left.
            do
            {
                lastCount = failedTable.Count;
                failedTable.Clear();
                foreach (var table in tableForDelete)
                {
                    try
                    {
                        // Yields the bracketed [schema].[table] name, or null when no such table
                        // exists, in which case nothing is dropped.
                        var query = string.Format(@"select '[' +s.name + '].[' + t.name + ']' from sys.tables t
left join sys.schemas s on t.schema_id = s.schema_id
where t.name='{0}'",table);

                        var tableName = Database.ExecuteScalar(query) as string;

                        if (!string.IsNullOrEmpty(tableName))
                            Database.RemoveTable(tableName);
                    }
                    catch
                    {
                        failedTable.Add(table);
                    }
                }
                tableForDelete = failedTable.ToArray();
            } while (failedTable.Count > 0 && lastCount != failedTable.Count);

            if (failedTable.Count > 0)
                throw new Exception("Следующие таблицы не были удалены: " + String.Join(",", failedTable));


        }

        /// <summary>
        /// Revert removes only the two new descriptions; the constraints, the dropped tables and
        /// the deleted rows stay as Apply left them.
        /// </summary>
        public void Revert()
        {
            Database.ExecuteNonQuery(@"DELETE from _Constraints where name='CK_Dinamika_5'");

            Database.ExecuteNonQuery(@"DELETE from _Constraints where name='CK_Dinamika_6'");

        }
        #endregion
    }
}
