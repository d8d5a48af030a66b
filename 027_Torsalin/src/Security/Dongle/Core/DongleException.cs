using System;

namespace Torsalin.Security.Dongle.Core
{
    /// <summary>
    /// Устройство, на котором хранится ключ защиты.
    /// </summary>
    public enum DongleDevice
    {
        /// <summary>
        /// файл ключа
        /// </summary>
        File
    }

    /// <summary>
    /// Ошибка ключа защиты: текст ошибки ключа, код и устройство.
    /// </summary>
    [Serializable]
    public class DongleException : Exception
    {
        public string DongleError { get; private set; }

        public string Code { get; private set; }

        public DongleDevice Device { get; private set; }

        public DongleException(string message, string dongleError, string code, DongleDevice device)
            : base(message)
        {
            DongleError = dongleError;
            Code = code;
            Device = device;
        }
    }
}
