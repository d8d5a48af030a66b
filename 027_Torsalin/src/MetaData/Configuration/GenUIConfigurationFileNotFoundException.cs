using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Torsalin.Exceptions;

namespace Torsalin.MetaData.Configuration
{
    /// <summary>
    /// Serializable so it can cross application domain or remoting boundaries; the protected
    /// serialization constructor must stay for that to work.
    /// </summary>
    [Serializable()]
    public class GenUIConfigurationFileNotFoundException : GenUIConfigurationException
    {
        public GenUIConfigurationFileNotFoundException()
            : base()
        {
        }

        public GenUIConfigurationFileNotFoundException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Both inner exception overloads pass straight to the base class; this one is chosen
        /// whenever the inner error is a TorsalinException.
        /// </summary>
        public GenUIConfigurationFileNotFoundException(string message, TorsalinException innerEx)
            : base(message, innerEx)
        {
        }

        public GenUIConfigurationFileNotFoundException(string message, Exception innerEx)
            : base(message, innerEx)
        {
        }

        /// <summary>
        /// Used only during deserialization and adds no fields of its own, so the base class
        /// restores all the state.
        /// </summary>
        protected GenUIConfigurationFileNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
