using System.Runtime.Serialization;

namespace Torsalin.Common.Tcp
{
    /// <summary>
    /// Receives connection status updates from a TCP worker.
    /// </summary>
    public interface IStatusListener
    {
        /// <summary>
        /// Обновляет статус соединения
        /// </summary>
        /// <param name="status">Статус соединения</param>
        void UpdateStatus(TCPWorkerStatus status);
    }

    /// <summary>
    /// Статус абонента в канале
    /// </summary>
    [DataContract]
    public enum TCPChannelAbonentStatus
    {
        /// <summary>
        /// Неизвестен
        /// </summary>
        [EnumMember]
        Unknown,
        /// <summary>
        /// Соединение отсутствует
        /// </summary>
        [EnumMember]
        Disconnected,
        /// <summary>
        /// Соединение установлено, не опрашивается
        /// </summary>
        [EnumMember]
        Connected,
        /// <summary>
        ///  Соединение установлено и опрашивается
        /// </summary>
        [EnumMember]
        Working
    }
}
