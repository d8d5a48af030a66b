/*
 * Adds six forestry rows to the Leshoz table as a numbered migration. Apply writes them through
 * InsertOrUpdate, and Revert deletes each one by the same cod_leshoz and cod_lesvo pair. The
 * migrator assigns Database before calling either method, so both depend on it being set first.
 */
using System;
using System.Collections.Generic;
using ELNOVIK.Migrator.Framework;
using UpdateDb.Galretia.Year2012.Model;
using UpdateDb.Galretia.Helpers;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(1090)]
    public class v1090 : ELNOVIK.Migrator.Framework.IMigration
    {
        /// <summary>
        /// Properties injected by the Migrator
        /// </summary>
        public ITransformationProvider Database { get; set; }

        public string Name { get { return "Добавление лесничеств для Тюмени"; } }

        public void Apply()
        {
            // Every row gets the same act value of 1. DateModify reads DateTime.Now separately for
            // each row, so the six timestamps can differ slightly.
            int act1 = 1;

            // The trailing arguments cod_leshoz and cod_lesvo are the key passed to
            // InsertOrUpdate. Any row added to this list needs a matching Delete in Revert with
            // the same pair.
            Database.InsertOrUpdate("Leshoz", new List<Leshoz01032012>
            {
                new Leshoz01032012 { act = act1, ter = "71", Prinad = "2", DateModify = DateTime.Now, cod_leshoz = "06099", cod_lesvo = "00", cod_avia = "080101", name_lesh = "Богандинское лесничество МО РФ" },
                new Leshoz01032012 { act = act1, ter = "71", Prinad = "7", DateModify = DateTime.Now, cod_leshoz = "06098", cod_lesvo = "00", cod_avia = "080101", name_lesh = "Тюменское городское" },
                new Leshoz01032012 { act = act1, ter = "71", Prinad = "7", DateModify = DateTime.Now, cod_leshoz = "06097", cod_lesvo = "00", cod_avia = "080101", name_lesh = "Ялуторовское городское" },
                new Leshoz01032012 { act = act1, ter = "71", Prinad = "7", DateModify = DateTime.Now, cod_leshoz = "06096", cod_lesvo = "00", cod_avia = "080101", name_lesh = "Заводоуковское городское" },
                new Leshoz01032012 { act = act1, ter = "71", Prinad = "7", DateModify = DateTime.Now, cod_leshoz = "06095", cod_lesvo = "00", cod_avia = "080103", name_lesh = "Тобольское городское" },
                new Leshoz01032012 { act = act1, ter = "71", Prinad = "7", DateModify = DateTime.Now, cod_leshoz = "06094", cod_lesvo = "00", cod_avia = "080104", name_lesh = "Ишимское городское" },
            }, "cod_leshoz", "cod_lesvo");
        }

        public void Revert()
        {
            // Each filter quotes both key values exactly as Apply wrote them. A row with one of
            // these keys is removed even if it existed before Apply ran and was only updated.
            Database.Delete("Leshoz", "cod_leshoz='06099' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='06098' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='06097' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='06096' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='06095' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='06094' and cod_lesvo='00'");
        }
    }
}
