/*
 * Migration 1890 corrects a misspelled mark event type name in dbo.MarkEventType by rewriting the
 * Name column.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2014
{
    [Migration(1890)]
    public class v1890FixEventNameandOrthography : IMigration
    {
        public ITransformationProvider Database { get; set; }

        public string Name { get { return "Исправление орфографической ошибки в справочнике меток"; } }

        readonly SchemaQualifiedObjectName markTable = new SchemaQualifiedObjectName { Schema = "dbo", Name = "MarkEventType" };

        public void Apply()
        {
            // Only rows whose Name exactly equals the misspelled text match the condition, so a
            // repeated run changes nothing.
            Database.Update(markTable, new[] { "Name" }, new[] { "Опасная точка кромки пожара" }, "Name='Опсная точка кромки пожара'");
        }

        public void Revert()
        {

        }
    }
}
