/*
 * Migration 3070 renames the message type row whose cTable is _UnstructuredData. Apply sets its
 * cName to a Russian label, and Revert sets it to an empty string. Each step is one raw SQL update
 * run through the Database provider.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2016
{
    /// <summary>
    /// Обновление имени для типа данных _UnstructuredData в таблице MessageType
    /// </summary>
    [Migration(3070)]
    public class V3070UpdateMessageTypeForUnstructuredData : IMigration
    {
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Обновление имени для типа данных _UnstructuredData в таблице MessageType"; }
        }

        public void Apply()
        {
            // Every _MessageType row with that cTable is updated, and if no row matches, nothing
            // changes.
            Database.ExecuteNonQuery("update _MessageType set cName = 'Навигационные данные' where cTable = '_UnstructuredData'");
        }

        public void Revert()
        {
            Database.ExecuteNonQuery("update _MessageType set cName = '' where cTable = '_UnstructuredData'");
        }

    }
}
