namespace Torsalin.Exceptions
{
    /// <summary>
    /// Тексты сообщений об ошибках для пользователя.
    /// </summary>
    internal static class UI_Messages
    {
        internal const string MSG_VALIDATION_EXCEPTION = "Ошибка проверки данных";
    }
}
