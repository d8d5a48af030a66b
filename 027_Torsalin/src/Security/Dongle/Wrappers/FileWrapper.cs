/*
 * Reads and writes license data stored in a file, for the dongle wrapper contract. ReadDongleData
 * turns FilePath into a local path and reads the bytes as UTF-8 text. It wraps that text in
 * GuardLicenseData, checks the shape of the encoded part, verifies it and returns the decoded
 * bytes. A file in the older format is rewritten through WriteDongleData and marked read-only. A
 * hardware id set through SetHardwareId feeds getDongleError, whose text goes into the
 * DongleException thrown when verification fails.
 */
using System;
using System.Text;
using Torsalin.Security.Dongle.Client;
using Torsalin.Security.Dongle.Core;
using Torsalin.Common.GuardLicense;
using System.Security.Cryptography;
using System.IO;

namespace Torsalin.Security.Dongle.Wrappers
{
    public class FileWrapper : IDongleWrapper
    {
        private string hardwareId = "";

        public Uri FilePath { get; private set; }
        
        public FileWrapper() { }

        public FileWrapper(string path)
        {
            FilePath = new System.Uri(path);
        }

        public void SetHardwareId(string hardwareId)
        {
            this.hardwareId = hardwareId ?? "";
        }

        public byte[] ReadDongleData()
        {
            // FilePath must already be set; the parameterless constructor leaves it null. A Uri
            // with several segments is replaced by one built from the last segment alone.
            if (Uri.CheckSchemeName(FilePath.Scheme))
            {
                if (FilePath.Segments.Length > 1)
                    FilePath = new System.Uri(FilePath.Segments[FilePath.Segments.Length - 1]);
            }
            // A missing file gives null rather than an exception.
            if (!File.Exists(FilePath.AbsolutePath))
                return null;

            string sourceInfo;
            byte[] encryptInfoBytes = File.ReadAllBytes(FilePath.AbsolutePath);
            try
            {
                sourceInfo = new System.Text.UTF8Encoding().GetString(encryptInfoBytes).Trim();
            }
            catch
            {
                sourceInfo = encryptInfoBytes.ConvertToHardwareId();
            }
            if (sourceInfo == null)
                return null;
            var guardLicenseData = new GuardLicenseData(sourceInfo);
            int encDataLen = guardLicenseData.EncData.Length;
            // The encoded part must be 11 or 32 characters long with '-' at index 4, or null is
            // returned. For example, "ABCD-123456" passes and yields the prefix "ABCD-".
            if ((encDataLen != 11 && encDataLen != 32) || guardLicenseData.EncData[4] != '-')
                return null;
            string prefix = guardLicenseData.EncData.Substring(0, 5);

            // The older format has no further dash from index 6 onward, as in the 11-character
            // example.
            bool isLegacy = guardLicenseData.EncData.IndexOf('-', 6) == -1;

            try
            {
                guardLicenseData.Check();
            }
            catch (Exception e)
            {
                // The error text comes from the hardware id through getDongleError, and the code
                // is "P-" followed by the five-character prefix.
                throw new DongleException("Не удалось расшифровать ключ '" + FilePath.AbsolutePath + "': " + e.Message, getDongleError(prefix), "P-" + prefix, DongleDevice.File);
            }


            // Зашифрованные строки более старого формата. Их просто проверяем, декриптуем и пересохраняем в новом формате
            if (isLegacy)
            {
                // A failed rewrite is swallowed, so the license is still returned. Because written
                // files end up read-only, rewriting a file that is already read-only throws and
                // lands here.
                bool writeOk = true;
                try
                {
                    WriteDongleData(encryptInfoBytes, this.FilePath.AbsolutePath);
                }
                catch 
                {
                    writeOk = false;
                }

                if (writeOk)
                {
                    FileInfo fileInfo = new FileInfo(FilePath.AbsolutePath);
                    if (fileInfo.IsReadOnly == false)
                        fileInfo.Attributes = fileInfo.Attributes | FileAttributes.ReadOnly;
                }
            }

            return guardLicenseData.DecData;
        }

        [Obsolete("Use WriteDongleData(byte[] data, string path) instead.")]
        public void WriteDongleData(byte[] data)
        {
            if (FilePath != null)
                WriteDongleData(data, FilePath.AbsolutePath);
        }

        public void WriteDongleData(byte[] data, string path)
        {
            if (Uri.CheckSchemeName(path))
            {
                FilePath = new System.Uri(path);
                path = FilePath.AbsolutePath;
            }

            FileInfo fileInfo = new FileInfo(path);

            // The given bytes are encoded into license text and the file is overwritten.
            File.WriteAllBytes(path, new GuardLicenseData(data).ToLicenseString());

            // Once the file is read-only, a later write to the same path throws unless the
            // attribute is cleared first.
            if (fileInfo.IsReadOnly == false)
                fileInfo.Attributes = fileInfo.Attributes | FileAttributes.ReadOnly;
        }

        public bool Ping()
        {
            // A file needs no device to answer, so it always reports that it is reachable.
            return true;
        }

        public DongleType DongleType
        {
            get { return DongleType.File; }
        }

        public string GetDongleError()
        {
            return getDongleError("P-");
        }

        private string getDongleError(string prefix)
        {
            // Returns "" unless the hardware id starts with the given prefix. Otherwise the id is
            // verified and decoded with the provider key: a checksum failure gives a fixed
            // message, and success gives the decoded id without its prefix.
            if (hardwareId.StartsWith(prefix) == false)
                return "";

            byte[] provider = Encoding.UTF8.GetBytes("PROVIDER_KEY_PLACEHOLDER");
            var guardLicenseData = new GuardLicenseData(prefix + hardwareId.Substring(prefix.Length));
            try
            {
                guardLicenseData.Check(provider);
            }
            catch
            {
                return "Неверная контрольная сумма";
            }

            var decryptedHardwareId = guardLicenseData.DecData.ConvertToHardwareId(provider);

            return decryptedHardwareId != null ? decryptedHardwareId.Substring(prefix.Length) : "Не опознанная ошибка";
        }
    }
}
