/*
 * Adds five subscriber rows to the _Abonent table under an existing group, and deletes them again
 * by their cVip codes on revert. Apply finds the group through DataSendPolicyHelper. It then
 * builds one Abonent01032012 per row, each with a fresh id and with the id of the row whose cVip
 * is 10080 as its parent, and writes all five in a single InsertOrUpdate call.
 */
using System;
using System.Collections.Generic;
using ELNOVIK.Migrator.Framework;
using Torsalin.Common.Data;
using UpdateDb.Galretia.Year2012.Helpers;
using UpdateDb.Galretia.Year2012.Model;

namespace UpdateDb.Galretia.Year2021
{
    /// <summary>
    /// Number 3930 identifies this step to the migration framework.
    /// </summary>
    [Migration(3930)]
    public class v3930AddNewBkpoAbonentsForTomsk : IMigration
    {
        public void Apply()
        {
            DataSendPolicyHelper dataSendPolicyHelper = new DataSendPolicyHelper(Database);
            AbonentGroup01032012 groupBkpo = dataSendPolicyHelper.GetGroup("Томск.БКПО");
            // If the group is not found, nothing is written, so the migration is a no-op on
            // databases without it.
            if (groupBkpo == null) return; 

            // Each entry differs only in cName and cVip.
            List<Abonent01032012> abons = new List<Abonent01032012>
            {
                new Abonent01032012
                {
                    cName = "Мобильный объект 3",
                    cVip = "10143",
                    id = cGuid.Guid(),
                    idParent = Convert.ToString(Database.ExecuteScalar($"select id from _Abonent where cVip='10080'")),
                    nGroupID = groupBkpo.id
                },
                new Abonent01032012
                {
                    cName = "Мобильный объект 4",
                    cVip = "10144",
                    id = cGuid.Guid(),
                    idParent = Convert.ToString(Database.ExecuteScalar($"select id from _Abonent where cVip='10080'")),
                    nGroupID = groupBkpo.id
                },
                new Abonent01032012
                {
                    cName = "Мобильный объект 5",
                    cVip = "10145",
                    id = cGuid.Guid(),
                    idParent = Convert.ToString(Database.ExecuteScalar($"select id from _Abonent where cVip='10080'")),
                    nGroupID = groupBkpo.id
                },
                new Abonent01032012
                {
                    cName = "Мобильный объект 6",
                    cVip = "10146",
                    id = cGuid.Guid(),
                    idParent = Convert.ToString(Database.ExecuteScalar($"select id from _Abonent where cVip='10080'")),
                    nGroupID = groupBkpo.id
                },
                new Abonent01032012
                {
                    cName = "Мобильный объект 7",
                    cVip = "10147",
                    id = cGuid.Guid(),
                    idParent = Convert.ToString(Database.ExecuteScalar($"select id from _Abonent where cVip='10080'")),
                    nGroupID = groupBkpo.id
                }
            };

            // Rows are matched on the id column.
            Database.InsertOrUpdate("_Abonent", abons, new[] { "id" });
        }

        public void Revert()
        {
            // The cVip list here must stay in step with the values set in Apply.
            Database.ExecuteNonQuery(
                "delete from _Abonent where cVip in ('10143', '10144', '10145', '10146', '10147')");
        }

        public string Name { get { return "Добавление 5 новых абонентов БКПО Томска"; } }

        /// <summary>
        /// The framework sets this provider before calling Apply or Revert.
        /// </summary>
        public ITransformationProvider Database { get; set; }
    }
}
