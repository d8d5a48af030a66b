using System;
using System.Security.Cryptography.X509Certificates;
using Torsalin.Common;

namespace Torsalin.Server.Configuration
{
    /// <summary>
    /// Исключение при работе с конфигурацией входных данных службы.
    /// </summary>
    [Serializable]
    public class ConfigurationException : Exception
    {
    }
}
