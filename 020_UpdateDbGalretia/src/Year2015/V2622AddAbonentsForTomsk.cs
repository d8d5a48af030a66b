/*
 * Migration 2622 renames four abonent rows and deletes three others, each matched by its cVip
 * code. It then adds one abonent, cVip 10084, as a child of the row with cVip 10080. That new row
 * goes into the group "Томск.Авиаотделение", which is reused if it already exists or created
 * otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torsalin.Common.Data;
using UpdateDb.Galretia.Year2012.Helpers;
using UpdateDb.Galretia.Year2012.Model;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2015
{
    [Migration(2622)]
    public class V2622AddAbonentsForTomsk : IMigration
    {
        /// <summary>
        /// Must be set before Apply runs, because every update, delete, query and insert goes
        /// through this provider.
        /// </summary>
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Изменение абонентов для Томской области"; }
        }

        /// <summary>
        /// Each update or delete is filtered by cVip, so a code with no matching row changes
        /// nothing.
        /// </summary>
        public void Apply()
        {
            //Томский леспромхоз обновляем (авторизация не требуется)
            Database.Update("_Abonent", new string[] { "cName" }, new string[] { "Первомайский лесхоз" }, "cVip='10098'");
            //Томский лесхоз обновляем
            Database.Update("_Abonent", new string[] { "cName" }, new string[] { "Томский лесхоз" }, "cVip='10100'");
            //ВОХР Джульетта обновляем
            Database.Update("_Abonent", new string[] { "cName" }, new string[] { "Верхнекетское а/о" }, "cVip='10095'");
            //Томский лесопожарный центр OLD обновляем
            Database.Update("_Abonent", new string[] { "cName" }, new string[] { "Департамент лесного хозяйства" }, "cVip='10110'");


            //Кожевниковский леспромхоз удаляем
            Database.Delete("_Abonent", "cVip='10097'");
            //Верхнекетский лесхоз удаляем (создадим в другом месте)
            Database.Delete("_Abonent", "cVip='10089'");
            //ВОХР номер не известен удаляем
            Database.Delete("_Abonent", "cVip='10109'");

            //Томское
            string tomskLesfond = Database.ExecuteScalar(@"select id from _Abonent where cVip='10080'").ToString();

            //Верхнекетское
            DataSendPolicyHelper helper = new DataSendPolicyHelper(Database);
            // Looking the group up by name first means no duplicate is made when it already
            // exists. A missing group is created with the "Стационарные" group as its parent.
            AbonentGroup01032012 groupInTomskPriravoookhrana = helper.GetGroup("Томск.Авиаотделение");
            //будем создавать правило для группы, может уже была создана
            if (groupInTomskPriravoookhrana == null)
                groupInTomskPriravoookhrana = helper.CreateGroup("Томск.Авиаотделение", helper.GetGroup("Стационарные").id.ToString(), false);

            // Row 10089 with the same name was deleted above. This row gets a fresh id, the code
            // 10084, the row 10080 as parent and the group found or created above.
            Database.Insert("_Abonent", new List<Abonent01032012>()
            {new Abonent01032012()
                {
                    id = cGuid.Guid(),
                    cVip="10084",
                    cName="Верхнекетский лесхоз",
                    idParent=tomskLesfond,
                    nGroupID=groupInTomskPriravoookhrana.id,
                }
            });
        }

        public void Revert()
        {

        }
    }
}
