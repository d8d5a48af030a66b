using Priravo.Server.Linking.Channels.WcfTcpChannel;

namespace Priravo.Server.Linking.Channels
{
    /// <summary>
    /// Tracks one open connection between the connecting abonent (Source) and the abonent it
    /// targets (Dest).
    /// </summary>
    public class ActiveConnectionInfo<T>

    {
        /// <summary>
        /// Ссылка на объект подключения
        /// </summary>
        public T Client { get; set; }
        
        /// <summary>
        /// Номер подключившегося абонента
        /// </summary>
        public int Source { get; set; }

        /// <summary>
        /// Номер абонента для которого открыто подключение
        /// </summary>
        public int Dest { get; set; }
    }
}
