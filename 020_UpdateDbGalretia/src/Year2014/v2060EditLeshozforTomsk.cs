/*
 * Adjusts the 2014 forestry list for one territory. If no 2014 row with code 05922 exists, Apply
 * finds the territory coded 69 for 2014 and inserts one row for it. It then deletes six 2014 rows
 * by code, whether or not the insert happened.
 */
using System;
using System.Collections.Generic;
using ELNOVIK.Migrator.Framework;
using UpdateDb.Galretia.Helpers;
using UpdateDb.Galretia.Year2012.Model;

namespace UpdateDb.Galretia.Year2014
{
    /// <summary>
    /// Update Leshoz for Tomsk region
    /// </summary>
    [Migration(2060)]
    public class v2060EditLeshozforTomsk : IMigration
    {
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Обновление лесничеств для Томской области"; }
        }


        public void Apply()
        {
            // This check keeps a repeated Apply from inserting a second 05922 row for 2014.
            if (Convert.ToInt32(Database.ExecuteScalar(
                             string.Format(@"select COUNT(*) from Leshoz where Leshoz.Year=2014 and cod_leshoz = '05922'"
                             ))) == 0)
            {
                // An empty or missing territory id leaves the list empty, so the following insert
                // adds no row.
                var terId = Convert.ToString(Database.ExecuteScalar(string.Format(@"select TerId from Ter where ter='{0}' and Year={1}", "69", "2014")));
                var leshTable = new List<Leshoz21052013>();
                if (!string.IsNullOrEmpty(terId))
                    leshTable.Add(new Leshoz21052013
                {
                    Year = 2014,
                    TerId = terId,
                    Prinad = "7",
                    DateModify = DateTime.Now,
                    cod_leshoz = "05922",
                    cod_lesvo = "00",
                    name_lesh = "Прочие леса",
                    LeshozId = new Guid("B5A77C9F-B5F5-4626-BCD9-5731A7F073B6").GetGuidForYearAndTer(2014).ToString()
                });
                Database.Insert("Leshoz", leshTable);
            }
            // This deletion runs on every Apply, including when the existence check above skipped
            // the insert.
            Database.Delete("Leshoz", "cod_leshoz in ('016324', '016326', '016327', '016331', '016338', '016339') and Year = 2014");
        }

        public void Revert()
        {
            // Removes 05922 for 2014, and the deleted entries aren't brought back.
            Database.Delete("Leshoz", "cod_leshoz = '05922' and Year = 2014");
        }
    }
}
