/*
 * Adds four mobile-object subscribers to the _Abonent table under the group named Чита.БКПО, each
 * as a child of the subscriber with cVip 15086. Apply quits without changes when the group is
 * missing; Revert deletes by cVip alone.
 */
using System;
using System.Collections.Generic;
using ELNOVIK.Migrator.Framework;
using Torsalin.Common.Data;
using UpdateDb.Galretia.Year2012.Helpers;

namespace UpdateDb.Galretia.Year2020
{
    /// <summary>
    /// Добавление абонентов для БКПО Читы
    /// </summary>
    [Migration(3820L)]
    public class v3820AddNewBkpoForChita: IMigration
    {
        public string Name
        {
            get
            {
                return "Добавление абонентов для БКПО Читы";
            }
        }

        public ITransformationProvider Database { get; set; }

        public void Apply()
        {
            var helper = new DataSendPolicyHelper(Database);

            var group = helper.GetGroup("Чита.БКПО");
            // Without the group there is no group id for the new rows, so the step makes no
            // changes.
            if (group == null) return;

            // Each entry gets a fresh Guid from cGuid.Guid() and repeats the same parent lookup.
            // The cVip values 15157 to 15160 are the keys Revert uses to find these rows again.
            var abonents = new List<UpdateDb.Galretia.Year2012.Model.Abonent01032012>
            {
                new UpdateDb.Galretia.Year2012.Model.Abonent01032012 { cName = "Мобильный объект 8 (Ч)", cVip = "15157", id = cGuid.Guid(), idParent = Convert.ToString(Database.ExecuteScalar(@"select id from _Abonent where cVip='15086'")), nGroupID = group.id },
                new UpdateDb.Galretia.Year2012.Model.Abonent01032012 { cName = "Мобильный объект 9 (Ч)", cVip = "15158", id = cGuid.Guid(), idParent = Convert.ToString(Database.ExecuteScalar(@"select id from _Abonent where cVip='15086'")), nGroupID = group.id },
                new UpdateDb.Galretia.Year2012.Model.Abonent01032012 { cName = "Мобильный объект 10 (Ч)", cVip = "15159", id = cGuid.Guid(), idParent = Convert.ToString(Database.ExecuteScalar(@"select id from _Abonent where cVip='15086'")), nGroupID = group.id },
                new UpdateDb.Galretia.Year2012.Model.Abonent01032012 { cName = "Мобильный объект 11 (Ч)", cVip = "15160", id = cGuid.Guid(), idParent = Convert.ToString(Database.ExecuteScalar(@"select id from _Abonent where cVip='15086'")), nGroupID = group.id }
            };

            // Writes all four rows in one call, matching existing rows on the id column.
            Database.InsertOrUpdate("_Abonent", abonents, "id");
        }

        /// <summary>
        /// Откат шага изменения
        /// </summary>
        public void Revert()
        {
            // Deletes match on cVip only, so any _Abonent row with one of these numbers is
            // removed, whether or not Apply created it.
            Database.ExecuteNonQuery("delete from _Abonent where cVip in ('15157')");
            Database.ExecuteNonQuery("delete from _Abonent where cVip in ('15158')");
            Database.ExecuteNonQuery("delete from _Abonent where cVip in ('15159')");
            Database.ExecuteNonQuery("delete from _Abonent where cVip in ('15160')");
        }

    }
}
