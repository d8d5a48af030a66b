using System.Configuration;

namespace Torsalin.Server.Services.Context
{
    /// <summary>
    /// Buffer settings of the context factory, read from the server's appSettings (empty when absent).
    /// </summary>
    internal sealed class Settings
    {
        public static readonly Settings Default = new Settings();

        public string MaxBufferSize
        {
            get { return ConfigurationManager.AppSettings["MaxBufferSize"]; }
        }

        public string FlushInterval
        {
            get { return ConfigurationManager.AppSettings["FlushInterval"]; }
        }
    }
}
