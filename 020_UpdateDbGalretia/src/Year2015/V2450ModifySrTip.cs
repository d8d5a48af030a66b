/*
 * Migration 2450 links Sr and Tip rows to FireFightingResource entries by their Code: one Sr row,
 * one Tip row, then every Tip row still unlinked. Apply sends all three updates as one batch.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2015
{
    [Migration(2450)]
    public class V2450ModifySrTip : IMigration
    {
        #region Реализация IMigration

        public ITransformationProvider Database { get; set; }

        public string Name { get { return "Корректировка справочников типов команд, техники"; } }

        public void Apply()
        {
            // The NULL-filling update runs last, so it only touches Tip rows that the earlier
            // statements left unset, and tip_kod 11 keeps its own link.
            Database.ExecuteNonQuery(@"
UPDATE Sr
SET FireFightingResourceId = 
(select FireFightingResourceId from Galretia.FireFightingResource where Code = '19')
where sr_kod = '15'

UPDATE Tip
SET FireFightingResourceId = (select FireFightingResourceId from Galretia.FireFightingResource where Code = '5')
where tip_kod = '11'

UPDATE Tip
SET FireFightingResourceId = (select FireFightingResourceId from Galretia.FireFightingResource where Code = '7')
where FireFightingResourceId is NULL
");
        }

        /// <summary>
        /// Revert is empty, so rolling back leaves the new links in place.
        /// </summary>
        public void Revert()
        {
        }
        #endregion

    }
}
