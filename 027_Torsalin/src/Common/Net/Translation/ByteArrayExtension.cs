using System;

namespace Torsalin.Common.Net.Translation
{
    /// <summary>
    /// 16-bit words of relay headers, low byte first.
    /// </summary>
    public static class ByteArrayExtension
    {
        public static ushort ReadUInt16(this byte[] data, int offset)
        {
            return (ushort)(data[offset] | (data[offset + 1] << 8));
        }

        public static void WriteUInt16(this byte[] data, int offset, ushort value)
        {
            data[offset] = (byte)value;
            data[offset + 1] = (byte)(value >> 8);
        }
    }
}
