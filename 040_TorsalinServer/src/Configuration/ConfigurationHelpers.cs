using System;
using Torsalin.Common.Logging;

namespace Torsalin.Server.Configuration
{
    /// <summary>
    /// Преобразование значений из дополнительной конфигурации сервисов.
    /// </summary>
    public static class ConfigurationHelpers
    {
        /// <summary>
        /// Уровень журналирования по его имени без учета регистра, например "Info"; неизвестное
        /// имя дает ArgumentException.
        /// </summary>
        public static LoggingLevel ToLogLevel(string value)
        {
            return (LoggingLevel)Enum.Parse(typeof(LoggingLevel), value.Trim(), true);
        }
    }
}
