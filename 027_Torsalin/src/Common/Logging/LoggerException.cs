/*
 * Exception type the parser throws for configuration errors. The two-argument constructor keeps
 * the underlying failure as InnerException. The protected constructor supports deserialization.
 */
using System;

namespace Torsalin.Common.Logging
{
    [Serializable]
    public partial class LoggerException : Exception
    {
        public LoggerException(string message)
            : base(message)
        {
        }

        public LoggerException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected LoggerException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }
}
