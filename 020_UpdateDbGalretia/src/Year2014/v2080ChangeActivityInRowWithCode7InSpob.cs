/*
 * Sets the act column to 1 for Spob rows with spo_kod 7, and Revert sets it to 0. Both do nothing
 * unless dbo.Spob and its act column exist. Revert writes 0 whatever the value was before Apply.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2014
{
    [Migration(2080)]
    public class v2080ChangeActivityInRowWithCode7InSpob : IMigration
    {
        public ITransformationProvider Database { get; set; }

        private readonly SchemaQualifiedObjectName spobTable = new SchemaQualifiedObjectName { Name = "Spob", Schema = "dbo" };
        private const string actColumn = "act";

        /// <summary>
        /// Apply and Revert share this filter, so both change the same rows.
        /// </summary>
        private const string whereCondition = "spo_kod = 7";

        private const string strTrue = "1";
        private const string strFalse = "0";


        public string Name
        {
            get { return "Изменение активности на True для записи с кодом 7 в справочнике \"Способ обнаружения\""; }
        }

        public void Apply()
        {
            if(Database.TableExists(spobTable) 
                && Database.ColumnExists(spobTable, actColumn))
                Database.Update(spobTable, new[] {actColumn}, new[] {strTrue}, whereCondition);
        }

        public void Revert()
        {
            if (Database.TableExists(spobTable)
                && Database.ColumnExists(spobTable, actColumn))
                Database.Update(spobTable, new[] { actColumn }, new[] { strFalse }, whereCondition);
        }
    }
}
