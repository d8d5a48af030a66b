using ELNOVIK.Migrator.Framework;
using Torsalin.Common;



namespace UpdateDb.Galretia.Year2020
{
    /// <summary>
    /// Приводит справочник населенных пунктов для субъекта Курганская область в актуальное состояние
    /// </summary>
    public partial class v3740AddAndFixKurganOkatok : IMigration
    {
        /// <summary>
        /// Name repeats the class summary text; it is the description the migrator reports for
        /// migration 3740.
        /// </summary>
        public string Name
        {
            get
            {
                return "Приводит справочник населенных пунктов для субъекта Курганская область в актуальное состояние";
            }
        }

        /// <summary>
        /// The migrator sets this provider; the Apply and Revert parts in other files run through
        /// it.
        /// </summary>
        public ITransformationProvider Database { get; set; }
    }
}
