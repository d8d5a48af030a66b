/*
 * Renames the nick and short name of the two subscribers with cVip 32001 and 64001. It then finds
 * the subscriber group "Федеральные округа", creating it under the "Стационарные" group if it is
 * absent, and passes 99001 and 99007 with that group to SetGroup. Finally it gives the group the
 * image of the group that holds subscriber 03033.
 */
using System;
using System.Linq;
using ELNOVIK.Migrator.Framework;
using Microsoft.CSharp.RuntimeBinder;
using Torsalin.Common;
using UpdateDb.Galretia.Year2012.Helpers;
using UpdateDb.Galretia.Year2012.Model;
using Torsalin.Common.Data;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(1206)]
    public class v1206UpdatecNickSakhalinandEAO : IMigration
    {
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Обновление позывных Сахалина и ЕАО, смена иконки для абонентов округов"; }
        }

        public void Apply()
        {
            Database.ExecuteNonQuery("update _Abonent set cNick='Еврейская авиабаза', cName='Еврейская а/б' where cVip='32001'");
            Database.ExecuteNonQuery("update _Abonent set cNick='Сахалинская авиабаза', cName='Сахалинская а/б' where cVip='64001'");

            var helper = new DataSendPolicyHelper(Database);

            var group = helper.GetGroup("Федеральные округа");
            if (group == null)
            {
                group = helper.CreateGroup("Федеральные округа", helper.GetGroup("Стационарные").id.ToString(), false);
            }
            helper.SetGroup(99001, 99007, group);
            // The subquery takes the first image of the group joined to subscriber 03033. If no
            // such subscriber exists, the subquery yields NULL and the group's imgImage is set to
            // NULL.
            Database.ExecuteNonQuery(String.Format("update _AbonentGroup set imgImage=(select top 1 AG.imgImage from _AbonentGroup AG left join _Abonent A on AG.id = A.nGroupId where A.cVip='03033') where id = '{0}'", group.id));
        }

        public void Revert()
        {
            // Revert clears only cNick. The changed cName values, group membership and image stay
            // as Apply left them.
            Database.ExecuteNonQuery("update _Abonent set cNick=NULL where cVip='32001'");
            Database.ExecuteNonQuery("update _Abonent set cNick=NULL where cVip='64001'");
        }
    }
}
