/*
 * Turns a string into its MD5 digest written as 32 lowercase hex characters, two per byte through
 * {0:x2}. Encode hashes the system default code-page bytes, and EncodeX hashes the UTF-16
 * little-endian bytes and returns null for null input.
 */
using System.Text;
using System.Security.Cryptography;

namespace Torsalin.Security
{
	public static class MD5Cryptography
	{
		public static string Encode(string intput)
		{
			HashAlgorithm hasher = new MD5CryptoServiceProvider();
			byte[] data = hasher.ComputeHash(ASCIIEncoding.Default.GetBytes(intput));
			StringBuilder sb = new StringBuilder();
			foreach (byte x in data)
			{
				sb.AppendFormat("{0:x2}", x);
			}
			return sb.ToString();
		}
		public static string EncodeX(string intput)
		{
            if (intput == null) return null;
			HashAlgorithm hasher = new MD5CryptoServiceProvider();
			byte[] data = hasher.ComputeHash(ASCIIEncoding.Unicode.GetBytes(intput));
			StringBuilder sb = new StringBuilder();
			foreach (byte x in data)
			{
				sb.AppendFormat("{0:x2}", x);
			}
			return sb.ToString();
		}
	}
}
