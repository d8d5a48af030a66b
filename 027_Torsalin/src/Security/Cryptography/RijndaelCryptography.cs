using System.Security.Cryptography;

namespace Torsalin.Security.Cryptography
{
    /// <summary>
    /// Implements ICryptography and IDisposable, so owners should dispose each instance when done
    /// with it.
    /// </summary>
    public class RijndaelCryptography: Interfaces.Security.Cryptography.ICryptography, System.IDisposable
    {
        private SymmetricAlgorithm alorithm;
        public RijndaelCryptography()
        {
            // A fresh random key and initial vector are made here; set Key/InitialVector to use others.
            alorithm = Rijndael.Create();
        }

        /// <summary>
        /// Null gives null.
        /// </summary>
        public byte[] Encode(byte[] data)
        {
            if (data == null)
                return null;
            using (ICryptoTransform encryptor = alorithm.CreateEncryptor())
                return encryptor.TransformFinalBlock(data, 0, data.Length);
        }

        public byte[] Decode(byte[] data)
        {
            if (data == null)
                return null;
            using (ICryptoTransform decryptor = alorithm.CreateDecryptor())
                return decryptor.TransformFinalBlock(data, 0, data.Length);
        }

        public void ReGenerateKey()
        {
            alorithm.GenerateKey();
        }

        public void ReGenerateIV()
        {
            alorithm.GenerateIV();
        }

        /// <summary>
        /// The initial vector must be one block long.
        /// </summary>
        private void CheckIVLength()
        {
            if (alorithm.IV.Length * 8 != alorithm.BlockSize)
                throw new CryptographicException("Длина цепочки инициализации не равна размеру блока (" + alorithm.BlockSize + " бит).");
        }

        /// <summary>
        /// Key size in bits (128, 192 or 256); setting it makes a new key.
        /// </summary>
        public int KeyLength
        {
            set
            {
                alorithm.KeySize = value;
            }
            get
            {
                return alorithm.KeySize;
            }
        }

        /// <summary>
        /// Initial vector (block) size in bits; setting it makes a new initial vector.
        /// </summary>
        public int IVLength
        {
            set
            {
                alorithm.BlockSize = value;
                alorithm.GenerateIV();
            }
            get
            {
                return alorithm.BlockSize;
            }
        }

        public byte[] Key
        {
            set
            {
                alorithm.Key = value;
            }
            get
            {
                return alorithm.Key;
            }
        }

        public byte[] InitialVector
        {
            set
            {
                alorithm.IV = value;
                CheckIVLength();
            }
            get
            {
                return alorithm.IV;
            }
        }

        /// <summary>
        /// Write encrypts into BaseStream, Read decrypts from it. With IncludeIV the initial vector
        /// goes plain before the data: written first when encrypting, read first when decrypting.
        /// </summary>
        public CryptoStream GetCryptoStream(System.IO.Stream BaseStream, CryptoStreamMode Mode, bool IncludeIV)
        {
            if (Mode == CryptoStreamMode.Write)
            {
                if (IncludeIV)
                    BaseStream.Write(alorithm.IV, 0, alorithm.IV.Length);
                return new CryptoStream(BaseStream, alorithm.CreateEncryptor(), CryptoStreamMode.Write);
            }
            if (IncludeIV)
            {
                byte[] iv = new byte[alorithm.BlockSize / 8];
                int read = 0, n;
                while (read < iv.Length && (n = BaseStream.Read(iv, read, iv.Length - read)) > 0)
                    read += n;
                if (read < iv.Length)
                    throw new CryptographicException("Поток короче цепочки инициализации.");
                alorithm.IV = iv;
            }
            return new CryptoStream(BaseStream, alorithm.CreateDecryptor(), CryptoStreamMode.Read);
        }

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        private bool _disposed;

        /// <summary>
        /// Virtual so that derived classes can release their own resources through the same dispose
        /// path.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
                return;
            if (disposing)
                alorithm.Clear();
            _disposed = true;
        }


    }
}
