/*
 * Marks this class as migration 1630 for the migrator framework and supplies its name.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
     [Migration(1630)]
    public partial class v1630AddOkatokforKaliningrad : IMigration
    {
        #region IMigration Members


        /// <summary>
        /// Always returns the same fixed Russian description.
        /// </summary>
        public string Name { get { return "Добавление населённых пунктов Калинградской области"; } }

        #endregion
    }
}
