/*
 * Reassigns the leshoz id column of a table to per-year values, keyed by year, leshoz code and
 * lesvo code. Distinct code and date-or-year rows are read first, with each year taken from a date
 * or a number. When the table has no Year column, a computed Year column and a temporary index are
 * added to narrow the updates. Keys missing from guids are printed as C# assignment lines, and the
 * matching rows then get the value from getLeshozGuid. The temporary column and index are removed
 * afterwards, and escapeSql doubles quotes in values placed inside SQL literals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Torsalin.Common.Data;
using ELNOVIK.Migrator.Framework;
using Torsalin.Common.Reporting;
using ELNOVIK.Migrator.Framework.Transformations;
using Torsalin.Common;
using System.Transactions;
using ELNOVIK.Migrator.Framework.Loggers;
using Ionic.Zip;

namespace UpdateDb.Galretia.Year2012
{
    public partial class v1240MakeLeshozByYears : IMigration
    {
        /// <summary>
        /// The column arguments are SQL fragments that may carry an " as alias" suffix; the default
        /// lesvo argument is a constant literal rather than a column.
        /// </summary>
        private void convertOldLeshozToNew(string tableName, string yearColumnName, bool canBeNull, string leshozIdColumnName = "LeshozId", string leshozColumnName = "cod_leshoz", string lesvoColumnName = "'00' as cod_lesvo")
        {
            if (!string.IsNullOrEmpty(yearColumnName))
            {
                Func<object, int> yearFunc;
                var vals = new List<dynamic>();
                using (var reader = Database.ExecuteReader("select distinct {2},{3}, {0} from {1} where {2} is not NULL".FormatString(yearColumnName, tableName, leshozColumnName, lesvoColumnName)))
                {
                    var yColName = yearColumnName;
                    // For "convert(int, d) as Y" the alias "Y" is split off and the expression
                    // "convert(int, d)" is kept, so it can be used in a where clause and as a
                    // computed column.
                    if (yColName.Contains(" "))
                    {
                        yColName = yColName.Substring(yColName.LastIndexOf(' ') + 1);
                        yearColumnName = yearColumnName.Substring(0, yearColumnName.ToLower().LastIndexOf(" as"));
                    }
                    if (lesvoColumnName.Contains(" "))
                        lesvoColumnName = lesvoColumnName.Substring(0, lesvoColumnName.ToLower().LastIndexOf(" as"));
                    
                    while (reader.Read()) 
                    {
                        // Rows with a null leshoz or lesvo are skipped; the key for leshoz 12 and
                        // lesvo 00 is "12_00".
                        if (!(reader[0] is DBNull) && !(reader[1] is DBNull))
                            vals.Add(new { leshoz = reader[0], lesvo = reader[1], leshozKey = reader[0].ToString() + "_" + reader[1].ToString(), dateOrYear = reader[2] });
                    }
                }
                if (vals.Count == 0)
                    return;

                // The first row's value type decides how years are read for every row.
                if (vals[0].dateOrYear is DateTime) yearFunc = x => ((DateTime)x).Year;
                else yearFunc = x => Convert.ToInt32(x);

                // This makes the server read quoted date strings in the fallback update as day,
                // month, year.
                Database.ExecuteNonQuery("set dateformat dmy");

                bool indexCreated = false;
                try
                {
                    // If Year already exists, or any step here fails, indexCreated stays false and
                    // the updates compare the original year expression instead.
                    if (!Database.ColumnExists(tableName, "Year"))
                    {
                        Database.ExecuteNonQuery("alter table {0} Add Year as {1}".FormatString(tableName, yearColumnName));

                        Database.ExecuteNonQuery("create index Index_temp on {0} ({1}, Year)".FormatString(tableName, leshozColumnName));
                        Database.ExecuteNonQuery("ALTER INDEX Index_temp ON {0} REBUILD".FormatString(tableName));
                        indexCreated = true;
                    }
                }
                catch
                {
                    indexCreated = false;
                }
                List<string> keys = new List<string>();
                vals.ForEach(x =>
                    {
                        // A date in 2012 with key "12_00" gives "2012_12_00".
                        var key = (yearFunc(x.dateOrYear)).ToString() + "_" + x.leshozKey;
                        if (!guids.ContainsKey(key))
                        {
                            keys.Add(key);
                        }
                    });

                var sb = new StringBuilder();
                foreach (var key in keys)
                    sb.AppendLine(@"guids[""{0}""] = new Guid(""{1}"");".FormatString(key, Guid.NewGuid()));
                Console.WriteLine(sb.ToString());

                vals.ForEach(x =>
                    {
                        var year = yearFunc(x.dateOrYear);
                        try
                        {
                            if (!indexCreated)
                            {
                                Database.ExecuteNonQuery(string.Format(@"update {3} set {7}='{2}' where ({6}+'_'+{8})='{0}' and {4} = '{5}'",
                                        escapeSql(x.leshozKey), year, getLeshozGuid(x.leshozKey, year, Database), tableName, yearColumnName, escapeSql(x.dateOrYear), leshozColumnName, leshozIdColumnName, lesvoColumnName));
                            }
                            else
                            {
                                // With the computed column, rows are matched by the integer year
                                // rather than the raw date or year value.
                                Database.ExecuteNonQuery(string.Format(@"update {3} set {7}='{2}' where ({6}+'_'+{8})='{0}' and Year = '{5}'",
                                        escapeSql(x.leshozKey), year, getLeshozGuid(x.leshozKey, year, Database), tableName, yearColumnName, year, leshozColumnName, leshozIdColumnName, lesvoColumnName));
                            }
                        }
                        catch
                        {
                            throw;
                        }
                    });

                // The column and index are dropped only when this call created them.
                if (indexCreated)
                {
                    Database.ExecuteNonQuery("drop index Index_temp on {0}".FormatString(tableName));
                    Database.ExecuteNonQuery("alter table {0} drop column Year".FormatString(tableName));
                }
            }
            else
            {
                throw new NotSupportedException();
            }
        }

        private static string escapeSql(object value)
        {
            // A null value gives an empty string.
            return value == null ? string.Empty : value.ToString().Replace("'", "''");
        }
    }
}
