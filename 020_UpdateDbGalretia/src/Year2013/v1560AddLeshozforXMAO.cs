/*
 * Migration 1560 adds one Leshoz row with code '09399' for year 2012. It skips the insert when
 * that code already exists, so Apply can run twice. The stored LeshozId is not the literal GUID
 * but the value that PriravoDictionaryHelper.GetGuidForYearAndTer derives from it and 2012.
 */
using System;
using System.Collections.Generic;
using ELNOVIK.Migrator.Framework;
using UpdateDb.Galretia.Helpers;
using UpdateDb.Galretia.Year2012.Helpers;
using UpdateDb.Galretia.Year2012.Model;

namespace UpdateDb.Galretia.Year2013
{
    [Migration(1560)]
    public class v1560AddLeshozforXMAO : IMigration
    {
        #region Реализация IMigration

        public ITransformationProvider Database { get; set; }
        public string Name
        {
            get { return @"Добавление лесничества для ХМАО, ""Городские леса"""; }
        }

        public void Apply()
        {

            if (Convert.ToInt32(Database.ExecuteScalar(string.Format(@"select count(*) from Leshoz where cod_leshoz = '09399'"))) == 0)
            {
                var g = new List<Leshoz21052013>
                        {
                            new Leshoz21052013
                                {
                                    Year = 2012,
                                    TerId = "0BFF981F-242F-4F5D-A9B4-62933030784E",
                                    Prinad = "1",
                                    DateModify = DateTime.Now,
                                    cod_leshoz = "09399",
                                    cod_lesvo = "00",
                                    name_lesh = "Городские леса",
                                    LeshozId = "{98AD1F2E-1838-4D08-A9EE-30AD54BEA29D}",
                                }
                        };

                var oldKey = new Guid(g[0].LeshozId);
                var newGuid = PriravoDictionaryHelper.GetGuidForYearAndTer(oldKey, 2012);
                // The derived Guid is written back as a string before the list goes to Insert.
                g[0].LeshozId = newGuid.ToString();

                Database.Insert("Leshoz", g);
            }
        }

        public void Revert()
        {
            // Revert deletes every Leshoz row with code '09399', including a row that existed
            // before Apply and made it skip the insert.
            Database.Delete("Leshoz", "cod_leshoz = '09399'");
        }
        #endregion
    }
}
