/*
 * Migration 1340 replaces the text column ter in dbo.ISDMFire with a TerId column that has a
 * foreign key to dbo.Ter. It reads each distinct pair of code and FirstFixDate year. For each
 * pair, getTerGuidbyYear makes sure a Ter row exists for that year and returns its id. An update
 * then writes that id into the matching fires. Only after this backfill is the old ter column
 * dropped. Revert does nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ELNOVIK.Migrator.Framework;
using UpdateDb.Galretia.Helpers;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(1340)]
    public class v1340AddTerIdToIDMFires : IMigration
    {
        public ITransformationProvider Database { get; set; }
        public string Name { get { return "Добавление поля TerId в таблицу ISDMFire"; } }

        SchemaQualifiedObjectName ISDMFire = new SchemaQualifiedObjectName { Schema = "dbo", Name = "ISDMFire" },
                                  Ter = new SchemaQualifiedObjectName { Schema = "dbo", Name = "Ter" };

        public void Apply()
        {
            // TerId starts out nullable, so existing fires remain valid until the backfill below
            // fills it in.
            Database.AddColumn(ISDMFire, new Column("TerId", ColumnType.Guid(), ColumnProperty.Null));

            // The foreign key is added before the backfill, so every TerId that gets written must
            // already be in Ter. The ExecuteNonQuery arguments are evaluated before the call, so
            // getTerGuidbyYear inserts the Ter row before the update runs.
            Database.AddForeignKey(
              "FK_ISDMFire_TerId_Ter_TerId"
              , ISDMFire
              , "TerId"
              , Ter
              , "TerId"
              );
            //обновим на основании имеющихся даных                                                 
            var tersAndYears = new List<dynamic>();
            // All pairs are read into a list first, so the reader is closed before any other
            // commands run.
            using (var rdr = Database.ExecuteReader(string.Format("select distinct {0}, {2} as year from {1} where {0} is not null", "ter", "ISDMFire", "YEAR(ISDMFire.FirstFixDate)")))
            {
                while (rdr.Read())
                    tersAndYears.Add(new { ter = rdr["ter"].ToString().Trim(), year = rdr["year"] });
            }
            tersAndYears.ForEach(
            x =>
            {
                // The year is converted to short once, and the same value is passed to
                // getTerGuidbyYear and used in the update filter.
                var year = (short)x.year;
                // Placeholders are {0} the id, {1} the year, {2} the escaped code, and {3} to {5}
                // the table, column and year expression. For example, code 12 and year 2011 give:
                // update ISDMFire set TerId='…' where ter='12' and
                // YEAR(ISDMFire.FirstFixDate)='2011'.
                Database.ExecuteNonQuery(
                            String.Format("update {3} set TerId='{0}' where {4}='{2}' and {5}='{1}'",
                            getTerGuidbyYear(x.ter, year),
                            year,
                            EscapeSqlString(x.ter),
                            "ISDMFire",
                            "ter",
                            "YEAR(ISDMFire.FirstFixDate)")
                            );

            });
            Database.ChangeColumn(ISDMFire, "TerId", ColumnType.Guid(), true);
            // ter can only be removed after the loop, because the distinct query and every update
            // filter read it.
            Database.RemoveColumn(ISDMFire, "ter");

        }

        public void Revert()
        {
        }

        /// <summary>
        /// Doubles each single quote, so O'K becomes O''K and stays inside a quoted SQL literal.
        /// Null is returned unchanged.
        /// </summary>
        static string EscapeSqlString(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Uses the 2012 record of the territory as the source and derives a per-year id from it.
        /// A code with no 2012 row gets a new id, used by the placeholder row inserted below.
        /// </summary>
        Guid getTerGuidbyYear(string terCode, short year)
        {
            Guid idter;
            var escapedTerCode = EscapeSqlString(terCode);
            var rows = new List<object>();
            // Only rows for the year 2012 are searched. If several match, the first one read is
            // used.
            using (var rdr = Database.ExecuteReader(String.Format("select TerId from Ter where ter = '{0}' and year = 2012", escapedTerCode)))
                while (rdr.Read())
                    rows.Add(rdr["TerId"]);
            // If the code has no 2012 row, a new random Guid is used as the base.
            idter = rows.Count > 0 ? (Guid)rows[0] : Guid.NewGuid();
            var terIdPair = new KeyValuePair<string, Guid>(terCode,
                PriravoDictionaryHelper.GetGuidForYearAndTer(idter, year));
            // Inserts a row only when the code has no Ter row for the target year. If a 2012 row
            // exists, it is copied, and its OkrugId is mapped to the okrug with the same cod in
            // the target year. Otherwise a placeholder row is inserted, with the code used as the
            // name, act set to 0 and OkrugId set to NULL.
            Database.ExecuteNonQuery(String.Format(@"
if not exists(select * from Ter where ter='{0}' and Year='{1}')
begin
	if exists(select * from Ter where ter='{0}' and Year = '2012')	
		insert into Ter ([ter],[name_ter],[act],[OkrugId],[TerId],[Year]) 
				select ter, name_ter, act, 
				(select top(1)OkrugId 
				from GalnoLin.Okrug 
				where year = '{1}'
				and cod = (select top(1)cod from GalnoLin.Okrug as o where OkrugId = ter.OkrugId)
				) as OkrugId, 
				'{2}', {1}
				from ter
				where ter = '{0}' and year = '2012'
	else
		insert into Ter([ter],[name_ter],[act],[OkrugId],[TerId],[Year])  values ('{0}','{0}', 0, NULL, '{2}', '{1}')
end",
                                                               escapedTerCode, year, terIdPair.Value));
            return terIdPair.Value;
        }
    }
}
