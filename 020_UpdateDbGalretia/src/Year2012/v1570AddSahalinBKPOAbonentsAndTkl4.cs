/*
 * Migration 1570 makes sure the "Сахалин.БКПО" group exists under "Мобильные" and gives it a
 * "_Message" send policy with "$AllBranch". It then writes three abonent rows. Two mobile objects
 * go into that group under the abonent with cVip 64001. A laboratory goes into the lab group under
 * the abonent with cVip 03033. Before writing, it clears cVip 03039 so the new laboratory can take
 * it. Rows are written with InsertOrUpdate matched on id, and Revert does nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ELNOVIK.Migrator.Framework;
using UpdateDb.Galretia.Year2012.Helpers;
using UpdateDb.Galretia.Year2012.Model;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(1570)]
    public class v1570AddSahalinBKPOAbonentsAndTkl4 : IMigration
    {
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Добавление абонентов БКПО для Сахалина и ТКЛ4 для Москвы"; }
        }
        private const string BKPOId1 = "I_kЕ9И28:k";
        private const string BKPOId2 = "HПI`ХU2-ov";
        private const string Tklid4 = "Gд9AGАdПЧ|";

        public void Apply()
        {
            var sendPolicyHelper = new DataSendPolicyHelper(Database);
            var mobileGroup = sendPolicyHelper.GetGroup("Мобильные");
            var bkpogrp = sendPolicyHelper.GetGroup("Сахалин.БКПО");
            // The group is created only when it is missing, with the mobile group as its parent,
            // so mobileGroup must already exist for mobileGroup.id to be read.
            if (bkpogrp == null)
                bkpogrp = sendPolicyHelper.CreateGroup("Сахалин.БКПО", mobileGroup.id.ToString(), true);

            sendPolicyHelper.SetSendPolicy(bkpogrp, "_Message", new[] { "$AllBranch" }, true);
            // The abonent with cVip 64001 must exist, because its id is converted to text and
            // becomes idParent of both mobile objects.
            var parentBKPO = Database.ExecuteScalar("select id from _Abonent where cVip ='64001'").ToString();
            var tklgrp = sendPolicyHelper.GetGroup("Телекоммункационные лаборатории");
            // The abonent with cVip 03033 must exist; its id becomes idParent of the new
            // laboratory.
            var parentTKL4 = Database.ExecuteScalar("select id from _Abonent where cVip ='03033'").ToString();
            var abonsBKPO = new List<Abonent01032012>
                                {
                                    new Abonent01032012
                                        {
                                            cName = "Мобильный объект 1 (Сах)",
                                            cVip = "64101",
                                            id = BKPOId1,
                                            nGroupID = bkpogrp.id,
                                            idParent = parentBKPO,
                                        },
                                    new Abonent01032012
                                        {
                                            cName = "Мобильный объект 2 (Сах)",
                                            cVip = "64102",
                                            id = BKPOId2,
                                            nGroupID = bkpogrp.id,
                                            idParent = parentBKPO,
                                        },
                                        new Abonent01032012
                                        {
                                            cName = "ТК Лаборатория № 4",
                                            cVip = "03039",
                                            id = Tklid4,
                                            nGroupID = tklgrp.id,
                                            idParent = parentTKL4,
                                        }
                                };

            // The count covers both codes. If 03039 and 03040 both exist, the count is 2, so the
            // 03039 row is deleted and the following update finds nothing to rename. If only 03039
            // exists, the count is 1, so that row is renamed to 03040. Either way cVip 03039 is
            // free for the new laboratory.
            if (Convert.ToInt32(Database.ExecuteScalar("select COUNT(id) from _Abonent where cVip = '03040' or cVip = '03039'")) > 1)
                Database.Delete("_Abonent", string.Format("cVip='{0}'", "03039"));
            Database.Update("_Abonent", new[] { "cVip" }, new[] {"03040"}, string.Format("cVip='{0}'", "03039"));
            // Matching on the fixed id constants means a repeated run updates these three rows
            // instead of adding new ones.
            Database.InsertOrUpdate("_Abonent", abonsBKPO, new[] { "id" });
        }

        public void Revert()
        {
            
        }
    }
}
