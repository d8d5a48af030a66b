using System;

namespace Torsalin.Interfaces.GPS
{
    /// <summary>
    /// Extends IDisposable, so owners must dispose a source after Stop. IsError and LastError
    /// report failures through properties rather than throwing from GetGPSData.
    /// </summary>
    public interface IGPSSource: IDisposable
    {
        /// <summary>
        /// Сформировать сообщение в формате NMEA 
        /// </summary>
        /// <returns>Сообщение в формате NMEA</returns>
        string GetGPSData();

        /// <summary>
        /// Переконфигурирование источника
        /// </summary>
        void Reconfigure();

        /// <summary>
        /// Старт источника
        /// </summary>
        void Start();

        /// <summary>
        /// Стоп источника
        /// </summary>
        void Stop();

        /// <summary>
        /// Проверить, источник работает
        /// </summary>
        bool Working { get; }

        /// <summary>
        /// Проверить, есть ли ошибка
        /// </summary>
        bool IsError { get; }

        /// <summary>
        /// Получить последнюю ошибку
        /// </summary>
        Exception LastError { get; }
    }
}
