using System;

namespace Torsalin.Common.Logging
{
    [Serializable]
    public partial class LoggerException : Exception
    {
    }
}
