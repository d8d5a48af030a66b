/*
 * Serves as the base for the application's own exceptions. It is serializable, its constructors
 * pass straight to System.Exception, and it adds a settable start time for the failed operation.
 */
using System;
using System.Runtime.Serialization;

namespace Torsalin.Exceptions
{
    [Serializable]
    public class TorsalinException : System.Exception
    {
        public TorsalinException()
        {
        }

        /// <summary>
        /// Start time of the operation that failed.
        /// </summary>
        public DateTime BeginTimeOfOperation { get; set; }

        public TorsalinException(string message)
            : base(message)
        {
        }

        public TorsalinException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected TorsalinException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
