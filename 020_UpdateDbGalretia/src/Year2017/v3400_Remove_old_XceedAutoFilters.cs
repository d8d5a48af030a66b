/*
 * Migration 3400 deletes every Common.Adjustment row whose SubSystem is 'XceedAutoFilters', for
 * all users at once.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2017
{
    [Migration(3400)]
    public class v3400_Remove_old_XceedAutoFilters : IMigration
    {
        public void Apply()
        {
            string sql = @"DELETE FROM Common.Adjustment WHERE SubSystem = 'XceedAutoFilters' ";

            int count = Database.ExecuteNonQuery(sql);
        }
        /// <summary>
        /// Revert is empty, so the deleted rows are not restored.
        /// </summary>
        public void Revert()
        {
        }

        public string Name
        {
            get { return "Удаление старых XceedAutoFilters по всем пользователям и всем гридам."; }
        }

        public ITransformationProvider Database { get; set; }
    }
}
