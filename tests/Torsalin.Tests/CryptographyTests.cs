using System.IO;
using System.Security.Cryptography;
using System.Text;
using Torsalin.Security.Cryptography;
using Xunit;

namespace Torsalin.Tests
{
    public class CryptographyTests
    {
        [Fact]
        public void StreamWithInitialVectorIsDecodedByAnotherInstanceWithTheKey()
        {
            byte[] plain = Encoding.UTF8.GetBytes("Секретные данные пожара №42");
            using (var sender = new RijndaelCryptography())
            using (var receiver = new RijndaelCryptography { Key = sender.Key })
            {
                Assert.NotEqual(plain, sender.Encode(plain));
                Assert.Equal(plain, sender.Decode(sender.Encode(plain)));

                var buffer = new MemoryStream();
                using (var writer = sender.GetCryptoStream(buffer, CryptoStreamMode.Write, true))
                    writer.Write(plain, 0, plain.Length);

                var result = new MemoryStream();
                using (var reader = receiver.GetCryptoStream(new MemoryStream(buffer.ToArray()), CryptoStreamMode.Read, true))
                    reader.CopyTo(result);
                Assert.Equal(plain, result.ToArray());
                Assert.Throws<CryptographicException>(() => receiver.InitialVector = new byte[8]);
            }
        }
    }
}
