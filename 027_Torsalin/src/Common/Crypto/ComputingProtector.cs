using System;
using Torsalin.Common.Security;

namespace Torsalin.Common.Crypto
{
    /// <summary>
    /// Protects passwords kept with the settings: the text is encrypted by BaseSecurity and stored
    /// as Base64, so the same text can be read back wherever the settings are loaded.
    /// </summary>
    public static class ComputingProtector
    {
        private const string Pwd = "Torsalin.Common.Crypto.ComputingProtector";
        private const string Salt = "Torsalin.Settings";

        public static string Encode(string text)
        {
            return Convert.ToBase64String(BaseSecurity.EncodeString(text, Pwd, Salt));
        }

        public static string Decode(string encoded)
        {
            return BaseSecurity.DecodeBytes(Convert.FromBase64String(encoded), Pwd, Salt);
        }
    }
}
