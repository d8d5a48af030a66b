/*
 * Declares a partial migration class and gives it a fixed, human-readable name through the
 * IMigration Name property.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2016
{
    public partial class V3140UpdateTechnicWorkPeopleWorkAndRemoveDuplicateFromTechnicTypePeopleType : IMigration
    {

        #region IMigration Members

        /// <summary>
        /// Returns the same constant Russian-language text on every read; nothing is computed or
        /// stored.
        /// </summary>
        public string Name
        {
            get { return "Обновление TechnicWork, PeopleWork, удаление дублирующихся записей в таблицах TechnicType, PeopleType"; }
        }

        #endregion
    }
}
