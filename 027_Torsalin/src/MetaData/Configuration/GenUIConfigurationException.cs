/*
 * Exception type for configuration errors; it adds no state to TorsalinException and only passes
 * the message, inner exception or serialization data on to the base constructors.
 */
using System;
using System.Runtime.CompilerServices;
using Torsalin.Exceptions;

namespace Torsalin.MetaData.Configuration
{
    [Serializable]
    public class GenUIConfigurationException : TorsalinException
    {
        public GenUIConfigurationException()
        {
        }

        public GenUIConfigurationException(string message)
            : base(message)
        {
        }

        public GenUIConfigurationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Lets the runtime rebuild the exception from SerializationInfo when it crosses a
        /// serialization boundary.
        /// </summary>
        protected GenUIConfigurationException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }
}
