/*
 * Implements the ICryptography contract and IDisposable around a SymmetricAlgorithm field. As
 * written, Encode, Decode and GetCryptoStream return null, and KeyLength and IVLength read 0. Key
 * and InitialVector read null, and every setter, the regenerate methods and both Dispose overloads
 * take no action.
 */
using System.Security.Cryptography;

namespace Torsalin.Security.Cryptography
{
    public class RijndaelCryptography: Interfaces.Security.Cryptography.ICryptography, System.IDisposable
    {
        private SymmetricAlgorithm alorithm;
        public RijndaelCryptography()
        {
        }

        public byte[] Encode(byte[] data)
        {
            return null;

        }

        public byte[] Decode(byte[] data)
        {
            return null;
        }

        public void ReGenerateKey()
        {
        }

        public void ReGenerateIV()
        {
        }

        private void CheckIVLength()
        {
        }

        /// <summary>
        /// The setter discards its value and the getter returns 0, so a length written here cannot
        /// be read back.
        /// </summary>
        public int KeyLength
        {
            set
            {
            }
            get
            {
                return 0;
            }
        }

        public int IVLength
        {
            set
            {
            }
            get
            {
                return 0;
            }
        }

        public byte[] Key
        {
            set
            {
            }
            get
            {
                return null;
            }
        }

        public byte[] InitialVector
        {
            set
            {
            }
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Returns null for every base stream, mode and IncludeIV value, so callers get no stream
        /// to read or write.
        /// </summary>
        public CryptoStream GetCryptoStream(System.IO.Stream BaseStream, CryptoStreamMode Mode, bool IncludeIV)
        {
            return null;
        }

        public void Dispose()
        {
        }

        private bool _disposed;

        protected virtual void Dispose(bool disposing)
        {
        }


    }
}
