namespace Torsalin.UI.StartClient
{
    /// <summary>
    /// Строки окна запуска
    /// </summary>
    public static class StartClientStrings
    {
        public const string AbortCaption = "Прерывание запуска";
        public const string DescriptionScreen = "Выполняется запуск приложения";
        public const string EnterPassword = "Введите пароль";
        public const string MainWindowLoading = "Загрузка главного окна...";
        public const string ServerNotFoundText = "Сервер не найден. Приложение будет закрыто.";
        public const string TryPasswordScreen = "Проверка пароля...";
        public const string TryRepairScreen = "Попытка восстановления...";
        public const string TrySettingScreen = "Загрузка настроек...";
        public const string WaitConnectionToServer = "Ожидание соединения с сервером...";
    }
}
