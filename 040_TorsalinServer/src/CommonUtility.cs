using System;
using System.Text;

namespace Torsalin.Server {
 /// <summary>
 /// Byte helpers of the server's channels.
 /// </summary>
 public static class CommonUtility {

  /// <summary>
  /// Bytes as upper-case hex, two characters a byte.
  /// </summary>
  public static string ByteArrayToHexString(byte[] data) {
   if (data == null)
    return string.Empty;

   StringBuilder sb = new StringBuilder(data.Length * 2);
   foreach (byte b in data)
    sb.Append(b.ToString("X2"));
   return sb.ToString();
  }

  /// <summary>
  /// Little-endian unsigned 32-bit value at the offset.
  /// </summary>
  public static uint FastBytesToUInt32(byte[] data, int offset) {
   return BitConverter.ToUInt32(data, offset);
  }

  /// <summary>
  /// Little-endian signed 32-bit value at the offset.
  /// </summary>
  public static int FastGetInt32(byte[] data, int offset) {
   return BitConverter.ToInt32(data, offset);
  }
 }
}
