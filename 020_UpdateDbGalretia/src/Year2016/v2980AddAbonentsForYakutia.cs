/*
 * Registers a Yakutia subscriber with cVip 13002 in the group "Якутия.ДЛХ", creating that group
 * under "Стационарные. Отчитывающиеся" when it is missing. It then gives the group a "$AllBranch"
 * send policy for _Message and writes two routing rules into _AbonentRouting. Subscribers are
 * written with InsertOrUpdate keyed on cVip and routes keyed on nOrder, so rerunning Apply
 * overwrites the same rows instead of adding more. Revert is empty, so nothing is removed on
 * rollback.
 */
using System.Collections.Generic;
using System.Globalization;
using ELNOVIK.Migrator.Framework;
using UpdateDb.Galretia.Year2012.Helpers;
using UpdateDb.Galretia.Year2012.Model;

namespace UpdateDb.Galretia.Year2016
{
    [Migration(2980)]
    public class v2980AddAbonentsForYakutia : IMigration
    {
       

        #region IMigration Members

        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get
            {
                return "Добавление абонента для Якутии (Департамент по лесным отношениям)";
            }
        }

        public void Apply()
        {
            var helper = new DataSendPolicyHelper(Database);

            //старший аб. Стационарные. Отчитывающиеся
            AbonentGroup01032012 parentGroup = helper.GetGroup("Стационарные. Отчитывающиеся");

            // The parent group is used only when "Якутия.ДЛХ" does not exist yet, because ?? calls
            // CreateGroup only on a null lookup. The parent id is passed to CreateGroup as an
            // invariant-culture string.
            AbonentGroup01032012 group = helper.GetGroup("Якутия.ДЛХ") ??
                                         helper.CreateGroup("Якутия.ДЛХ", parentGroup.id.ToString(CultureInfo.InvariantCulture), false);

            AbonentGroup01032012 serverGroup = group;

            var abs = new List<Abonent01032012>
                          {
                              new Abonent01032012
                                  {
                                      // id and idParent are fixed strings stored exactly as
                                      // written. nGroupID ties the subscriber to the group
                                      // resolved above.
                                      id = "AUpхyд32йн",
                                      cName = "Департамент по лесным отношениям",
                                      cVip = "13002",
                                      idParent = "AUpхyд3bй{",
                                      nGroupID = serverGroup.id
                                  }
                          };

            // Because cVip is the match key, an existing row with cVip 13002 is updated in place
            // rather than duplicated.
            Database.InsertOrUpdate("_Abonent", abs, new[] { "cVip" });

            helper.SetSendPolicy(serverGroup, "_Message", new[] { "$AllBranch" }, true);

          
            var writetables = new List<AbonentRouting01032012>
                                  {
                                      new AbonentRouting01032012
                                          {
                                              // Both rules use channel 14. The first pairs own
                                              // mask 13001 with target mask 13??? and no
                                              // retranslation. The second pairs own mask 13???
                                              // with target mask ????? and retranslates through
                                              // 13001. nOrder is the key, so a rerun overwrites
                                              // whatever rows sit at orders 13000 and 13010,
                                              // including rows not written by this migration.
                                              cMyMaskVip = "13001",
                                              cMaskVip = "13???",
                                              cRetranslateVip = null,
                                              nChannelSub = 14,
                                              lRetranslate = false,
                                              nOrder = 13000
                                          },
                                      new AbonentRouting01032012
                                          {
                                              cMyMaskVip = "13???",
                                              cMaskVip = "?????",
                                              cRetranslateVip = "13001",
                                              nChannelSub = 14,
                                              lRetranslate = true,
                                              nOrder = 13010
                                          }
                                  };

            Database.InsertOrUpdate("_AbonentRouting", writetables, new[] { "nOrder" });
        }

        public void Revert()
        {
           
        }

        #endregion
    }
}
