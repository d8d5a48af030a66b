using System;
using System.Runtime.CompilerServices;

namespace Torsalin.Snap
{
    /// <summary>
    /// Описывает событие о получении SNAP-данных
    /// </summary>
    public class SnapDataGotEventArgs : EventArgs
    {
        /// <summary>
        /// Полученные данные (уже распакованные из SNAP-пакета)
        /// </summary>
        public byte[] Data;

        /// <summary>
        /// Ключ сессии, в которой были получены данные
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
        /// Создает новый экземпляр событие о получении SNAP-данных
        /// </summary>
        /// <param name="Key">Ключ сессии, в которой получены данные</param>
        /// <param name="Source">Адрес источника</param>
        /// <param name="Dest">Адрес приемника</param>
        /// <param name="Data">Полученные данные</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SnapDataGotEventArgs(object Key, int Source, int Dest, byte[] Data)
        {
            // Key is kept as an object as given; the class makes no assumption about its type.
            this.Key = Key;
            // The array reference is stored as is, so later changes to it by the sender are
            // visible to handlers.
            this.Data = Data;

            // Source and destination are plain ints and are stored without checks.
            this.SourceAbonent = Source;
            this.DestAbonent = Dest;
        }

        /// <summary>
        /// Весь принятый SNAP-пакет с заголовком
        /// </summary>
        public byte[] Packet;
        /// <summary>
        /// Номер пакета, общее число пакетов и номер текущего
        /// </summary>
        public int PacketId, TotalCount, CurrentNumber;
        /// <summary>
        /// Тип подтверждения (2 младших бита третьего байта)
        /// </summary>
        public int AckType;
        /// <summary>
        /// Специальные флаги пакета
        /// </summary>
        public byte[] SpecificFlags;
        /// <summary>
        /// Ключ запроса, на который пришел ответ (null, если пакет не ответ на отправленный)
        /// </summary>
        public object RequestKey;

        /// <summary>
        /// Создает событие о получении SNAP-пакета, разобранного SnapParser
        /// </summary>
        public SnapDataGotEventArgs(object Key, byte[] Packet, int Source, int Dest, int PacketId, int TotalCount, int CurrentNumber, int AckType, byte[] SpecificFlags, byte[] Data, object RequestKey)
            : this(Key, Source, Dest, Data)
        {
            this.Packet = Packet;
            this.PacketId = PacketId;
            this.TotalCount = TotalCount;
            this.CurrentNumber = CurrentNumber;
            this.AckType = AckType;
            this.SpecificFlags = SpecificFlags;
            this.RequestKey = RequestKey;
        }

        /// <summary>
        /// Поля пакета маршрутизируемой SNAP-сети (заполняет SnapPacketParser): буфер пакета, его длина и длина данных,
        /// тип, TTL, адреса и индексы приемника и источника, режимы без признаков чтения/записи, маршрут
        /// </summary>
        public byte[] SourceBuffer;
        public int Length;
        public short LengthWithoutService;
        public byte PackType, ttl, SourceOffset, SourceWithoutWriteMod, DestinationWithoutReadMod;
        public ushort DestinationAddress, DestinationIndex, SourceAddress, SourceIndex, RouteSource, RouteDestination;
    }
}
