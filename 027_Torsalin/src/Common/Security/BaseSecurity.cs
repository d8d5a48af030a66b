/*
 * Encrypts a string with AES in CBC mode, using a key derived from a password and salt, and
 * decrypts the result back. EncodeString outputs a random 16-byte IV followed by the ciphertext.
 * DecodeBytes reads that IV from the front, so both methods need the same password, salt and byte
 * layout.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.IO;
using System.IO.Compression;
using Microsoft.Win32;
using System.Runtime.CompilerServices;

namespace Torsalin.Common.Security
{
    public static class BaseSecurity
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Byte[] EncodeString(String Text, String Pwd, String Salt)
        {
            Byte[] b = null;
            // The salt is turned into UTF-8 bytes and used for PBKDF2 with 1000 iterations.
            // DecodeBytes must match both the encoding and the count, or decryption fails.
            var key = new Rfc2898DeriveBytes(Pwd, ByteHelper.UTF8Encoding.GetBytes(Salt), 1000);
            //其中salt 是用于散列口令的bytes,1000代表口令要散列迭代的次数

            using (var aes = new AesManaged())
            {
                // AesManaged defaults to a 256-bit key, so 32 bytes are drawn from the derived key
                // stream.
                aes.Key = key.GetBytes(aes.KeySize / 8);
                aes.Mode = CipherMode.CBC;
                // A new random IV on each call makes the same text encrypt differently every time;
                // the IV is saved as the first 16 bytes of the output.
                aes.GenerateIV();
                byte[] headTag = new byte[16];
                aes.IV.CopyTo(headTag, 0);

                ICryptoTransform encryptor = aes.CreateEncryptor(aes.Key, aes.IV);

                using (var ms = new MemoryStream())
                {
                    ms.Write(headTag, 0, 16);
                    using (var cs = new CryptoStream(ms, encryptor, CryptoStreamMode.Write))
                    {
                        using (var sw = new StreamWriter(cs))
                        {
                            sw.Write(Text);
                        }
                    }
                    // ToArray is read after the writers close, because disposing the StreamWriter
                    // flushes the last padded block. For example, "abc" is 3 UTF-8 bytes, which
                    // pads to one 16-byte block, giving 32 bytes in total.
                    b = ms.ToArray();
                }
            }
            return b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static String DecodeBytes(byte[] Bytes, String Pwd, String salt)
        {
            String result = "";
            var key = new Rfc2898DeriveBytes(Pwd, ByteHelper.UTF8Encoding.GetBytes(salt), 1000);
            //其中salt 是用于散列口令的bytes,1000代表口令要散列迭代的次数

            using (var aes = new AesManaged())
            {
                aes.Key = key.GetBytes(aes.KeySize / 8);
                aes.Mode = CipherMode.CBC;
                byte[] IV = new byte[16];
                // Input shorter than 16 bytes makes Array.Copy throw. Everything after the IV is
                // treated as ciphertext.
                Array.Copy(Bytes, IV, 16);
                aes.IV = IV;
                var decryptor = aes.CreateDecryptor(aes.Key, aes.IV);

                using (var ms = new MemoryStream(Bytes, 16, Bytes.Length - 16))
                {
                    using (var cs = new CryptoStream(ms, decryptor, CryptoStreamMode.Read))
                    {
                        using (var sr = new StreamReader(cs))
                        {
                            result = sr.ReadToEnd();
                        }
                    }
                }
            }
            return result;
        }
    }
}
