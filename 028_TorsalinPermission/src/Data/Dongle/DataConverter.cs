using System;
using System.Runtime.InteropServices;

namespace Data.Dongle.Helpers
{
    /// <summary>
    /// Настройки привязки, переданные клиентом: число подключений, адреса до шести ключей, дата блокировки
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct BindSettings
    {
        public int Count;
        public int Address1;
        public int Address2;
        public int Address3;
        public int Address4;
        public int Address5;
        public int Address6;
        /// <summary>
        /// Дата блокировки в виде DateTime.ToBinary (0 - без блокировки)
        /// </summary>
        public long DateBlockBinary;

        public DateTime? DateBlock
        {
            get { return DateBlockBinary == 0 ? (DateTime?)null : DateTime.FromBinary(DateBlockBinary); }
        }
    }

    public static class DataConverter
    {
        /// <summary>
        /// Разбирает байты, переданные клиентом, в структуру BindSettings
        /// </summary>
        public static BindSettings BytesToBindSettingsStructure(byte[] data)
        {
            int size = Marshal.SizeOf(typeof(BindSettings));
            if (data == null || data.Length < size)
                throw new ArgumentException("Длина данных привязки меньше " + size + " байт", "data");

            GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
            try
            {
                return (BindSettings)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(BindSettings));
            }
            finally
            {
                handle.Free();
            }
        }
    }
}
