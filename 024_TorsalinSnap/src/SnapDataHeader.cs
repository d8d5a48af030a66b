using System;
using System.Runtime.CompilerServices;

namespace Torsalin.Snap
{
    /// <summary>
    /// Шапка заголовка SNAP данных
    /// </summary>
    public class SnapDataHeader
    {
        /// <summary>
        /// SNAP-заголовок занимает 4 байта
        /// </summary>
        public const int SnapHeaderLength = 4;
        /// <summary>
        /// зарезервированный байт. всегда равно Space (32). Знак того, что это SNAP-данные
        /// </summary>
        public const byte ReservedByte = 32;
        /// <summary>
        /// константа, обозначающая неизвестный код системы
        /// </summary>
        public const byte UnknownSystemCodeByte = 0;
        /// <summary>
        /// константа, обозначающая неизвестный тип данных
        /// </summary>
        public const byte UnknownDataTypeByte = 0;
        /// <summary>
        /// Вторым байтом в SNAP данных стоит код системы (NEOMD, ARM, LST, и.т.п.)
        /// </summary>
        public const int SystemCodeIndex = 2;
        /// <summary>
        /// Третьим байтом в SNAP-данных стоит код типа данных (Car, Request, и.т.п.)
        /// </summary>
        public const int DataTypeIndex = 3;

        /// <summary>
        /// The header owns this four-byte array outright; it is never handed out, so callers can
        /// only change it through SystemCode and DataType.
        /// </summary>
        private readonly byte[] bytes;

        /// <summary>
        /// Создает экземпляр класса SnapDataHeader, используя указанные параметры
        /// </summary>
        /// <param name="dataType">указываемый тип SNAP-данных</param>
        /// <param name="systemCode">код системы</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SnapDataHeader(byte dataType, byte systemCode = 0)
        {
            // The length is always SnapHeaderLength, so every index below is in range.
            this.bytes = new byte[SnapHeaderLength];

            // Bytes 0 and 1 both hold ReservedByte; From accepts only data whose first two bytes
            // are 32, so this pair is what marks the data as framed.
            bytes[0] = bytes[1] = ReservedByte;
            // With the default systemCode of 0 the header carries UnknownSystemCodeByte.
            bytes[SystemCodeIndex] = systemCode;
            bytes[DataTypeIndex] = dataType;
        }
        /// <summary>
        /// Создает новый экземпляр класса SnapDataHeader путем распаковки из байт данных
        /// </summary>
        /// <param name="snapData">Байты, по ним восстанавливается заголовок</param>
        /// <returns>Экземпляр класса SnapDataHeader, если в переданных данных есть заголовок. Иначе null</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static SnapDataHeader From(byte[] snapData)
        {
            //Если исходного массива нет, или его длина меньше, чем требуется SNAP-заголовку
            if (snapData == null || snapData.Length < SnapHeaderLength)
                return null;
            //Если первый, либо второй байт не равен ReservedByte - данный набор не похож на SNAP-данные
            for (var i = 0; i < 2; i++)
                if (snapData[i] != ReservedByte)
                    return null;

            //если все остальное хорошо -- создаем новый экземпляр класса SnapDataHeader, заполняя его байтами
            var result = new SnapDataHeader(0);
            // Copies all four bytes, the reserved pair included, so the new header reproduces the
            // received one and the placeholder data type of 0 is overwritten.
            Array.Copy(snapData, result.bytes, SnapHeaderLength);

            // The data type and system code are not checked here; any value, including 0, is
            // accepted.
            return result;
        }
        /// <summary>
        /// Возвращает SNAP-заголовок в представлении массива байт
        /// </summary>
        /// <returns>Массив байт данного SNAP-заголовка</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte[] GetBytes()
        {
            // A fresh copy, so changing the returned array never alters this header.
            byte[] result = new byte[SnapHeaderLength];
            // bytes.Length always equals SnapHeaderLength, so the copy fills the whole result.
            Array.Copy(bytes, result, bytes.Length);

            return result;
        }

        /// <summary>
        /// Возвращает и задает код системы
        /// </summary>
        public byte SystemCode
        {
            // Reads byte 2 of the header.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return bytes[SystemCodeIndex]; }
            // Writes in place, so later GetBytes calls reflect the new code.
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { bytes[SystemCodeIndex] = value; }
        }
        /// <summary>
        /// Возвращает и задает тип данных
        /// </summary>
        public byte DataType
        {
            // Reads byte 3 of the header.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return bytes[DataTypeIndex]; }
            // Writes in place, so later GetBytes calls reflect the new type.
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { bytes[DataTypeIndex] = value; }
        }
    }
}
