namespace Torsalin.Common.Enums
{
    using global::Torsalin.Common.Collections;

    /// <summary>
    /// Действия, отслеживаемые аудитом безопасности
    /// </summary>
    public enum AuditActionEnum
    {
        /// <summary>
        /// Display names come from EnumDisplayName. Values are numbered from 0 in the declaration
        /// order, so stored values change if members are inserted or reordered.
        /// </summary>
        [EnumDisplayName("Общая информация")]
        CommonInfo = 0,
        [EnumDisplayName("Добавлено")]
        AddedEntity,
        [EnumDisplayName("Изменено")]
        ModifiedEntity,
        [EnumDisplayName("Удалено")]
        DeletedEntity,
        [EnumDisplayName("Отправлено в архив")]
        PostedToArchive,
        [EnumDisplayName("Восстановлено из архива")]
        RestoredFromArchive,
        /// <summary>
        /// The member name is spelled this way in the code, and references must use this spelling.
        /// </summary>
        [EnumDisplayName("Распечатан документ")]
        PrintedDocumnetBasisOfEntity,
        [EnumDisplayName("Передача данных")]
        TransmissionData,
        [EnumDisplayName("Выполнена обработка")]
        Executed,
        [EnumDisplayName("Получены данные")]
        ReceivedData,
        [EnumDisplayName("Чтение данных")]
        ReadData,
        /// <summary>
        /// AccessAllowed and AccessDenied record the outcome of a security check.
        /// </summary>
        [EnumDisplayName("Доступ разрешен")]
        AccessAllowed,
        [EnumDisplayName("Доступ запрещен")]
        AccessDenied,
    }
}
