using System;
using System.Runtime.CompilerServices;

namespace Torsalin.Snap
{
    /// <summary>
    /// Описывает событие об отправке SNAP-данных
    /// </summary>
    public class NeedSendSnapEventArgs : EventArgs
    {
        /// <summary>
        /// Отправляемые данные (уже запакованные в SNAP-данные)
        /// </summary>
        public byte[] Data;

        /// <summary>
        /// Ключ сессии, в которой были получены данные
        /// </summary>
        public object Key;
        /// <summary>
        /// Тип отправки трафика. Обычный либо по буферу
        /// </summary>
        public byte SendType;
        /// <summary>
        /// Номера сообщений, к которым относится квитанция / запрос повторной отправки (пакет маршрутизируемой SNAP-сети)
        /// </summary>
        public System.Collections.Generic.IList<int> Ids;

        /// <summary>
        /// Создает новый экземпляр класса, указывая исходные данные
        /// </summary>
        /// <param name="Key">адрес сессии, ключ событий</param>
        /// <param name="Data">(SNAP Packed data) == dataToSend</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public NeedSendSnapEventArgs(object Key, byte[] Data)
        {
            // Key is the session the packet is to go out through.
            this.Key = Key;
            // Data must already carry the SNAP header, for example from SnapDataPacker.Pack;
            // nothing here adds it.
            this.Data = Data;

            // Every event starts as a normal send; a handler may change SendType before sending.
            this.SendType = TorsalinProto.Session.SendTypeNormal;
        }
    }
}
