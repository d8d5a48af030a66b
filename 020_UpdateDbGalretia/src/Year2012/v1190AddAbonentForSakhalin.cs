/*
 * Migration 1190 registers two _Abonent rows in one insert. The first is the Sakhalin region, code
 * 64000, placed under the abonent whose cVip is 99005. The second is its aviation base, code
 * 64001, placed under the region. The base is then put into a data-send group that is looked up by
 * its name. Revert removes both rows by their cVip codes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ELNOVIK.Migrator.Framework;
using Torsalin.Common.Data;
using UpdateDb.Galretia.Year2012.Helpers;
using UpdateDb.Galretia.Year2012.Model;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(1190)]
    public class v1190AddAbonentForSakhalin : IMigration
    {
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get
            {
                return "Добавление абонента для Сахалинской области";
            }
        }

        public void Apply()
        {
            var mDataSendPolicy = new DataSendPolicyHelper(Database);
            // The generated id is kept in a variable so that the region row's id and the base
            // row's idParent are the same value.
            string sakhalinId = cGuid.Guid();
            List<Abonent01032012> items = new List<Abonent01032012>()
                                              {
                                                  new Abonent01032012
                                                      {
                                                          cName = "Сахалинская область",
                                                          cVip = "64000",
                                                          id = sakhalinId,
                                                          idParent = Convert.ToString(Database.ExecuteScalar("select id from _Abonent where cVip='99005'"))
                                                      },
                                                  new Abonent01032012
                                                      {
                                                          cName = "Авиабаза",
                                                          cVip = "64001",
                                                          id = cGuid.Guid(),
                                                          idParent = sakhalinId
                                                      }
                                              };
            // The parent row comes before its child in the list, and both rows go to _Abonent in a
            // single call.
            Database.Insert("_Abonent", items);
            // Only 64001 is given a group. GetGroup resolves the group by the name "Стационарные.
            // Отчитывающиеся", and SetGroup attaches it to that abonent code.
            mDataSendPolicy.SetGroup("64001", mDataSendPolicy.GetGroup("Стационарные. Отчитывающиеся"));
        }

        public void Revert()
        {
            // Deleting by cVip rather than by id works even though the ids were generated at
            // random during Apply.
            Database.ExecuteNonQuery("delete from _Abonent where cVip in ('64000', '64001')");
        }
    }
}
