/*
 * Adds two abonents, 15155 and 15156, to the group "Чита.БКПО" under the abonent whose cVip is
 * 15086. Apply reads the group and the parent id, builds Abonent01032012 records with fresh ids
 * and writes them with InsertOrUpdate keyed on id. Revert deletes the rows by their two cVip
 * codes.
 */
using System;
using System.Collections.Generic;
using ELNOVIK.Migrator.Framework;
using Torsalin.Common.Data;
using UpdateDb.Galretia.Year2012.Helpers;
using UpdateDb.Galretia.Year2012.Model;
namespace UpdateDb.Galretia.Year2018
{
    [Migration(3480)]
    public class v3480AddAbonentsChitaBkpo : IMigration
    {
        public void Apply()
        {
            DataSendPolicyHelper dataSendPolicy = new DataSendPolicyHelper(Database);
            
            var gruop = dataSendPolicy.GetGroup("Чита.БКПО");
            // Apply expects an abonent with cVip 15086 to exist; its id, as a string, becomes
            // idParent of both new rows.
            var parentId = Database.ExecuteScalar("select id from _Abonent where cVip ='15086'").ToString();
            List<Abonent01032012> abonents = new List<Abonent01032012>
            {
                new Abonent01032012
                {
                    cName = "Мобильный объект 6 (Ч)",
                    cVip = "15155",
                    id = cGuid.Guid(),
                    nGroupID = gruop.id,
                    idParent = parentId
                },
                new Abonent01032012
                {
                    cName = "Мобильный объект 7 (Ч)",
                    cVip = "15156",
                    id = cGuid.Guid(),
                    nGroupID = gruop.id,
                    idParent = parentId
                }

            };
            // Rows are matched on the id column when written to _Abonent.
            Database.InsertOrUpdate("_Abonent", abonents, "id");
        }

        public void Revert()
        {
            // The delete is sent through ExecuteScalar, and its result is ignored.
            Database.ExecuteScalar("delete from _Abonent where cVip ='15155' or cVip = '15156'");
        }

        public string Name
        {
            get { return "Добавление абонентов БКПО в Чите"; }
        }

        public ITransformationProvider Database { get; set; }
    }
}
