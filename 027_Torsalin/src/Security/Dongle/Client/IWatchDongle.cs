using System;

namespace Torsalin.Security.Dongle.Client
{
    ///<summary>
    /// Интерфейс мониторинга ключа
    ///</summary>
    public interface IWatchDongle:IDisposable
    {
        /// <summary>
        /// Стартует наблюдение за доступностью ключа
        /// </summary>
        /// <param name="dongleRemovedDelegate">метод снятия: принимает строка - идентификатор ключа</param>
        void StartWatchDongle(Action<string> dongleRemovedDelegate);

        /// <summary>
        /// останавливает наблюдение
        /// </summary>
        void StopWatchDongle();
    }
}
