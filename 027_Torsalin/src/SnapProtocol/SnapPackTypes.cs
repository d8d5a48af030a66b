namespace Torsalin.Common.SnapProtocol
{
    /// <summary>
    /// Типы пакетов маршрутизируемой SNAP-сети (байт 3 пакета, см. <see cref="SnapPacket"/>)
    /// </summary>
    public enum SnapPackTypes : byte
    {
        /// <summary>
        /// Ping от устройства
        /// </summary>
        SNAP_PING = 0x01,
        /// <summary>
        /// Подтверждение приема
        /// </summary>
        SNAP_OK = 0x02,
        /// <summary>
        /// Квитанция об отправке пакетов: данные - номера сообщений (Int32 каждый)
        /// </summary>
        SNAP_SEND_PACK_TICKET = 0x03,
        /// <summary>
        /// Запрос повторной отправки: данные - номера сообщений (Int32 каждый)
        /// </summary>
        SNAP_NEED_SEND_PACK = 0x04,
        /// <summary>
        /// Ответ сервера о приеме пакета во всей сети
        /// </summary>
        SNAP_RESPONSE_ON_PACKET_IN_ALL_NETWORK = 0x05,
        /// <summary>
        /// Пакет данных 72H
        /// </summary>
        SNAP_DATA_72H = 0x72
    }

    /// <summary>
    /// Режим адреса источника/приемника (младшие 7 бит байта режима; старший бит - признак чтения/записи)
    /// </summary>
    public enum Modes : byte
    {
        /// <summary> Данные от устройства </summary>
        FromDevice = 1,
        /// <summary> Данные устройству (при старте устройства - его собственные данные) </summary>
        ToDevice = 2,
        /// <summary> Приоритетная обработка </summary>
        PriorityProcessing = 3,
        /// <summary> Команда модулю анкет </summary>
        CommandToAnketaModule = 4,
        /// <summary> Команда модулю </summary>
        CommandToModule = 5,
        /// <summary> Данные от модуля анкет </summary>
        FromAnketaModule = 6
    }
}
