/*
 * Finds a connection string in the "MDM agent" entry of the application config. If that entry is
 * missing or doesn't begin with "Data Source", it reads the first line of a connectStr.ini file
 * instead and decrypts it. To decrypt, the text is Base64-decoded and then run through TripleDES,
 * with the key and IV derived from MD5 hashes of the password and salt.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Torsalin.Interfaces.Environment;
using System.Configuration;
using Torsalin.Exceptions;

namespace Torsalin.Environment
{
    public class IniConnectionStringsManager : Torsalin.Interfaces.Environment.IConnectionStringsManager
    {
        public string GetConnectionString()
        {
            string result = null;

            try
            {
                // A missing entry makes the indexer return null, so reading ConnectionString
                // throws; the catch leaves result null.
                result = ConfigurationManager.ConnectionStrings["MDM agent"].ConnectionString;
            }
            catch
            {
            }

            // A value not starting with "Data Source" is taken to be encrypted text and decoded
            // below.
            if (result == null || !result.StartsWith("Data Source"))
            {
                // The relative paths resolve against the current working directory; the second
                // path is tried only when the first is absent.
                if (File.Exists("connectStr.ini"))
                {
                    using (StreamReader sr = new StreamReader(File.OpenRead("connectStr.ini")))
                    {
                        // The loop exits after one pass, so only the first line is read; on an
                        // empty file result keeps its earlier value.
                        while (sr.Peek() > -1)
                        {
                            result = sr.ReadLine();
                            break;
                        }
                    }
                }
                else
                {
                    using (StreamReader sr = new StreamReader(File.OpenRead(@"..\Wrappers\connectStr.ini")))
                    {
                        while (sr.Peek() > -1)
                        {
                            result = sr.ReadLine();
                            break;
                        }
                    }
                }
                result = DecodeStringWithBase64(result, "<decryption-password>");
            }

            return result;
        }

        public static String DecodeBytes(byte[] Bytes, String Pwd, String salt)
        {
            TripleDESCryptoServiceProvider des = new TripleDESCryptoServiceProvider();

            // get MD5 hash of password

            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();

            // MD5 yields 16 bytes, which is a valid two-key TripleDES key length.
            des.Key = md5.ComputeHash(Encoding.ASCII.GetBytes(Pwd));

            byte[] saltHash = md5.ComputeHash(Encoding.ASCII.GetBytes(salt));
            // BlockSize is 64 bits, so iv is 8 bytes, copied from the first 8 of the 16-byte salt
            // hash.
            byte[] iv = new byte[des.BlockSize / 8];
            Array.Copy(saltHash, 0, iv, 0, iv.Length);
            des.IV = iv;

            // The decryptor uses the provider defaults, CBC mode with PKCS7 padding, and the
            // plaintext bytes are read as ASCII.
            return Encoding.ASCII.GetString(des.CreateDecryptor().TransformFinalBlock(Bytes, 0, Bytes.Length));
        }

        public static String DecodeStringWithBase64(String Text, String Pwd)
        {
            // The password is also passed as the salt, so the IV comes from the same password.
            return DecodeBytes(System.Convert.FromBase64String(Text), Pwd,
                        Pwd);
        }
    }
}
