using System;

namespace Torsalin.Common.Management
{
    /// <summary>
    /// Thrown on the client when a management operation fails.
    /// </summary>
    [Serializable]
    public class ManagementException : Exception
    {
        public ManagementException(string message)
            : base(message)
        {
        }

        public ManagementException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected ManagementException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }
}
