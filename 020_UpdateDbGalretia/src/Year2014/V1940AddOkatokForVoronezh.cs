/*
 * Registers migration 1940 with a fixed descriptive name.
 */
using ELNOVIK.Migrator.Framework;
namespace UpdateDb.Galretia.Year2014
{
    [Migration(1940)]
    public partial class V1940AddOkatokForVoronezh : IMigration
    {
        /// <summary>
        /// Russian description: adding settlements for Voronezh region.
        /// </summary>
        public string Name { get { return "Добавление населенных пунктов для Воронежской области"; } }

    }
}
