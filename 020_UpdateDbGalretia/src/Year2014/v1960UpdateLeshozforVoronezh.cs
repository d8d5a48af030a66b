/*
 * Inserts one Leshoz row for forest unit code 02823 into the region whose Ter code is '20', once
 * for each of the years 2012, 2013 and 2014 that exists in Ter for that region. Apply looks up all
 * three TerIds first, builds one row for each year it finds, with the same codes and name, and
 * writes them in a single Insert. Revert removes every Leshoz row with cod_leshoz '02823'.
 */
using System;
using System.Collections.Generic;
using ELNOVIK.Migrator.Framework;
using UpdateDb.Galretia.Helpers;
using UpdateDb.Galretia.Year2012;
using UpdateDb.Galretia.Year2013;
using UpdateDb.Galretia.Year2012.Model;

namespace UpdateDb.Galretia.Year2014
{
    /// <summary>
    /// Обновление лесхоза 02_823 для Воронежа
    /// </summary>///     
    [Migration(1960)]
    public class v1960UpdateLeshozforVoronezh : IMigration
    {
        public ITransformationProvider Database
        {
            get;
            set;
        }
        public string Name { get { return "Обновление лесничеств для Воронежа"; } }

        public void Apply()
        {          
            // Convert.ToString turns a missing row (null) or DBNull into an empty string, and the
            // checks below read that as "this year is absent for the region".
            string ter12 = System.Convert.ToString(Database.ExecuteScalar("select TerId from Ter where ter='20' and Year=2012"));
            string ter13 = System.Convert.ToString(Database.ExecuteScalar("select TerId from Ter where ter='20' and Year=2013"));
            string ter14 = System.Convert.ToString(Database.ExecuteScalar("select TerId from Ter where ter='20' and Year=2014"));

            List<Leshoz21052013> records = new List<Leshoz21052013>();
            // Only years whose TerId was found get a row. For example, a database holding Ter '20'
            // for 2013 and 2014 only gets two rows. Each row's LeshozId comes from the helper,
            // given the same fixed GUID and that row's year.
            if (!String.IsNullOrEmpty(ter12))
                records.Add(new Leshoz21052013
                {
                    Year = 2012,
                    TerId = ter12,
                    Prinad = "1",
                    DateModify = DateTime.Now,
                    cod_leshoz = "02823",
                    cod_lesvo = "02",
                    name_lesh = "Эртильский мастерский участок",
                    LeshozId = PriravoDictionaryHelper.GetGuidForYearAndTer(new Guid("F47D6303-166A-4857-86D8-85ADFEC4F508"), 2012).ToString()
                });

            if (!String.IsNullOrEmpty(ter13))
                records.Add(new Leshoz21052013
                {
                    Year = 2013,
                    TerId = ter13,
                    Prinad = "1",
                    DateModify = DateTime.Now,
                    cod_leshoz = "02823",
                    cod_lesvo = "02",
                    name_lesh = "Эртильский мастерский участок",
                    LeshozId = PriravoDictionaryHelper.GetGuidForYearAndTer(new Guid("F47D6303-166A-4857-86D8-85ADFEC4F508"), 2013).ToString()
                });
            if (!String.IsNullOrEmpty(ter14))
                records.Add(new Leshoz21052013
                {
                    Year = 2014,
                    TerId = ter14,
                    Prinad = "1",
                    DateModify = DateTime.Now,
                    cod_leshoz = "02823",
                    cod_lesvo = "02",
                    name_lesh = "Эртильский мастерский участок",
                    LeshozId = PriravoDictionaryHelper.GetGuidForYearAndTer(new Guid("F47D6303-166A-4857-86D8-85ADFEC4F508"), 2014).ToString()
                });
            
            // All rows are written together, after all three lookups have run.
            Database.Insert("Leshoz", records);
        }

        public void Revert()
        {
            // Rows are matched by code alone, so this also deletes 02823 rows for any year that
            // this Apply did not insert.
            Database.Delete("Leshoz", "cod_leshoz = '02823'");
        }
    }
}
