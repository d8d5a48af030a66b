/*
 * Migration 460 writes to Common.EntityInfo, for six reference tables, the newest DateModify in
 * each table as that entity's LastSyncDate. The RequiredMigration attribute ties it to migration 6
 * of the Common set, which comes before it.
 */
using System.Linq;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(460)]
    [RequiredMigration("Common", 6)]
    public class v460EntityInfoRecords: IMigration
    {
        #region Implementation of IMigration

        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Добавить записи в EntityInfo"; }
        }

        public void Apply()
        {
            // The arrays are parallel, so tables[i] is read and entities[i] is written. For
            // example, Yasen.PeopleType is stored under PeopleType. Both arrays must keep the same
            // length and order.
            string[] tables = new string[] {"ALO", "Leshoz", "RNK", "Okatok", "Yasen.PeopleType", "Yasen.TechnicType"};
            string[] entities = new string[] {"ALO", "Leshoz", "RNK", "Okatok", "PeopleType", "TechnicType" };
            for (int i = 0; i < tables.Length; i++)
            {
                // The batch updates an existing row or inserts one, so a rerun adds no duplicates;
                // an empty table gives a null LastSyncDate.
                string sql = string.Format(
    @"
if exists(select * from Common.EntityInfo where EntityName='{1}')
	update Common.EntityInfo set LastSyncDate=(select max(DateModify) from {0}) where EntityName='{1}'
else
	insert into Common.EntityInfo (EntityName, LastSyncDate) select '{1}', (select max(DateModify) from {0})
"
                                            , tables[i], entities[i]);
                Database.ExecuteNonQuery(sql);
            }            
        }
        
        public void Revert()
        {
        }
        #endregion
    }
}
