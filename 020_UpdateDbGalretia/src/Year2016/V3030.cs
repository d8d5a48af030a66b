/*
 * Migration 3030 changes how the group "Якутия.ДЛХ" receives "_Message" data and where it sits in
 * the group tree. Apply swaps the group's "$AllBranch" entry for "13001" and "!03033" through the
 * helper, then clears its ParentId. Revert swaps the entries back and puts the group under
 * "Стационарные.Отчитывающиеся" again.
 */
using ELNOVIK.Migrator.Framework;
using UpdateDb.Galretia.Year2012.Helpers;

namespace UpdateDb.Galretia.Year2016
{
    [Migration(3030)]
    public class V3030:IMigration
    {

        #region IMigration Members

        public void Apply() {

            DataSendPolicyHelper helper = new DataSendPolicyHelper(Database);
            var group = helper.GetGroup("Якутия.ДЛХ");
            helper.RemovePolicy(group, "_Message", new string[] { "$AllBranch" });
            helper.SetSendPolicy(group, "_Message", new string[] { "13001", "!03033" }, false);

            // A NULL ParentId leaves the group with no parent row in _AbonentGroup.
            string query = string.Format("update _AbonentGroup set ParentId = NULL where id = {0}", group.id);
            Database.ExecuteNonQuery(query);

        }

        public void Revert() {
            DataSendPolicyHelper helper = new DataSendPolicyHelper(Database);

            var group = helper.GetGroup("Якутия.ДЛХ");
            helper.RemovePolicy(group, "_Message", new string[] { "13001", "!03033" });
            helper.SetSendPolicy(group, "_Message", new string[] { "$AllBranch" }, false);

            // Revert sets a fixed parent rather than one saved by Apply, so it restores the tree
            // only if this group was the parent before.
            var groupParent = helper.GetGroup("Стационарные.Отчитывающиеся");
            string query = string.Format("update _AbonentGroup set ParentId = {0} where id = {1}", 
                                         groupParent.id,  group.id);
            Database.ExecuteNonQuery(query);
        }

        public string Name {
            get { return "убрать Авиалесоохрану из абонентов Якутии"; }
        }

        public ITransformationProvider Database {
            get;
            set;
        }

        #endregion
    }
}
