namespace Torsalin.Server
{
    /// <summary>
    /// Состояние сервера
    /// </summary>
    public enum ServerState
    {
        /// <summary>
        /// Остановлен
        /// </summary>
        Stopped = 0,

        /// <summary>
        /// Выполняется старт
        /// </summary>
        Starting = 1,

        /// <summary>
        /// Запущены основные компоненты
        /// </summary>
        CoreStarted = 2,

        /// <summary>
        /// Запущен
        /// </summary>
        Started = 3,

        /// <summary>
        /// Остановлен на ошибке
        /// </summary>
        Failed = -1
    }
}
