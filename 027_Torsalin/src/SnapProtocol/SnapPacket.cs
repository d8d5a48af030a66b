using System;
using System.IO;

namespace Torsalin.Common.SnapProtocol
{
    /// <summary>
    /// Пакет маршрутизируемой SNAP-сети устройств.
    /// Формат (числа - little-endian):
    /// 0 - синхробайт 0xA5; 1-2 - полная длина пакета; 3 - тип (<see cref="SnapPackTypes"/>); 4 - TTL;
    /// 5 - режим приемника (<see cref="Modes"/> | 0x80 - признак чтения); 6-7 - адрес приемника; 8-9 - индекс приемника;
    /// 10 - смещение блока источника (0 - блока нет); блок источника (5 байт): режим (| 0x80 - признак записи), адрес, индекс;
    /// затем источник и приемник маршрута (по 2 байта) и данные до конца пакета.
    /// </summary>
    public class SnapPacket
    {
        public const byte SyncByte = 0xA5;
        /// <summary> Признак чтения в байте режима приемника </summary>
        public const byte ReadModFlag = 0x80;
        /// <summary> Признак записи в байте режима источника </summary>
        public const byte WriteModFlag = 0x80;
        /// <summary> Смещение блока источника, когда он есть </summary>
        public const int SourceBlockOffset = 11;
        /// <summary> Длина заголовка без блока источника </summary>
        public const int MinLength = 15;

        public byte PackType { get; set; }
        public byte Ttl { get; set; }
        public byte DestinationMode { get; set; }
        public ushort DestinationAddress { get; set; }
        public ushort DestinationIndex { get; set; }
        /// <summary> 0 - в пакете нет блока источника </summary>
        public byte SourceOffset { get; set; }
        public byte SourceMode { get; set; }
        public ushort SourceAddress { get; set; }
        public ushort SourceIndex { get; set; }
        public ushort RouteSource { get; set; }
        public ushort RouteDestination { get; set; }
        public byte[] Data { get; set; }

        public SnapPacket()
        {
            this.Ttl = 16;
            this.Data = new byte[0];
        }

        /// <summary> Режим приемника без признака чтения </summary>
        public byte DestinationWithoutReadMod { get { return (byte)(this.DestinationMode & ~ReadModFlag); } }
        /// <summary> Режим источника без признака записи </summary>
        public byte SourceWithoutWriteMod { get { return (byte)(this.SourceMode & ~WriteModFlag); } }

        /// <summary> Длина служебной части пакета </summary>
        public int HeaderLength { get { return MinLength + (this.SourceOffset != 0 ? 5 : 0); } }

        /// <summary>
        /// Пакет в виде массива байт
        /// </summary>
        public byte[] ToArray()
        {
            var data = this.Data ?? new byte[0];
            int length = this.HeaderLength + data.Length;
            using (var ms = new MemoryStream(length))
            using (var w = new BinaryWriter(ms))
            {
                w.Write(SyncByte);
                w.Write((ushort)length);
                w.Write(this.PackType);
                w.Write(this.Ttl);
                w.Write(this.DestinationMode);
                w.Write(this.DestinationAddress);
                w.Write(this.DestinationIndex);
                w.Write(this.SourceOffset != 0 ? (byte)SourceBlockOffset : (byte)0);
                if (this.SourceOffset != 0)
                {
                    w.Write(this.SourceMode);
                    w.Write(this.SourceAddress);
                    w.Write(this.SourceIndex);
                }
                w.Write(this.RouteSource);
                w.Write(this.RouteDestination);
                w.Write(data);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Полная длина пакета, начинающегося с синхробайта в позиции start; -1, если байт длины еще нет
        /// </summary>
        public static int GetLength(byte[] buffer, int start, int count)
        {
            if (count - start < 3)
                return -1;
            return BitConverter.ToUInt16(buffer, start + 1);
        }

        /// <summary>
        /// Разбирает целый пакет из buffer начиная с start; null, если заголовок не согласован с длиной
        /// </summary>
        public static SnapPacket Parse(byte[] buffer, int start)
        {
            int length = GetLength(buffer, start, buffer.Length);
            if (buffer[start] != SyncByte || length < MinLength || start + length > buffer.Length)
                return null;

            var p = new SnapPacket
            {
                PackType = buffer[start + 3],
                Ttl = buffer[start + 4],
                DestinationMode = buffer[start + 5],
                DestinationAddress = BitConverter.ToUInt16(buffer, start + 6),
                DestinationIndex = BitConverter.ToUInt16(buffer, start + 8),
                SourceOffset = buffer[start + 10]
            };
            int pos = start + SourceBlockOffset;
            if (p.SourceOffset != 0)
            {
                if (p.SourceOffset != SourceBlockOffset || length < MinLength + 5)
                    return null;
                p.SourceMode = buffer[pos];
                p.SourceAddress = BitConverter.ToUInt16(buffer, pos + 1);
                p.SourceIndex = BitConverter.ToUInt16(buffer, pos + 3);
                pos += 5;
            }
            p.RouteSource = BitConverter.ToUInt16(buffer, pos);
            p.RouteDestination = BitConverter.ToUInt16(buffer, pos + 2);
            pos += 4;
            p.Data = new byte[start + length - pos];
            Buffer.BlockCopy(buffer, pos, p.Data, 0, p.Data.Length);
            return p;
        }
    }
}
