using System;
using System.Text;
using System.Runtime.CompilerServices;

namespace Torsalin.Snap
{
    /// <summary>
    /// Класс, выполняющий функции запаковывания и распаковывания SNAP-данных определенного типа
    /// </summary>
    public class SnapDataPacker
    {
        /// <summary>
        /// Создает новый экземпляр класса SnapDataPacker, указывая текущий тип SNAP-данных
        /// </summary>
        /// <param name="dataType">Тип SNAP-данных</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SnapDataPacker(byte dataType)
        {
            // The type is fixed for the lifetime of the packer because the setter is private.
            this.DataType = dataType;
        }
        /// <summary>
        /// Возвращает и задает тип текущих SNAP-данных
        /// </summary>
        public byte DataType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set;
        }

        /// <summary>
        /// Запаковывает байты в SNAP-пакет --
        /// добавляет в начала байт данных SNAP-заголовок, задающий код системы и текущий тип данных
        /// </summary>
        /// <param name="data">упаковываемые данные</param>
        /// <param name="systemCode">код отправляющей системы</param>
        /// <returns>Запакованный SNAP-пакет</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte[] Pack(byte[] data, byte systemCode = 0)
        {
            // Header first, then the payload: for a 10-byte payload the result is 14 bytes with
            // the payload starting at index 4.
            var header = new SnapDataHeader(this.DataType, systemCode).GetBytes();

            // An empty payload gives a 4-byte packet holding only the header; a null payload
            // throws here.
            var result = new byte[header.Length + data.Length];
            Array.Copy(header, result, header.Length);
            Array.Copy(data, 0, result, header.Length, data.Length);

            return result;
        }
        /// <summary>
        /// Распаковывает данные из SNAP-пакета
        /// Данный метод игнорирует код системы. Это может вызвать некорректное поведение, если есть ID команды
        /// </summary>
        /// <param name="snapData">Принятые и распакованные snap-данные</param>
        /// <returns>Массив байт. Данные, полученные из SNAP-пакета. Null в случае ошибки</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte[] Unpack(byte[] snapData)
        {
            byte[] result;

            // A null array, one shorter than 4 bytes, one without the reserved pair, or one of
            // another type all give null rather than an exception.
            if (!this.HasType(snapData))
                return null;

            // Any system code is accepted here, so packets of this type from every system are
            // unpacked alike.
            result = this.ExtractData(snapData);

            return result;
        }
        /// <summary>
        /// Распаковывает данные из SNAP-пакета, если они есть в заданном формате
        /// </summary>
        /// <param name="snapData">Принятые и распакованные snap-данные</param>
        /// <param name="systemCode">Код системы, из которой были получены данные</param>
        /// <returns>Массив байт. Данные, полученные из SNAP-пакета. Null в случае ошибки</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte[] Unpack(byte[] snapData, byte systemCode)
        {
            byte[] result;

            // Both the data type and the system code must match, otherwise null.
            if (!this.HasSystemType(snapData, systemCode))
                return null;

            // The header is only checked, not returned; use the overload with an out header to
            // read it.
            result = this.ExtractData(snapData);

            return result;
        }
        /// <summary>
        /// Распаковывает данные из SNAP-пакета, возвращая SNAP-заголовок
        /// </summary>
        /// <param name="snapData">Принятые и распакованные snap-данные</param>
        /// <param name="header">Выходной параметр. SNAP-заголовок</param>
        /// <returns>Массив байт. Данные, полученные из SNAP-пакета, либо null в случае ошибки</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte[] Unpack(byte[] snapData, out SnapDataHeader header)
        {
            byte[] result;

            // header is set even when the type does not match, so a caller can see which type
            // arrived; it is null only when the data is not framed.
            if (!this.HasType(snapData, out header))
                return null;

            // Null means either not framed or another type; check header to tell them apart.
            result = this.ExtractData(snapData);

            return result;
        }
        /// <summary>
        /// Распаковывает данные из SNAP-пакета, если они есть в заданном формате, возвращая SNAP-заголовок
        /// </summary>
        /// <param name="snapData">Принятые и распакованные snap-данные</param>
        /// <param name="systemCode">Код системы, из которой были получены данные</param>
        /// <param name="header">Выходной параметр. SNAP-заголовок</param>
        /// <returns>Массив байт. Данные, полученные из SNAP-пакета, либо null в случае ошибки</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte[] Unpack(byte[] snapData, byte systemCode, out SnapDataHeader header)
        {
            byte[] result;

            // As with HasType, header can be non-null while the result is null because the type or
            // system code differs.
            if (!this.HasSystemType(snapData, systemCode, out header))
                return null;

            result = this.ExtractData(snapData);

            return result;
        }

        /// <summary>
        /// Возвращает true, если в переданных snap-данных есть SNAP-данные заданного типа
        /// </summary>
        /// <param name="snapData">Данные, по которым будет проходить проверка</param>
        /// <returns>true, если данные есть</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool HasType(byte[] snapData)
        {
            // The parsed header is discarded; callers only need the yes/no answer.
            SnapDataHeader dummy;

            return this.HasType(snapData, out dummy);
        }

        /// <summary>
        /// Возвращает true, если в переданных snap-данных есть SNAP-данные заданного типа
        /// </summary>
        /// <param name="snapData">Данные, по которым будет проходить проверка</param>
        /// <param name="header">выходной параметр. SNAP-заголовок, определенный по снап-данным</param>
        /// <returns>true, если данные есть</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool HasType(byte[] snapData, out SnapDataHeader header)
        {
            //Если это не наш формат -- вернем false
            if ((header = SnapDataHeader.From(snapData)) == null)
                return false;

            //Теперь проверяем тип данных
            return header.DataType == this.DataType;
        }

        /// <summary>
        /// Возвращает true, если данный SnapDataPacker может распаковать данные:
        /// В данных есть SNAP-заголовок, и у них тип данных равен текущему в нашем SnapDataPacker'e,
        /// а код системы равен заданному
        /// </summary>
        /// <param name="snapData">Данные, по которым будет проходить проверка</param>
        /// <param name="systemCode">код системы</param>
        /// <returns>true, если данные есть</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool HasSystemType(byte[] snapData, byte systemCode)
        {
            // The parsed header is discarded; callers only need the yes/no answer.
            SnapDataHeader dummy;

            return this.HasSystemType(snapData, systemCode, out dummy);
        }

        /// <summary>
        /// Возвращает true, если данный SnapDataPacker может распаковать данные:
        /// В данных есть SNAP-заголовок, и у них тип данных равен текущему в нашем SnapDataPacker'е,
        /// а код системы равен заданному
        /// </summary>
        /// <param name="snapData">Данные, по которым будет проходить проверка</param>
        /// <param name="systemCode">код системы</param>
        /// <param name="header">выходной параметр. SNAP-заголовок, определенный по снап-данным</param>
        /// <returns>true, если данные есть</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool HasSystemType(byte[] snapData, byte systemCode, out SnapDataHeader header)
        {
            // The system code is compared only after HasType succeeds, so header is never null
            // when it is read.
            return this.HasType(snapData, out header) && header.SystemCode == systemCode;
        }

        /// <summary>
        /// Извлекает данные из snap-пакета. Происходит только вырезание заголовка SNAP
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private byte[] ExtractData(byte[] snapData)
        {
            // Callers run this only after From accepted the data, so the length is at least 4;
            // exactly 4 yields an empty array, not null.
            var result = new byte[snapData.Length - SnapDataHeader.SnapHeaderLength];
            // Everything after the header is copied; the payload has no length field, so trailing
            // bytes belong to it.
            Array.Copy(snapData, SnapDataHeader.SnapHeaderLength, result, 0, result.Length);
            return result;
        }
    }
}
