/*
 * Links rows of a table to per-year ALO records by writing an AloId for each code and year pair.
 * convertOldAloToNew reads distinct code and year-or-date pairs and may add a temporary Year
 * column and index to narrow the updates. For each pair it calls getAloGuidInternal, which returns
 * the identifier and also inserts or updates the matching ALO row. Without a year column it copies
 * AloId from the current year's ALO rows instead. The static caches aloCodeToGuid and guids are
 * shared across calls and keyed "year_code".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ELNOVIK.Migrator.Framework;
using UpdateDb.Galretia.Helpers;

namespace UpdateDb.Galretia.Year2012
{
	public partial class v1220MakeAloByYears : IMigration
    {

        private void convertOldAloToNew(string tableName, string yearOrDateColumnName, string aloColumnName = "alo_bzo")
        {
        
           
            if (!string.IsNullOrEmpty(yearOrDateColumnName))
            {
                var dict = new List<dynamic>();
                using (var reader = Database.ExecuteReader(String.Format("select distinct {2}, {0} from {1} where alo_bzo is not NULL", yearOrDateColumnName, tableName, aloColumnName)))
                {
                    string column = yearOrDateColumnName;
                    // The argument may be an expression with an alias, e.g. "oper_dat as a": the
                    // reader column is then "a", and later SQL uses the bare "oper_dat".
                    if (column.Contains(" ")) { //select oper_dat as a
                        column = column.Substring(column.LastIndexOf(' ') + 1);
                        yearOrDateColumnName = yearOrDateColumnName.Substring(0, yearOrDateColumnName.ToLower().LastIndexOf(" as"));
                    }

                    while (reader.Read()) {
                        dict.Add(new
                        {
                            alo_bzo = reader[aloColumnName],
                            dateOrYear = reader[column]
                        });
                    }
                }
                if (dict.Count == 0)
                    return;

                Func<dynamic, int> yearFunc;
                // The first row's type picks the year conversion for every row, so all values are
                // assumed to share one type.
                if (dict[0].dateOrYear is DateTime)
                {
                    yearFunc = (x => ((DateTime)x).Year);
                }
                else
                    yearFunc = (x => Convert.ToInt32(x));

                // Makes quoted date strings in the updates below read as day-month-year.
                Database.ExecuteNonQuery("set dateformat dmy");
                bool indexCreated = false;
                #region temporary index
                // If any of these steps throws, indexCreated stays false and the updates below
                // compare against the original column or expression instead of Year.
                try
                {
                    Database.ExecuteNonQuery(String.Format("alter table {0} Add Year int", tableName));
                    Database.ExecuteNonQuery(String.Format("update {0} set Year = {1}", tableName, yearOrDateColumnName));
                    Database.ExecuteNonQuery(String.Format("create index Index_temp on {0} ({1}, Year)", tableName, aloColumnName));
                    Database.ExecuteNonQuery(String.Format("ALTER INDEX Index_temp ON {0} REBUILD", tableName));
                    indexCreated = true;
                }
                catch {
                    indexCreated = false;
                }
                #endregion
                // getAloGuidInternal runs while the SQL string is built, so the ALO row exists
                // before the update that references its AloId.
                dict.ForEach(x =>
                {
                    int year = yearFunc(x.dateOrYear);
                    try
                    {
                        if (!indexCreated)
                        {
                            Database.ExecuteNonQuery(String.Format("update {3} set AloId='{2}' where {6}='{0}' and {4} = '{5}'", x.alo_bzo, year, getAloGuidInternal(x.alo_bzo, year, Database), tableName, yearOrDateColumnName, x.dateOrYear, aloColumnName));
                        }
                          else
                              Database.ExecuteNonQuery(String.Format("update {3} set AloId='{2}' where {6}='{0}' and Year = '{5}'", x.alo_bzo, year, getAloGuidInternal(x.alo_bzo, year, Database), tableName, yearOrDateColumnName, year, aloColumnName));
                    }
                    catch
                    {
                        throw;
                    }
                });
                #region drop temporary index
                // The Year column and index are removed only when all four setup steps succeeded.
                if (indexCreated)
                {
                    Database.ExecuteNonQuery(String.Format("drop index Index_temp on {0}", tableName));
                    Database.ExecuteNonQuery(String.Format("alter table {0} drop column Year", tableName));
                }
                #endregion
            }
            else
            {
                // Because of the left join, rows with no current-year ALO match get a NULL AloId.
                Database.ExecuteNonQuery(String.Format(@"
update X
set X.AloId=A.AloId
from {0} X left join ALO A on X.{1} = A.alo_bzo and A.Year=Year(getdate())",tableName, aloColumnName));
            }
        }

        public static Guid getAloGuid(string alo_bzo, int year, ITransformationProvider Database) {
            checkGuidList();
            // The cache is filled from ALO only while empty, so later calls reuse it without
            // reading the table again.
            if (aloCodeToGuid.Count == 0)
            { 
                using (var reader = Database.ExecuteReader(String.Format(@"select cast(Year as varchar)+'_'+alo_bzo, AloId from ALO")))
                {
                    while (reader.Read())
                        aloCodeToGuid[reader[0].ToString()] = (Guid)reader[1];
                }
            }

            return getAloGuidInternal(alo_bzo, year, Database);
        }

        private static Guid getAloGuidInternal(string alo_bzo, int year, ITransformationProvider Database)
        {
            // For example, year 2013 and code "123" give the key "2013_123".
            string key = year + "_" + alo_bzo;
            if (aloCodeToGuid.ContainsKey(key))
                return aloCodeToGuid[key];
            else {
                // A missing identifier is derived from the 2012 entry for the same code. If guids
                // has no such entry, the indexer throws.
                if (!guids.ContainsKey(key))
                {
                    var gd = guids[2012 + "_" + alo_bzo];
                    guids[key] = PriravoDictionaryHelper.GetGuidForYearAndTer(gd, (Int16)year);
                }
                var result = guids[key];
                // The new yearly row copies the current-year row when one exists, otherwise it
                // gets a placeholder row named by its code. If a row for that year already exists,
                // that row takes the new identifier instead.
                Database.ExecuteNonQuery(String.Format(@"
if not exists(select * from ALO where alo_bzo='{0}' and Year='{1}')
begin
	if exists(select * from ALO where alo_bzo='{0}' and Year=Year(getdate()))	
		insert into ALO ([alo_bzo],[alo_name],[alo_sokr],[alo_loc],[alo_ter],[act],[nLat],[nLon],[LookRoundArea],Year,AloId) 
				select [alo_bzo],[alo_name],[alo_sokr],[alo_loc],[alo_ter],[act],[nLat],[nLon],[LookRoundArea],{1}, '{2}' from ALO
				where alo_bzo='{0}' and Year=Year(GetDate())
	else
		insert into ALO(alo_bzo,[alo_name],[alo_sokr], act, Year, AloId) values ('{0}','{0}','{0}', 0, '{1}', '{2}')
end
else
	update ALO set AloId='{2}' where alo_bzo='{0}' and Year='{1}'",
                    alo_bzo,
                    year,
                    result.ToString()));
                // Caching the result in aloCodeToGuid makes later calls for the same key return it
                // without running the SQL again.
                return aloCodeToGuid[key] = result;
            }
        }
    }
}
