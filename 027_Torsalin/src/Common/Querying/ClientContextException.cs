using System;
using Torsalin.Exceptions;

namespace Torsalin.Common.Querying
{
    /// <summary>
    /// Serializable so it can cross application-domain or serialization boundaries.
    /// </summary>
    [Serializable]
    public class ClientContextException : UIException
    {
        public ClientContextException()
        {
        }

        public ClientContextException(string message)
            : base(message)
        {
        }

        // A fault reported by the server for this context.
        public ClientContextException(ServerContextFault fault, ClientContext context)
            : base(fault.Message)
        {
        }

        // The tracking state of the object the failed call worked on.
        public object State { get; set; }

        public ClientContextException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected ClientContextException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }
}
