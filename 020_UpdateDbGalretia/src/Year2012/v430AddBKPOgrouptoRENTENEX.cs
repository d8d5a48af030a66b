/*
 * Migration 430 finds the group "ХМАО.БКПО", or creates it under "Мобильные" with the last flag
 * true. It grants the group the _Message send policy for "$AllBranch" and then moves matching
 * _Abonent rows into it. The move must come after the group exists because it writes the group's
 * id. Revert does nothing.
 */
using UpdateDb.Galretia.Year2012.Helpers;
using ELNOVIK.Migrator.Framework;
using Torsalin.Common.Data;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(430)]
    public class v430AddBKPOgrouptoRENTENEX: IMigration
    {
        #region Implementation of IMigration

        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Добавление ПХС в список абонентов БКПО у ХМАО"; }
        }

        public void Apply()
        {
            var dataSendPolicyHelper = new DataSendPolicyHelper(Database);
            var mobile = dataSendPolicyHelper.GetGroup("Мобильные");
            var bkpoGroup = dataSendPolicyHelper.GetGroup("ХМАО.БКПО");
            if (bkpoGroup == null)
                bkpoGroup = dataSendPolicyHelper.CreateGroup("ХМАО.БКПО", mobile.id.ToString(), true);
            // The update below moves only rows whose first two cvip characters equal 25 and that
            // sit in group 10. For example, cVip "25003" in group 10 moves, while "24003" and
            // "25003" in another group stay where they are.
            dataSendPolicyHelper.SetSendPolicy(bkpoGroup, "_Message", new[] { "$AllBranch" }, true);
            //Перемещаем всех абонентов ХМАО из группы "Стационарные. Сдающие" в группу
            //"ХМАО.БКПО" потому, что для группы "Стационарные. Сдающие" 
            //у МИБП есть PlacingPolicy с ограничением по сообщениям
            Database.Update(new SchemaQualifiedObjectName { Name = "_Abonent" }
                                          , new[] { "NGroupID" }
                                          , new[] { bkpoGroup.id.ToString() }
                                          , "left(cvip,2)=25 AND nGroupID=10");        
        }

        public void Revert()
        {
        }
        #endregion
    }
}
