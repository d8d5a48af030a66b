using Torsalin.Common.Logging;

namespace Torsalin.Server.Configuration
{
    /// <summary>
    /// Преобразование значений из дополнительной конфигурации сервисов.
    /// </summary>
    public static class ConfigurationHelpers
    {
        /// <summary>
        /// Уровень журналирования по его имени, как в XML журналирования (LoggerStringConverter).
        /// </summary>
        public static LoggingLevel ToLogLevel(string value)
        {
            return LoggerStringConverter.ToLog(value);
        }
    }
}
