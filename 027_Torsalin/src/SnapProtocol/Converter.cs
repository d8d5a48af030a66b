using System.Linq;
using System.Net;

namespace Torsalin.Common.Tools
{
    /// <summary>
    /// Преобразования адресов и байт SNAP-сети
    /// </summary>
    public static class Converter
    {
        /// <summary>
        /// IP адрес из числа (байты адреса в сетевом порядке, как их дает IPAddress.GetAddressBytes)
        /// </summary>
        public static IPAddress ToIPAddress(uint address)
        {
            return new IPAddress(address);
        }

        /// <summary>
        /// Байты в шестнадцатеричном виде через пробел, например "A5 0F 00"
        /// </summary>
        public static string ToHexStringWithSpaces(byte[] data)
        {
            return data == null ? string.Empty : string.Join(" ", data.Select(b => b.ToString("X2")));
        }
    }
}
