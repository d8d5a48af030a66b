/*
 * Places abonents into named send-policy groups and gives each group a "Fires" policy whose only
 * entry is "99004", the Siberian district abonent inserted by migration 530. Each group is first
 * fetched by name and created under a parent group only when GetGroup returns null, so a rerun
 * reuses existing groups. SetGroup then puts the abonent with the given cVip into the group. After
 * all groups are set up, each abonent's cNick is overwritten by cVip. Revert is empty.
 */
using ELNOVIK.Migrator.Framework;
using UpdateDb.Galretia.Year2012.Helpers;
using UpdateDb.Galretia.Year2012.Model;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(580)]
    public class v580AddPoliticsforOkrugAbonent : IMigration
    {
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Добавление политик передачи данных для абонентов СФО"; }
        }

        public void Apply()
        {
            var dataSendPolicyHelper = new DataSendPolicyHelper(Database);


            // These are the two parent groups. Most new groups are created under "Стационарные.
            // Отчитывающиеся", while Томск and Улан-Удэ go under "Авиабаза". A parent's id is read
            // only when a child group has to be created.
            var baseGroup = dataSendPolicyHelper.GetGroup("Стационарные. Отчитывающиеся");
            var baseGroupAviaBase = dataSendPolicyHelper.GetGroup("Авиабаза");

            var altaiUlh = dataSendPolicyHelper.GetGroup("Баранул.УЛХ");
            // The same fetch, create-if-null, assign, set-policy sequence repeats for each group
            // below. Only the group name, the cVip and the parent change.
            if (altaiUlh == null)
                altaiUlh = dataSendPolicyHelper.CreateGroup("Баранул.УЛХ", baseGroup.id.ToString(), false);
            dataSendPolicyHelper.SetGroup("34002", altaiUlh);
            dataSendPolicyHelper.SetSendPolicy(altaiUlh, "Fires",
                new[] { 
                    "99004"
                }, false);

            var irkUlh = dataSendPolicyHelper.GetGroup("Иркутск.УЛХ");
            if (irkUlh == null)
                irkUlh = dataSendPolicyHelper.CreateGroup("Иркутск.УЛХ", baseGroup.id.ToString(), false);
            dataSendPolicyHelper.SetGroup("12001", irkUlh);
            dataSendPolicyHelper.SetSendPolicy(irkUlh, "Fires",
                new[] { 
                    "99004"
                }, false);

            var kemerovoUlh = dataSendPolicyHelper.GetGroup("Кемерово.УЛХ");
            if (kemerovoUlh == null)
                kemerovoUlh = dataSendPolicyHelper.CreateGroup("Кемерово.УЛХ", baseGroup.id.ToString(), false);
            dataSendPolicyHelper.SetGroup("37001", kemerovoUlh);
            dataSendPolicyHelper.SetSendPolicy(kemerovoUlh, "Fires",
                new[] { 
                    "99004"
                }, false);


            var novosib = dataSendPolicyHelper.GetGroup("Новосибирск.Авиабаза");
            if (novosib == null)
                novosib = dataSendPolicyHelper.CreateGroup("Новосибирск.Авиабаза", baseGroup.id.ToString(), false);
            dataSendPolicyHelper.SetGroup("09071", novosib);
            dataSendPolicyHelper.SetSendPolicy(novosib, "Fires",
                new[] { 
                    "99004"
                }, false);
            
            var omsk = dataSendPolicyHelper.GetGroup("Омск.УЛХ");
            if (omsk == null)
                omsk = dataSendPolicyHelper.CreateGroup("Омск.УЛХ", baseGroup.id.ToString(), false);
            dataSendPolicyHelper.SetGroup("52001", omsk);
            dataSendPolicyHelper.SetSendPolicy(omsk, "Fires",
                new[] { 
                    "99004"
                }, false);
            
            var toms = dataSendPolicyHelper.GetGroup("Томск.Авиабаза");
            if (toms == null)
                toms = dataSendPolicyHelper.CreateGroup("Томск.Авиабаза", baseGroupAviaBase.id.ToString(), false);
            dataSendPolicyHelper.SetGroup("10080", toms);
            dataSendPolicyHelper.SetSendPolicy(toms, "Fires",
                new[] { 
                    "99004"
                }, false);

            // Unlike the other groups, Чита gets no SetGroup call. Only its "Fires" policy is set
            // here.
            var chita = dataSendPolicyHelper.GetGroup("Чита.Авиабаза");
            if (chita == null)
                chita = dataSendPolicyHelper.CreateGroup("Чита.Авиабаза", baseGroup.id.ToString(), false);
            dataSendPolicyHelper.SetSendPolicy(chita, "Fires",
                new[] { 
                    "99004"
                }, false);
            
            var ulan = dataSendPolicyHelper.GetGroup("Улан-Удэ.Авиабаза");
            if (ulan == null)
                ulan = dataSendPolicyHelper.CreateGroup("Улан-Удэ.Авиабаза", baseGroupAviaBase.id.ToString(), false);
            dataSendPolicyHelper.SetGroup("14121", ulan);
            dataSendPolicyHelper.SetSendPolicy(ulan, "Fires",
                new[] { 
                    "99004"
                }, false);


            //переименовываем абонентов
            Database.Update("_Abonent", new[] { "cNick" }, new object[] { "УЛХ Алтайского края" }, "cVip='34002'");
            // Each update matches a single cVip, and a cVip with no row changes nothing. The codes
            // match those passed to SetGroup above, except '15086', which belongs with the Чита
            // group that has no SetGroup call.
            Database.Update("_Abonent", new[] { "cNick" }, new object[] { "Иркутская авиабаза" }, "cVip='12001'");
            Database.Update("_Abonent", new[] { "cNick" }, new object[] { "ДЛК Кемеровской области" }, "cVip='37001'");
            Database.Update("_Abonent", new[] { "cNick" }, new object[] { "Новосибирская авиабаза" }, "cVip='09071'");
            Database.Update("_Abonent", new[] { "cNick" }, new object[] { "ГУЛХ  Омской области" }, "cVip='52001'");
            Database.Update("_Abonent", new[] { "cNick" }, new object[] { "Томская авиабаза" }, "cVip='10080'");
            Database.Update("_Abonent", new[] { "cNick" }, new object[] { "Читинская авиабаза" }, "cVip='15086'");
            Database.Update("_Abonent", new[] { "cNick" }, new object[] { "РАЛХ Республики Бурятия" }, "cVip='14121'");

        }

        public void Revert()
        {
            
        }
    }
}
