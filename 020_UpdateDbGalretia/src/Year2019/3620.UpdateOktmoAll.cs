/*
 * Refreshes the Oktmo codes in dbo.Okatok from a tab-separated resource that maps 11-character
 * OKATO codes to OKTMO codes. Apply drops the IX_OKTMO_UNIQUE index when it is found, and builds
 * one UPDATE per distinct code that the mapping contains. It sends those updates in batches, then
 * recomputes the act flags and recreates the index filtered on act = 1. Revert does nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2019
{
    [Migration(3620)]
    public class UpdateOktmoAll : IMigration
    {
        /// <summary>
        /// Table Okatok
        /// </summary>
        private readonly SchemaQualifiedObjectName _okatok = new SchemaQualifiedObjectName { Name = "Okatok", Schema = "dbo" };

        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get
            {
                return "Обновление данных в справочнике населённых пунктов (Все)";
            }
        }

        public void Apply()
        {
            // Set before any statement runs, so the batched updates and the index rebuild use this
            // timeout.
            Database.CommandTimeOut = 6000;
            string query = string.Empty;
            if (!Database.TableExists(_okatok))
            {
                throw new Exception(string.Format("В БД отсутствует Таблица {0}.{1}", _okatok.Schema, _okatok.Name));
            }

            // Counts indexes named IX_OKTMO_UNIQUE on any object named Okatok, in any schema. Only
            // a count of exactly 1 leads to the drop.
            query = 
@"
SELECT count(*)
FROM sys.indexes 
where
object_id in
(SELECT object_id FROM sys.objects
where
name = 'Okatok')
AND name = 'IX_OKTMO_UNIQUE'";

            var testObj = Database.ExecuteScalar(query);
            if(testObj!=null)
            {
                if (testObj.ToString() == "1")
                {
                    // Dropping the index before the codes change keeps the uniqueness rule from
                    // blocking intermediate states. The index is recreated at the end.
                    query = @"DROP INDEX [IX_OKTMO_UNIQUE] ON [dbo].[Okatok] WITH ( ONLINE = OFF )";
                    Database.ExecuteNonQuery(query);

                    query = string.Empty;
                }
            }

            Dictionary<string, string> okatoOktmoData = new Dictionary<string, string>();

            var data = UpdateDb.Galretia.Properties.Resources.OkatoOktmo; 
            var rows = data.Split('\n');
            foreach(var row in rows)
            {
                // Every line, including the last one, needs a tab; otherwise arrRow[1] throws.
                var arrRow = row.Split('\t');
                var okato = arrRow[0].Trim();
                var oktmo = arrRow[1].Trim();
                // Pairs where either code is not 11 characters long are skipped without an error.
                // Trim also removes a trailing '\r'.
                if (okato.Length == 11 && oktmo.Length==11)
                {
                    // A repeated OKATO code stops the whole migration before anything is updated.
                    if (okatoOktmoData.ContainsKey(okato)) { throw new Exception("Коды ОКАТО должны быть уникальными!"); }
                    okatoOktmoData.Add(okato, oktmo);
                }
                
            }


            List<string> queryReplace = new List<string>();

            var reader = Database.ExecuteReader("SELECT distinct code FROM dbo.Okatok order by code");
            while (reader.Read())
            {
                string okatoCode = reader[0].ToString();
                if (okatoOktmoData.ContainsKey(okatoCode))
                {

                    // Both codes have their single quotes doubled before being placed in the SQL
                    // literals.
                    queryReplace.Add(string.Format(@"Update dbo.Okatok set [DateModify] = GETDATE(), [Oktmo] = '{1}' Where [code] = '{0}'; ", okatoCode.Replace("'", "''"), okatoOktmoData[okatoCode].Replace("'", "''")));
                }

            }

            reader.Close();

            query = string.Empty;

            if (queryReplace.Any())
            {
                int count = 0;
                foreach (var q in queryReplace)
                {
                    query += q + Environment.NewLine;
                    count++;
                    // The check runs after the increment, so each batch holds 101 statements. For
                    // example, 250 updates are sent as 101, 101 and 48.
                    if (count > 100)
                    {
                        Database.ExecuteNonQuery(query);
                        query = string.Empty;
                        count = 0;
                    }
                }
                if (count > 0) 
                {
                    Database.ExecuteNonQuery(query); 
                }
            }

            // All rows are marked active first. Rows without an OKTMO are then deactivated. Every
            // OKTMO shared by more than one active row has all of its rows deactivated; two active
            // rows with the same code both end with act = 0. That leaves the active OKTMO values
            // unique, which the filtered unique index created afterwards requires.
            Database.ExecuteNonQuery(@"
Update dbo.Okatok SET act = 1;
Update dbo.Okatok SET act = 0 where act = 1 and OKTMO is Null;
Update dbo.Okatok SET act = 0 where OKTMO in (SELECT OKTMO FROM (SELECT OKTMO, COUNT(*) as count FROM dbo.Okatok WHERE act = 1 GROUP by OKTMO) as t where COUNT > 1);
--
GO
CREATE UNIQUE NONCLUSTERED INDEX [IX_OKTMO_UNIQUE] ON [dbo].[Okatok] 
(
	[Oktmo] ASC
)
WHERE ([act]=(1))
WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, SORT_IN_TEMPDB = OFF, IGNORE_DUP_KEY = OFF, DROP_EXISTING = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
GO
");
        }

        /// <summary>
        /// Nothing is restored: the changed Oktmo values, the act flags and the recreated index all
        /// remain.
        /// </summary>
        public void Revert()
        {
            
        }
    }
}
