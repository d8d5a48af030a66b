/*
 * Moves the district table GalnoLin.Okrug from its old id key to a Guid key, OkrugId, and repoints
 * dbo.Ter rows to that Guid. Apply first swaps Okrug's primary key to the new column, then gives
 * every row whose cod is in a fixed table of base Guids a Guid derived from that base Guid and the
 * row's year. Next it keeps Ter's old references in OkrugIdOld, fills a new Ter.OkrugId column
 * year by year and creates any missing Okrug row for that year. Last, it drops the old columns and
 * adds the foreign key.
 */
using ELNOVIK.Migrator.Framework;
using System;
using System.Collections.Generic;
using System.Linq;
using UpdateDb.Galretia.Helpers;

namespace UpdateDb.Galretia.Year2012
{
    /// <summary>
    /// Revert is empty, so this migration has no down step.
    /// </summary>
    [Migration(1320)]
    public class v1320AddGuidstoOkrug : IMigration
    {
        public ITransformationProvider Database { get; set; }

        SchemaQualifiedObjectName Okrug = new SchemaQualifiedObjectName
        {
            Schema = "GalnoLin",
            Name = "Okrug"
        };
        SchemaQualifiedObjectName Ter = new SchemaQualifiedObjectName
        {
            Schema = "dbo",
            Name = "Ter"
        };
        /// <summary>
        /// Used only to drop the foreign key from fdrl.Ter, which would block removing PK_OKRUGS.
        /// </summary>
        SchemaQualifiedObjectName TerFdrl = new SchemaQualifiedObjectName
        {
            Schema = "fdrl",
            Name = "Ter"
        };

        /// <summary>
        /// Base Guid per district code; getGuidList must fill it before Apply or getTerGuidbyYear
        /// read it.
        /// </summary>
        static Dictionary<string, Guid> guids = new Dictionary<string, Guid>();


        public string Name
        {
            get
            {
                return "Добавление Guids в справочник округов.";
            }
        }

        public void Apply()
        {
            // Both constraints must go before the new primary key can take the place of PK_OKRUGS.
            Database.RemoveConstraint(TerFdrl, "FK_Ter_Okrug");
            Database.RemoveConstraint(Okrug, "PK_OKRUGS");
            // The NewId() default gives existing rows a value, so the NotNull column can be added
            // to a filled table.
            Database.AddColumn(Okrug, new Column("OkrugId", ColumnType.Guid, ColumnProperty.NotNull, "NewId()"));
            Database.AddPrimaryKey("PK_Okrug_OkrugId", Okrug, "OkrugId");
            Database.ChangeColumn(Okrug, "id", ColumnType.NVarchar(10), false);
            getGuidList();
            Dictionary<string, Guid> guidsByYear = new Dictionary<string, Guid>();
            foreach (var UUID in guids)
            {
                guidsByYear[UUID.Key] = UUID.Value.GetGuidForYearAndTer(2012, null);
            }
            var okrugs = new List<dynamic>();
            using (var dr = Database.ExecuteReader("select cod, year from GalnoLin.Okrug"))
            {
                while (dr.Read())
                    okrugs.Add(new
                    {
                        cod = dr["cod"].ToString().Trim(),
                        year = dr["year"]
                    });
            }
            okrugs.ForEach(x =>
            {
                // The cast assumes year comes back from the reader as a boxed short.
                short year = (short)x.year;
                if (guidsByYear.ContainsKey(x.cod))
                {
                    // Format order is Guid, year, code, so {2} fills cod and {1} fills Year; rows
                    // whose code is not in the table keep their NewId() value.
                    Database.ExecuteNonQuery(string.Format("update GalnoLin.Okrug set OkrugId='{0}' where cod='{2}' and Year='{1}'", PriravoDictionaryHelper.GetGuidForYearAndTer(guidsByYear[x.cod], year, null), year, x.cod));
                }
            });
            //получаем участковых, которые были ранее в округах
            Database.ExecuteNonQuery(@"update dbo.ter set OkrugId = 
										(select top(1) OkrugId
										from dbo.ter t
										where OkrugId is not null and ter.ter = t.ter)
										where OkrugId is null");
            // The old references are kept under OkrugIdOld so they can be mapped before the new
            // Guid column exists.
            Database.RenameColumn(Ter, "OkrugId", "OkrugIdOld");
            Database.AddColumn(Ter, new Column("OkrugId", ColumnType.Guid));
            var ters = new List<dynamic>();
            // Each distinct old id and year is resolved to an okrug code through
            // GalnoLin.Okrug.id, which is still present at this point.
            using (var dr = Database.ExecuteReader(string.Format(@"select distinct ter.OkrugIdOld as OkrugIdOld, (select top(1)cod from GalnoLin.Okrug where id = ter.OkrugIdOld) as okrugCod, year from ter where okrugIdOld is not null")))
            {
                while (dr.Read())
                    ters.Add(new
                    {
                        okrugIdOld = dr["okrugIdOld"].ToString().Trim(),
                        okrugCod = dr["okrugCod"].ToString().Trim(),
                        year = dr["year"]
                    });
            }
            ters.ForEach(x =>
            {
                short year = (short)x.year;
                // Rows whose code has no base Guid are skipped, and their new OkrugId stays null.
                if (guids.ContainsKey(x.okrugCod))
                {
                    Database.ExecuteNonQuery(string.Format(@"update Ter set OkrugId='{0}' where year='{1}' and OkrugIdOld='{2}'", getTerGuidbyYear(x.okrugCod, year), year, x.okrugIdOld.Replace("'", "''")));
                }
            });
            // Okrug.id can go only after every Ter row has been mapped from it.
            Database.RemoveColumn(Ter, "OkrugIdOld");
            Database.RemoveColumn(Okrug, "id");
            Database.AddForeignKey("FK_Ter_OkrugId_Okrug_OkrugId", Ter, "OkrugId", Okrug, "OkrugId");

        }

        private void getGuidList()
        {
            guids["1"] = new Guid("2dacb3bc-74da-4407-9242-073bd1464b78");
            guids["2"] = new Guid("d5001093-042a-4f16-b811-da3b15b3f2c3");
            guids["4"] = new Guid("67b29f7c-5c6a-4ee6-86f3-415fa951a74f");
            guids["5"] = new Guid("928fed2c-ee67-42db-9065-2c292b86669e");
            guids["8"] = new Guid("d4444768-9cc5-4e04-9a53-35b0df9fcb43");
            guids["3"] = new Guid("9ebde2f6-35b5-4558-93d5-df008965ac4f");
            guids["7"] = new Guid("6367acc1-cc87-4ae8-9cbf-1b5402dee6dc");
            guids["6"] = new Guid("d7a53c84-9237-4e8f-8d3f-a5d4664ebc5a");
        }

        /// <summary>
        /// Derives a Guid from the code's base Guid and the given year, makes sure an Okrug row
        /// with that Guid exists for the year, and returns the Guid; throws KeyNotFoundException
        /// for an unknown code.
        /// </summary>
        private Guid getTerGuidbyYear(string okrugCod,short year) {
            var temp = new KeyValuePair<string,Guid>(okrugCod,guids[okrugCod].GetGuidForYearAndTer(year, null));
            // A missing year row is copied from the code's 2012 row; failing that, a placeholder
            // row uses the code for name and sokr, with act and nSort set to 0.
            Database.ExecuteNonQuery(String.Format(@"
if not exists(select * from GalnoLin.Okrug where cod='{0}' and Year='{1}')
begin
	if exists(select * from GalnoLin.Okrug where cod='{0}' and Year = '2012')
		insert into GalnoLin.Okrug ([cod],[name],[sokr],[act],[id],[year],[nSort],[OkrugId]) 
				select cod, name, sokr, act, NULL, {1}, nSort, '{2}'				
				from GalnoLin.okrug
				where cod = '{0}' and year = '2012'
	else
		insert into GalnoLin.Okrug([cod],[name],[sokr],[act],[id],[year],[nSort],[OkrugId]) values ('{0}','{0}','{0}',0, NULL, '{1}', 0, '{2}')
end",okrugCod,year,temp.Value));
            return temp.Value;
        }
        public void Revert()
        {
        }
    }
}
