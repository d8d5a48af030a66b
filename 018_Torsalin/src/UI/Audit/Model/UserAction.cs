/*
 * Holds the audit action codes and a Russian caption for each one. The enum members get values 0
 * through 8 in declaration order, and AuditManager compares its integer ActionId against these
 * values. The caption constants match the members by name only.
 */
namespace Torsalin.UI.Audit.Model
{
    public class UserAction
    {
        public enum UserActionEnum
        {
            /// <summary>
            /// CommonInfo is 0, so an action code of 0 means general information.
            /// </summary>
            CommonInfo,
            AddedEntity,
            ModifiedEntity,
            DeletedEntity,
            PostedToArchive,
            RestoredFromArchive,
            PrintedDocumnetBasisOfEntity,
            TransmissionData,
            Executed
        }
        public const string CommonInfoToString = "Общая информация";
        public const string AddedEntityToString = "Добавлен";
        public const string ModifyEntityToString = "Изменен";
        public const string DeletedEntityToString = "Удален";
        public const string PostedToArchiveToString = "Отправлен в архив";
        public const string RestoredFromArchiveToString = "Восстановлен из архива";
        public const string PrintedDocumentBasisOfEntityToString = "Распечатан документ на основе объекта";
        public const string TransmissionDataToString = "Переданы данные";
        public const string ExecutedToString = "Выполнен";
    }
}
