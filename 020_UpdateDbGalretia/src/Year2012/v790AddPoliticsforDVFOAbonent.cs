/*
 * Ensures two regional groups exist in the abonent hierarchy, ties one abonent to each, gives each
 * group a "Fires" send policy with code 99005, and then sets the nicknames of those two abonents.
 * Both halves use DataSendPolicyHelper over the same Database. Each group is looked up first and
 * created only when the lookup returns null, so a rerun reuses the existing groups.
 */
using ELNOVIK.Migrator.Framework;
using Torsalin.Common;
using UpdateDb.Galretia.Year2012.Helpers;
using UpdateDb.Galretia.Year2012.Model;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(790)]
    public class v790AddPoliticsforDVFOAbonent : IMigration
    {

        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get
            {
                return "Добавление политик передачи данных для абонентов ДЛФО";
            }
        }

        public void Apply()
        {
            DataSendPolicyHelper helper = new DataSendPolicyHelper(Database);
            
            // Parent lookups come first because a missing child group is created under its
            // parent's id. If a parent is absent here, reading its .id fails.
            AbonentGroup01032012 stationaryAbonentsParentGroup = helper.GetGroup("Стационарные. Отчитывающиеся");

            AbonentGroup01032012 AbonentsParentGroup = helper.GetGroup("Авиабаза");

            #region Якутия
            AbonentGroup01032012 avyaBazaGroup = helper.GetGroup("Якутия.Авиабаза");

            if (avyaBazaGroup == null)
                avyaBazaGroup = helper.CreateGroup("Якутия.Авиабаза", stationaryAbonentsParentGroup.id.ToString(), false);

            // 13001 is the same cVip whose cNick is set at the end of Apply.
            helper.SetGroup("13001", avyaBazaGroup);

            helper.SetSendPolicy(avyaBazaGroup, "Fires", new string[] { "99005" }, false);
            #endregion

            #region Приморье
            AbonentGroup01032012 avyaBazaGroupPrim = helper.GetGroup("Приморье.Авиабаза");

            if (avyaBazaGroupPrim == null)
                avyaBazaGroupPrim = helper.CreateGroup("Приморье.Авиабаза", AbonentsParentGroup.id.ToString(), false);

            helper.SetGroup("18122", avyaBazaGroupPrim);

            helper.SetSendPolicy(avyaBazaGroupPrim, "Fires", new string[] { "99005" }, false);
            #endregion

            // The nicknames are written straight into _Abonent, matched by cVip, without the
            // helper.
            Database.Update("_Abonent", new string[] { "cNick" }, new string[] { "Якутская авиабаза" }, "cVip = '13001'");

            Database.Update("_Abonent", new string[] { "cNick" }, new string[] { "Приморская авиабаза" }, "cVip = '18122'");

        }

        public void Revert()
        {

        }
    }
}
