// Stand-in for the licence-key library (GuardLicenseData: the licence file's format and cipher, and the
// hardware-id coding), which nothing in this tree supplies. It makes and accepts no licence: every check
// refuses, nothing is decrypted and no licence text is produced.
using System;

namespace Torsalin.Common.GuardLicense
{
    /// <summary>
    /// Лицензионные данные ключа: зашифрованный текст (EncData) и расшифрованные данные (DecData).
    /// </summary>
    public class GuardLicenseData
    {
        private const string NoLicenseLibrary = "Библиотеки лицензионных ключей нет: ключ не может быть проверен.";

        public string EncData { get; private set; }

        /// <summary>
        /// Расшифрованные данные; пусто, пока ключ не проверен (здесь - всегда).
        /// </summary>
        public byte[] DecData { get; private set; }

        public GuardLicenseData(string licenseText)
        {
            EncData = licenseText ?? "";
        }

        public GuardLicenseData(byte[] data)
        {
            EncData = "";
        }

        public void Check()
        {
            throw new InvalidOperationException(NoLicenseLibrary);
        }

        public void Check(byte[] provider)
        {
            throw new InvalidOperationException(NoLicenseLibrary);
        }

        public byte[] ToLicenseString()
        {
            throw new InvalidOperationException(NoLicenseLibrary);
        }
    }

    public static class GuardLicenseExtensions
    {
        /// <summary>
        /// Идентификатор оборудования из данных ключа; без библиотеки ключей - null.
        /// </summary>
        public static string ConvertToHardwareId(this byte[] data, byte[] provider = null)
        {
            return null;
        }
    }
}
