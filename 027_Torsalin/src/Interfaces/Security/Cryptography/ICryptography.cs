using System.Data.SqlTypes;
using System.IO;
using System.Security.Cryptography;

namespace Torsalin.Interfaces.Security.Cryptography
{
    /// <summary>
    /// Криптографический сервис.
    /// используется для криптографического преобразования, основанного на определенном алгоритме криптографии. 
    /// </summary>
    public interface ICryptography
    {
        /// <summary>
        /// Размер ключа используемый для зашифровывания
        /// </summary>
        int KeyLength { get; set; }

        /// <summary>
        /// Размер цепочки инициализации
        /// </summary>
        int IVLength { get; set; }

        /// <summary>
        /// Массив байт ключа для зашифровывания
        /// </summary>
        byte[] Key { get; set; }

        /// <summary>
        /// Массив байт цепочки инициализации 
        /// </summary>
        byte[] InitialVector { get; set; }

        /// <summary>
        /// Зашифровать массив байт
        /// </summary>
        /// <param name="data">массив зашифровываемых байт</param>
        /// <returns>массив зашифрованных байт</returns>
        byte[] Encode(byte[] data);

        /// <summary>
        /// Расшифровать массив байт
        /// </summary>
        /// <param name="data">массив расшифровываемых байт</param>
        /// <returns>массив расшифрованных байт</returns>
        byte[] Decode(byte[] data);

        /// <summary>
        /// Сгенерировать заново ключ зашифровывания
        /// </summary>
        void ReGenerateKey();

        /// <summary>
        /// Сгенерировать заново цепочку инициализации
        /// </summary>
        void ReGenerateIV();

        /// <summary>
        /// Получить CryptoStream  потому как использование CryptoStreams подразумевает многоуровневое использование потоков
        /// </summary>
        /// <param name="BaseStream">Собственно поток</param>
        /// <param name="Mode">Режим указывает,шифровать или декодровать текущий поток</param>
        /// <param name="IncludeIV">Включить ли цепочку инициализации</param>
        /// <returns>CryptoStream</returns>
        CryptoStream GetCryptoStream(Stream BaseStream, CryptoStreamMode Mode, bool IncludeIV);
    }
}
