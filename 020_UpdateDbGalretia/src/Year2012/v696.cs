/*
 * Sets lShowInQueue and cName on every _MessageType row whose cTable is BKPOFlightPlan. Revert
 * writes False and an empty cName to those same rows.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
    /// <summary>
    /// Меняется флаг lShowInQueue в таблице _MessageType
    /// </summary>
    [Migration(696)]
    public class v696 : IMigration
    {
        #region IMigration Members

        public ITransformationProvider Database { get; set; }
        
        public string Name
        {
            get { return "Изменение флага lShowInQueue в таблице _MessageType"; }
        }

        public void Apply()
        {
            // Both columns change in one update. The where clause is passed as raw SQL text and
            // matches every row with that cTable, or none.
            Database.Update("_MessageType", 
                new[] { "lShowInQueue", "cName" },
                new[] { "True", "Маршрутное задание" },
                "cTable='BKPOFlightPlan'");
        }

        public void Revert()
        {
            Database.Update("_MessageType",
                new[] { "lShowInQueue", "cName" },
                new[] { "False", "" },
                "cTable='BKPOFlightPlan'");
        }

        #endregion
    }
}
