/*
 * Groups static helpers for making salts and for password-based encoding and decoding of strings,
 * byte ranges and Base64 text. As written, every method returns null whatever its arguments.
 */
namespace Torsalin.Security.Cryptography
{
    public class SpecialCoding
    {
        private static string LastGetSalt = null;
        /// <summary>
        /// Public static and not readonly, so any assignment changes it for the whole process.
        /// </summary>
        public static int SaltLength = 16;

        public static string GetNewSalt()
        {
            return null;
        }

        public static byte[] GetNewSaltBytes()
        {
            return null;

        }

        public static byte[] EncodeString(string Text, string Pwd)
        {
            return null;
        }

        public static string DecodeBytes(byte[] Bytes, string Pwd)
        {
            return null;
        }

        public static byte[] EncodeString(string Text, string Pwd, string Salt)
        {
            return null;
            
        }

        public static string EncodeStringWithBase64(string Text, string Pwd)
        {
            return null;
        }

        public static string DecodeStringWithBase64(string Text, string Pwd)
        {
            return null;
        }

        public static string DecodeBytes(byte[] Bytes, string Pwd, string salt)
        {
            return null;
        }

        /// <summary>
        /// Returns null for every range, EncText and StartSeq, including an empty or out-of-range
        /// span.
        /// </summary>
        public static byte[] DecodeBytesBytes(byte[] Bytes, int start, int Length, byte[] EncText, int StartSeq)
        {
            return null;
        }

        public static byte[] EncodeBytes(byte[] Bytes,
            int start, int Length, byte[] EncText, int StartSeq)
        {
            return null;
        }
    }
}
