using System;

namespace Priravo.Gis.BL.Algorithms
{
    /// <summary>
    /// Обмен с сервером погоды по HTTP: формат времени в запросах
    /// </summary>
    public static class HttpWeatherDataAccessor
    {
        /// <summary>
        /// Время в запросе к серверу погоды (UTC, ISO 8601)
        /// </summary>
        public const string UTC_FORMAT_DATETIME = "yyyy-MM-ddTHH:mm:ssZ";
    }

    public static class DateTimeSeasonExtensions
    {
        /// <summary>
        /// Дата попадает в пожароопасный сезон: с 1 апреля до прекращения навигации (конец октября)
        /// </summary>
        public static bool IsAprilToNavigationStop(this DateTime date)
        {
            return date.Month >= 4 && date.Month <= 10;
        }
    }
}
