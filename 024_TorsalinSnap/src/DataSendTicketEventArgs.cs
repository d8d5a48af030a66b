using System;
using System.Runtime.CompilerServices;

namespace Torsalin.Snap
{
    /// <summary>
    /// Класс, описывающий событие об отправке данных с получением ключа сообщения, либо подтверждения о получении данных
    /// </summary>
    public class DataSendTicketEventArgs : EventArgs
    {
        /// <summary>
        /// Ключ квитанции. Если это значение не null -- то данный тикет означает ответ о получении пакета с таким ключом
        /// В противном случае тикет означает ключ отправленного сообщения
        /// </summary>
        public object TicketKey;

        /// <summary>
        /// Ключ сессии, в которой было принято / было отправлено сообщение
        /// </summary>
        public object Key;
        /// <summary>
        /// Адрес источника
        /// </summary>
        public int SourceAbonent;
        /// <summary>
        /// Адрес приемника
        /// </summary>
        public int DestAbonent;
        /// <summary>
        /// ключ пакета
        /// </summary>
        public int PacketKey;
        /// <summary>
        /// Номера сообщений, к которым относится квитанция / запрос повторной отправки (пакет маршрутизируемой SNAP-сети)
        /// </summary>
        public System.Collections.Generic.IList<int> Ids;

        /// <summary>
        /// Создает новый экземпляр класса с заданными параметрами
        /// </summary>
        /// <param name="key">ключ сессии, в которой было принято / было отправлено сообщение</param>
        /// <param name="ticketKey">ключ квитанции сообщения (если есть)</param>
        /// <param name="packetKey">ключ пакета сообщения</param>
        /// <param name="source">Адрес источника</param>
        /// <param name="dest">Адрес приемника</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataSendTicketEventArgs(object key, object ticketKey, int packetKey, int source, int dest)
        {
            // Key identifies the session; TicketKey separately tells a delivery receipt from a
            // send key.
            this.Key = key;
            // Null here means the ticket reports the key of a sent message; non-null means it
            // confirms receipt of the packet with that key.
            this.TicketKey = ticketKey;
            this.SourceAbonent = source;
            this.DestAbonent = dest;
            // PacketKey is an int and is always set, whichever meaning TicketKey gives the ticket.
            this.PacketKey = packetKey;
        }
    }
}
