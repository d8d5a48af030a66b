using System.Text;

namespace Torsalin.Common
{
    /// <summary>
    /// Encoding and checks for byte data.
    /// </summary>
    public static class ByteHelper
    {
        /// <summary>
        /// UTF-8 without a byte order mark.
        /// </summary>
        public static readonly Encoding UTF8Encoding = new UTF8Encoding(false);

        /// <summary>
        /// True for null, and with hasLength also for an array of length 0.
        /// </summary>
        public static bool IsNullOrEmpty(this byte[] data, bool hasLength = true)
        {
            return data == null || (hasLength && data.Length == 0);
        }
    }
}
