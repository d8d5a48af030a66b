/*
 * Migration 520 deletes the _Abonent rows whose cVip, read as an integer, lies between 24056 and
 * 24071. Revert inserts seven rows in group "Мобильные": 24056 to 24060 and 24070 under the
 * abonent with cVip 24001, and 24071 under 24070. Revert inserts only those seven cVip values, and
 * every row gets a newly generated id.
 */
using System.Collections.Generic;
using ELNOVIK.Migrator.Framework;
using Torsalin.Common.Data;
using UpdateDb.Galretia.Year2012.Helpers;
using UpdateDb.Galretia.Year2012.Model;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(520)]
    public class v520RemoveIvanovoRudimentAbons : IMigration
    {
        #region Implementation of IMigration

        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Удаление ненужных абонентов Иваново"; }
        }

        public void Apply()
        {
            // between is inclusive, so 24056 and 24071 are both deleted. A cVip that cannot be
            // cast to int makes the statement fail.
            Database.ExecuteNonQuery("delete from _Abonent where cast(cVip as int) between 24056 and 24071");
        }

        public void Revert()
        {
        	// The parent id is read first because every restored row in the first list, and 24070,
        	// point to it.
        	string parentId = Database.ExecuteScalar("select id from _Abonent where cVip ='24001'").ToString();
            var helper = new DataSendPolicyHelper(Database);
            AbonentGroup01032012 group = helper.GetGroup("Мобильные");
            var abonents = new List<Abonent01032012>
                   {
                       new Abonent01032012 { id = cGuid.Guid(), cVip = "24056", cName = "Мобильный объект 6 (И)", idParent = parentId, nGroupID = group.id },
                       new Abonent01032012 { id = cGuid.Guid(), cVip = "24057", cName = "Мобильный объект 7 (И)", idParent = parentId, nGroupID = group.id },
                       new Abonent01032012 { id = cGuid.Guid(), cVip = "24058", cName = "Мобильный объект 8 (И)", idParent = parentId, nGroupID = group.id },
                       new Abonent01032012 { id = cGuid.Guid(), cVip = "24059", cName = "Мобильный объект 9 (И)", idParent = parentId, nGroupID = group.id },
                       new Abonent01032012 { id = cGuid.Guid(), cVip = "24060", cName = "Мобильный объект 10 (И)", idParent = parentId, nGroupID = group.id }
                   };
            Database.Insert("_Abonent", abonents);
			// parent2id is generated before the second list so that 24070 uses it as its own id
			// and 24071 uses it as idParent, which makes 24071 a child of 24070.
			string parent2id = cGuid.Guid();
            abonents = new List<Abonent01032012>
                   {
                       new Abonent01032012 { id = parent2id, cVip = "24070", cName = "МОГ (И)", idParent = parentId, nGroupID = group.id },
                       new Abonent01032012 { id = cGuid.Guid(), cVip = "24071", cName = "БПЛА (И)", idParent = parent2id, nGroupID = group.id },
                   };
            Database.Insert("_Abonent", abonents);
        }
        #endregion
    }
}
