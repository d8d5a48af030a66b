/*
 * Re-parents one _Abonent row and adds one routing rule to _AbonentRouting, using the rows whose
 * cvip values are 10080 and 10110. Revert restores a parent chain through cvip 10000, 10080 and
 * 10110 and removes the rule. Both directions first check that both tables exist and that every
 * abonent they look up is found; otherwise they change nothing. The Migration attribute marks the
 * class Ignore, and migration 3170 calls its Revert directly.
 */
using System.Linq;
using UpdateDb.Galretia.Year2012.Model;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2017
{
    /// <summary>
    /// Миграция для обновления абонентов и абонентов тиражирования.
    /// </summary>
    [Migration(3160, Ignore = true)]
    public class v3160UpdateAbonentAndAbonentRoutingForTomsk : IMigration
    {
        #region Fields & props

        private readonly SchemaQualifiedObjectName abonentTable = new SchemaQualifiedObjectName {Schema = "dbo", Name = "_Abonent"};
        private readonly SchemaQualifiedObjectName _abonentRoutingTable = new SchemaQualifiedObjectName { Schema = "dbo", Name = "_AbonentRouting" };
        public ITransformationProvider Database { get; set; }
        public string Name
        {
            get { return "Обновление таблицы абонентов и тиражирования для возможности отправки треков со стороны АБ департаменту"; }
        }

        #endregion

        public void Apply()
        {
            if (Database.TableExists(abonentTable) && Database.TableExists(_abonentRoutingTable))
            {
                // FirstOrDefault keeps only the first row if a cvip is duplicated and gives null
                // if there is none. The null check below then turns the migration into a no-op.
                var parentAb = Database.ExecuteObjects(typeof(Abonent01032012), "select * from dbo._abonent where cvip = '10080'").Cast<Abonent01032012>().FirstOrDefault();
                var childAb = Database.ExecuteObjects(typeof (Abonent01032012), "select * from dbo._abonent where cvip = '10110'").Cast<Abonent01032012>().FirstOrDefault();
                if (parentAb != null && childAb != null)
                {
                    // Sets the idParent of the cvip 10080 row to the id of the cvip 10110 row.
                    string updateSql = string.Format("UPDATE [dbo].[_Abonent] SET idParent = '{0}' WHERE id = '{1}' ", childAb.id, parentAb.id);
                    string insertSql =
                        string.Format(" INSERT INTO [dbo].[_AbonentRouting]  (cMyMaskVip, cMaskVip,cRetranslateVip,nChannelSub,lRetranslate,nOrder, cDescription) VALUES (10080, '10110',10110, 14, 0, 10040, 'Для возможности настройки ip, и подключения  АБ к департаменту') ");
                    Database.ExecuteNonQuery(updateSql);
                    // The inserted rule is tagged with nOrder 10040, which is the value Revert
                    // uses to find and delete it.
                    Database.ExecuteNonQuery(insertSql);

                }
            }
        }

        public void Revert()
        {
            if (Database.TableExists(abonentTable) && Database.TableExists(_abonentRoutingTable))
            {
                var parentAb = Database.ExecuteObjects(typeof (Abonent01032012), "select * from dbo._abonent where cvip = '10000'").Cast<Abonent01032012>().FirstOrDefault();
                var childAb = Database.ExecuteObjects(typeof (Abonent01032012), "select * from dbo._abonent where cvip = '10080'").Cast<Abonent01032012>().FirstOrDefault();
                var childAb2 = Database.ExecuteObjects(typeof (Abonent01032012), "select * from dbo._abonent where cvip = '10110'").Cast<Abonent01032012>().FirstOrDefault();
                if (parentAb != null && childAb != null && childAb2 != null)
                {
                    // Rebuilds the chain: the cvip 10080 row gets the cvip 10000 row as its
                    // parent, and the next statement gives the cvip 10110 row the cvip 10080 row
                    // as its parent.
                    string updateSql = string.Format("UPDATE [dbo].[_Abonent] SET idParent = '{0}' WHERE id = '{1}' ", parentAb.id, childAb.id);
                    string updateSql2 = string.Format("UPDATE [dbo].[_Abonent] SET idParent = '{0}' WHERE id = '{1}' ", childAb.id, childAb2.id);
                    // Deletes every routing row with nOrder 10040, not only the row Apply
                    // inserted.
                    string deleteSql = string.Format(" Delete [dbo].[_AbonentRouting]   where nOrder = 10040 ");
                    Database.ExecuteNonQuery(updateSql);
                    Database.ExecuteNonQuery(updateSql2);
                    Database.ExecuteNonQuery(deleteSql);
                }
            }
        }
    }
}
