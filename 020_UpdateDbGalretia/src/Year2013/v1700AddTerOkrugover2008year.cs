/*
 * Copies the 2012 rows of GalnoLin.Okrug and dbo.Ter into the years 2008 to 2011 and 2013. Each
 * copy keeps the source row's fields but gets a new id derived from its 2012 id and the target
 * year. A Ter copy's okrug link is derived the same way, so it matches the id that the Okrug copy
 * for that year receives. Okrugs are written first, then territories, each through InsertOrUpdate
 * keyed on its id column.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ELNOVIK.Migrator.Framework;
using UpdateDb.Galretia.Helpers;
using UpdateDb.Galretia.Year2012.Model;

namespace UpdateDb.Galretia.Year2013
{
    [Migration(1700)]
    public class v1700AddTerOkrugover2008year : IMigration
    {
        private SchemaQualifiedObjectName Okrug = new SchemaQualifiedObjectName { Schema = "GalnoLin", Name = "Okrug" };
        private SchemaQualifiedObjectName Ter = new SchemaQualifiedObjectName { Schema = "dbo", Name = "Ter" };

        public ITransformationProvider Database { get; set; }
        public string Name { get { return "Добавление всех округов и субъектов с 2008 г"; } }

        public void Apply()
        {
            
            var okrugsFromDb = new List<Okrug>();
            // Only the 2012 rows serve as templates, so rows already in the table for other years
            // are not read. Text columns are trimmed as they are loaded.
            using (var reader = Database.ExecuteReader("select cod, name, sokr, act, year, nSort, OkrugId from GalnoLin.Okrug where year = 2012"))
            {
                while (reader.Read())
                    okrugsFromDb.Add(new Okrug
                        {
                            cod = reader["cod"].ToString().Trim(),
                            name = reader["name"].ToString().Trim(),
                            sokr = reader["sokr"].ToString().Trim(),
                            act = (bool)reader["act"],
                            year = (decimal)reader["year"],
                            nSort = reader["nSort"].ToString().Trim(),
                            OkrugId = reader["OkrugId"].ToString()
                        });
            }
           
            var okrugs = new List<Okrug>();

            okrugsFromDb.ForEach(x =>
            {
                // The loop runs from 2008 to 2013 and skips 2012, so each template yields five
                // copies. For example, ten 2012 okrugs become fifty rows.
                for (short i = 2008; i < 2014; i++)
                {
                    
                    if (i == 2012)
                        continue;

                    // The id depends on both the 2012 OkrugId and the year, so copies of one okrug
                    // get a different id for each year.
                    var id = PriravoDictionaryHelper.GetGuidForYearAndTer(Guid.Parse(x.OkrugId), i);
                    var okr = new Okrug
                    {
                        cod = x.cod,
                        name = x.name,
                        sokr = x.sokr,
                        act = x.act,
                        year = i,
                        nSort = x.nSort,
                        OkrugId = id.ToString()
                        
                    };
                    okrugs.Add(okr);
                }

            });

            // Okrug copies are written before Ter copies because the Ter copies' OkrugId values
            // are built from the same okrug ids and years.
            Database.InsertOrUpdate(Okrug, okrugs.Cast<object>().ToList(), "OkrugId");

            var tersFromDb = new List<Ter>();
            using (var reader = Database.ExecuteReader("select ter, name_ter, act, TerId, Year, OkrugId from Ter where year = 2012"))
            {
                while (reader.Read())
                    tersFromDb.Add(new Ter
                    {
                        ter = reader["ter"].ToString().Trim(),
                        name_ter = reader["name_ter"].ToString().Trim(),
                        act = (decimal)reader["act"],
                        Year = (short)reader["Year"],
                        TerId = reader["TerId"].ToString(),
                        OkrugId = reader["OkrugId"].ToString()
                    });
            }

            var ters = new List<Ter>();
            tersFromDb.ForEach(x =>
            {
                for (short i = 2008; i < 2014; i++)
                {

                    if (i == 2012)
                        continue;

                    // A template with no TerId skips the derivation, and its copies keep
                    // Guid.Empty.
                    var terId = Guid.Empty;
                    if (!string.IsNullOrEmpty(x.TerId))
                        terId = PriravoDictionaryHelper.GetGuidForYearAndTer(Guid.Parse(x.TerId), i);

                    var OkrugId = Guid.Empty;
                    // A template with no OkrugId skips the derivation as well. That okrug link is
                    // then stored as null, not as Guid text.
                    if (!string.IsNullOrEmpty(x.OkrugId))
                        OkrugId = PriravoDictionaryHelper.GetGuidForYearAndTer(Guid.Parse(x.OkrugId), i);

                    var ter = new Ter
                    {
                        ter = x.ter,
                        name_ter = x.name_ter,
                        act = x.act,
                        Year = (short) i,
                        TerId = terId.ToString(),
                        OkrugId = OkrugId == Guid.Empty ? null : OkrugId.ToString()
                    };
                    ters.Add(ter);
                }

            });

            // Territory copies are matched on the TerId derived above.
            Database.InsertOrUpdate(Ter, ters.Cast<object>().ToList(), "TerId");
        }

        public void Revert()
        {
        }
    }
}
