using System;

namespace Torsalin.Updater.Loader
{
    /// <summary>
    /// Результат проверки обновлений.
    /// </summary>
    public class UpdateCheckResult
    {
        /// <summary>
        /// Размер файла.
        /// </summary>
        public int Size { get; set; }

        /// <summary>
        /// Условие ошибки.
        /// </summary>
        public bool ErrorState { get; set; }

        /// <summary>
        /// Сообшение ошибки.
        /// </summary>
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Ограничено ли обновление.
        /// </summary>
        public bool IsUpdateRestricted { get; set; }

        /// <summary>
        /// Версия обновлений
        /// </summary>
        public Version Version { get; set; }

        /// <summary>
        /// Конструктор класса.
        /// </summary>
        public UpdateCheckResult()
        {
            // Defaults mean no update and no error, so an unset result is treated as nothing to
            // do.
            Size = 0;
            ErrorState = false;
            ErrorMessage = "";
            IsUpdateRestricted = false;
        }
    }
}
