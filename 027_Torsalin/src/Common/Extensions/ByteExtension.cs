/*
 * Byte array extensions that turn each byte into text, as a decimal number or two lowercase hex
 * digits, joined with no separator.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text;

namespace Torsalin.Common.Extensions
{
    public static class ByteExtension
    {
        public static string ToDecimalString(this Byte[] source)
        {
            var builder = new StringBuilder();

            // With no separator, lengths vary: {1, 23} and {12, 3} both give "123".
            foreach (Byte b in source)
                builder.AppendFormat("{0}", b);

            return builder.ToString();
        }

        public static string ToHexString(this Byte[] source)
        {
            var hex = new StringBuilder(source.Length * 2);

            // Each byte gives exactly two digits, so {10, 255} gives "0aff".
            foreach (Byte b in source)
                hex.AppendFormat("{0:x2}", b);

            return hex.ToString();
        }
    }
}
