/*
 * Adds a nullable Int32 column Number to Yasen.IncomingMessageLog and removes it on rollback. Both
 * directions check ColumnExists first, so running either one twice leaves the schema as it is.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2014
{
    [Migration(2020)]
    public class V2020AddingNumberToIncomingMessageLog : IMigration
    {
        #region Реализация интерфейса IMigration

        /// <summary>
        /// Для работы с БД
        /// </summary>
        public ITransformationProvider Database { get; set; }

        /// <summary>
        /// Название миграции
        /// </summary>
        public string Name
        {
            get
            {
                return "Добавление столбца Number в таблицу IncomingMessageLog (Журнал обращений граждан)";
            }
        }

        /// <summary>
        /// Применение изменений к БД
        /// </summary>
        public void Apply()
        {
            if (!Database.ColumnExists(incomingMessageLog, "Number"))
                Database.AddColumn(incomingMessageLog, new Column("Number", ColumnType.Int32(), ColumnProperty.Null, null));
        }

        /// <summary>
        /// Откат изменений
        /// </summary>
        public void Revert()
        {
            if (Database.ColumnExists(incomingMessageLog, "Number"))
                Database.RemoveColumn(incomingMessageLog, "Number");
        }

        /// <summary>
        /// Built in the field initializer, so it is ready before the migrator calls Apply or
        /// Revert. Both methods act on the same schema-qualified table through it.
        /// </summary>
        private SchemaQualifiedObjectName incomingMessageLog = new SchemaQualifiedObjectName { Schema = "Yasen", Name = "IncomingMessageLog" };

        #endregion
    }
}
