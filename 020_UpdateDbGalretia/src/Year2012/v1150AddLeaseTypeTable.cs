/*
 * Registers migration 1150, storing the transformation provider it is given and reporting a fixed
 * descriptive name.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(1150)]
    public partial class v1150AddLeaseTypeTable : IMigration
    {
        #region Члены IMigration

        /// <summary>
        /// Set from outside; stays null until assigned.
        /// </summary>
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Добавление таблицы 'тип пользования леса'"; }
        }

        #endregion
    }
}
