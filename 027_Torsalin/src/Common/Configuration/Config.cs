using System;
using System.Configuration;
using System.Reflection;

namespace Torsalin.Common.Configuration
{
    /// <summary>
    /// Settings shared by the common core, read once from the appSettings of the running program
    /// (keys of the same names); a missing or unreadable key gives the default.
    /// </summary>
    public static class Config
    {
        public static readonly bool? EnableTransmissionLogging = Read("EnableTransmissionLogging", false);

        public static readonly bool? EnableThreadPoolLogging = Read("EnableThreadPoolLogging", false);

        /// <summary>
        /// How many times a TCP packet is sent before it expires.
        /// </summary>
        public static readonly int TransmitRetryCount = Read("TransmitRetryCount", 3);

        /// <summary>
        /// Seconds to wait for an acknowledgement before a packet is sent again.
        /// </summary>
        public static readonly int TransmitRetrySeconds = Read("TransmitRetrySeconds", 30);

        /// <summary>
        /// Id of the user the server acts as.
        /// </summary>
        public static readonly Guid ServerUserId = Read("ServerUserId", Guid.Empty);

        public static string CurrentApplicationName
        {
            get { return (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).GetName().Name; }
        }

        public static string CurrentApplicationVersion
        {
            get { return (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).GetName().Version.ToString(); }
        }

        private static T Read<T>(string key, T defaultValue)
        {
            try
            {
                string value = ConfigurationManager.AppSettings[key];
                if (string.IsNullOrEmpty(value))
                    return defaultValue;
                if (typeof(T) == typeof(Guid))
                    return (T)(object)new Guid(value);
                return (T)Convert.ChangeType(value, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }
    }
}
