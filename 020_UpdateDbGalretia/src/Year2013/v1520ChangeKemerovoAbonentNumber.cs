/*
 * Migration 1520 sets cVip to '37001' on every _Abonent row whose cVip is '37002', in one update
 * statement.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2013
{
    [Migration(1520)]
    public class v1520ChangeKemerovoAbonentNumber : IMigration
    {

        #region Реализация IMigration

        public ITransformationProvider Database { get; set; }
        public string  Name
        {
            get { return @"Исправление номера абонента для Кемерово"; }
        }

        public void Apply()
        {
           Database.ExecuteNonQuery("update _Abonent set cVip='37001' where cVip='37002'");
        }

        /// <summary>
        /// Left empty, so rolling back leaves the renumbered rows unchanged.
        /// </summary>
        public void Revert()
        {
            
        }
        #endregion
    }
}
