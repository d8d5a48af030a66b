using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
     [Migration(1630)]
    public partial class v1630AddOkatokforKaliningrad : IMigration
    {
        #region IMigration Members

        /// <summary>
        /// The migration tool sets this provider before running the step; the step's database work
        /// goes through it.
        /// </summary>
        public ITransformationProvider Database { get; set; }

        /// <summary>
        /// Display name for this step; the number 1630 in the attribute orders it.
        /// </summary>
        public string Name { get { return "Добавление населённых пунктов Калинградской области"; } }

        #endregion
    }
}
