/*
 * Points every Tip row with tip_kod 10 at the resource in Yasen.FireFightingResource whose Code is
 * 4. If several resources share that code, top(1) takes one of them with no order given. If none
 * exists, the subquery yields NULL and the column is set to NULL. Revert leaves the change in
 * place.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2016
{
    [Migration(2890)]
    public class v2890UpdateFireFightingResource : IMigration
    {
        #region IMigration Members

        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get
            {
                return "Авиация из прочих сил перенесена в \"Работники наземных лесопожарных формирований\"";
            }
        }

        public void Apply()
        {
            Database.ExecuteNonQuery(
                @"UPDATE Tip SET FireFightingResourceId = (select top(1) FireFightingResourceId from Yasen.FireFightingResource where Code = 4) where tip_kod = 10");
        }

        public void Revert()
        {
        }

        #endregion
    }
}
