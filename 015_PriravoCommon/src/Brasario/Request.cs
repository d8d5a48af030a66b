/*
 * Base request carrying user, password and address through data-contract serialization, with a
 * helper that percent-encodes strings for URIs.
 */
using System;
using System.Runtime.Serialization;
using System.Text;

namespace Priravo.Common.Brasario
{
    /// <summary>
    /// KnownType lets the four derived requests be serialized and deserialized wherever a Request
    /// is declared.
    /// </summary>
    [DataContract]
    [KnownType(typeof(GetFiresRequest))]
    [KnownType(typeof(GetCamsRequest))]
    [KnownType(typeof(GetRegionsRequest))]
    [KnownType(typeof(GetPdosRequest))]
    public class Request
    {
        string sx;
        string sy;
        string sz;

        [DataMember]
        public string BrasarioUser { get; set; }

        [DataMember]
        public string BrasarioPassword { get; set; }

        [DataMember]
        public string BrasarioAddress { get; set; }
        static readonly string[] UriRfc3986CharsToEscape = new[] { "!", "*", "'", "(", ")" };
        /// <summary>
        /// After Uri.EscapeDataString, any remaining !, *, ', ( or ) is replaced with its %XX form
        /// from Uri.HexEscape, so "a(b)" ends as "a%28b%29"; a null value throws.
        /// </summary>
        public static string EscapeUriDataStringRfc3986(string value)
        {
            StringBuilder stringBuilder = new StringBuilder(Uri.EscapeDataString(value));
            foreach (string subString in UriRfc3986CharsToEscape)
            {
                stringBuilder.Replace(subString, Uri.HexEscape(subString[0]));
            }
            return stringBuilder.ToString();
        }
    }
}
