/*
 * Adds or updates two mobile subscriber rows in dbo._Abonent, with cVip 64103 and 64104, placing
 * them in the group fetched by name and under the subscriber whose cVip is 64001. Revert deletes
 * them by their fixed ids. Apply depends on that group and that parent row already existing.
 */
using System.Collections.Generic;
using System.Linq;
using ELNOVIK.Migrator.Framework;
using ELNOVIK.Migrator.Framework.TableNameMappers;
using ELNOVIK.Migrator.Framework.LoggerProviders;
using UpdateDb.Galretia.Year2012.Helpers;
using UpdateDb.Galretia.Year2012.Model;

namespace UpdateDb.Galretia.Year2014
{
    [Migration(1880)]
    public class V1880AddSahalinBKPO3andBKPO4 : IMigration
    {

        /// <summary>
        /// Apply writes these ids and Revert deletes by them, so both must stay unchanged for
        /// Revert to find the rows.
        /// </summary>
        const string BKPOId3 = "EfЖьОл4Ш-8";
        const string BKPOId4 = "EfЖэ$Б4Ш6t";
        SchemaQualifiedObjectName abonentTable = new SchemaQualifiedObjectName
        {
            Schema = "dbo",
            Name = "_Abonent"
        };


        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Добавление двух абонентов БКПО для Сахалина"; }
        }

        public void Apply()
        {
            DataSendPolicyHelper helper = new DataSendPolicyHelper(this.Database);
            AbonentGroup01032012 group = helper.GetGroup("Сахалин.БКПО");

            //Родительский аппарат КПС
            string parentVip = Database.ExecuteScalar("select id from _Abonent where cVip ='64001'").ToString();

            // Both entries share one group id and one parent id and differ only in cName, cVip and
            // id.
            List<Abonent01032012> Bkpo3and4List = new List<Abonent01032012>() 
            {
                new Abonent01032012()
                { 
                     cName = "Мобильный объект 3 (Сах)",
                     cVip = "64103",
                     id = BKPOId3,
                     nGroupID = group.id,
                     idParent = parentVip
                },
                 new Abonent01032012()
                { 
                     cName = "Мобильный объект 4 (Сах)",
                     cVip = "64104",
                     id = BKPOId4,
                     nGroupID = group.id,
                     idParent = parentVip
                }
            };
            // id is given as the key column for matching existing rows.
            this.Database.InsertOrUpdate(abonentTable, Bkpo3and4List, new string[] { "id" });
        }

        public void Revert()
        {
            // Any failure is swallowed: if the first delete throws, the second is never attempted
            // and Revert still returns normally.
            try
            {
                Database.Delete(abonentTable, string.Format("id='{0}'", BKPOId3));
                Database.Delete(abonentTable, string.Format("id='{0}'", BKPOId4));
            }
            catch { }
        }
    }
}
