using System;
using System.ServiceModel;

namespace Torsalin.Updater
{
    /// <summary>
    /// Возможные ответы на запрос проверки обновлений.
    /// </summary>
    [MessageContract]
    public class UpdaterCheckAnswer
    {
        /// <summary>
        /// Размер устанавливаемых обновлений / 0 если обновлений не найдено
        /// </summary>
        [MessageHeader(MustUnderstand = true)]
        public long UpdateSize;

        /// <summary>
        /// Минимальная роль пользователя для обновления
        /// </summary>
        [MessageHeader(MustUnderstand = true)]
        public int MinimumUserRole;

        /// <summary>
        /// Заблокированно ли обновление для данного пользователя
        /// </summary>
        [MessageHeader(MustUnderstand = true)]
        public bool IsUpdateRestricted;

        /// <summary>
        /// Версия обновления
        /// </summary>
        [MessageHeader(MustUnderstand = true)]
        public Version UpdateVersion;
    }
}
