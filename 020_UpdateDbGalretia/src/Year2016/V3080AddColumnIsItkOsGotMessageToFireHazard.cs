/*
 * Migration 3080 adds a non-null boolean column, IsItkOsGotMessage, to dbo.FireHazard, and Revert
 * drops it. Both directions first check that the table exists and whether the column is there. So
 * running a step twice, or on a database without the table, makes no change.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2016
{
    /// <summary>
    /// В таблицу FireHazard Добавление столбца IsItkOsGotMessage - поле подтверждения получения ИТК ОС посылки с сообщение о ПОО
    /// </summary>
    [Migration(3080)]
    public class V3080AddColumnIsItkOsGotMessageToFireHazard : IMigration
    {
        private const string columnName = "IsItkOsGotMessage";
        /// <summary>
        /// Apply and Revert share this schema-qualified name, so both check and change the same
        /// dbo.FireHazard table.
        /// </summary>
        private readonly SchemaQualifiedObjectName table = new SchemaQualifiedObjectName {Schema = "dbo", Name = "FireHazard"};

        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return " Добавление столбца таблицы FireHazard - поле подтверждения получения ИТК ОС посылки с сообщение о ПОО"; }
        }

        public void Apply()
        {
            if (Database.TableExists(table))
            {
                if (!Database.ColumnExists(table, columnName))
                    Database.AddColumn(table,
                        new Column(columnName, ColumnType.Boolean(), ColumnProperty.NotNull, 1));
            }
        }

        public void Revert()
        {
            if (Database.TableExists(table))
            {
                if (Database.ColumnExists(table, columnName))
                    Database.RemoveColumn(table, columnName);
            }
        }
    }
}
