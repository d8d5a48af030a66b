/*
 * Migration 2130 deletes the dbo.ALO rows with alo_bzo '030112' for Year 2014.
 */
using System;
using System.Linq;
using ELNOVIK.Migrator.Framework;
using UpdateDb.Galretia.Year2012.Helpers;

namespace UpdateDb.Galretia.Year2014
{
    [Migration(2130)]
    public class v2130DeleteVoronegAviaPoint : IMigration
    {
        #region IMigration Members
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Удаление Воронежской оперативной точки"; }
        }

        public void Apply()
        {
            // String.Format with no arguments leaves the SQL as written. Rows of other years that
            // have the same alo_bzo are kept.
            Database.ExecuteNonQuery(String.Format(@"delete from dbo.ALO where alo_bzo = '030112'  and Year = 2014"));
        }

        public void Revert()
        {
            
        }

        #endregion
    }
}
