/*
 * Migration 2970 clears FireFightingResourceId on Tip rows whose tip_kod is 8 or 9. Revert sets
 * those rows to an id taken from Galretia.FireFightingResource where code is '7'. Each step is one
 * raw SQL update.
 */
using System.Linq;

using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2016
{
    /// <summary>
    ///  Выставление в null FireFightingResource для осадков и преград
    /// </summary>
    [Migration(2970)]
    public class v2970SetNullForFFRinTipsSomeRecords : IMigration
    {
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Выставление в null FireFightingResource для осадков и преград"; }
        }

        public void Apply()
        {
            Database.ExecuteNonQuery(
@"
update dbo.Tip set [FireFightingResourceId] = null where tip_kod = 8 or tip_kod = 9");
        }

        public void Revert()
        {
            // top(1) keeps the subquery to a single value. If no row has code '7', the subquery is
            // empty and the column is set to null.
            Database.ExecuteNonQuery("update dbo.Tip set [FireFightingResourceId] = (select top(1) FireFightingResourceId from [Galretia].[FireFightingResource] where code = '7') where tip_kod = 8 or tip_kod = 9");
        }
    }
}
