/*
 * A serializable TorsalinException subtype that adds no members. Its constructors pass straight to
 * the base, and the last one is the constructor runtime serialization calls to rebuild it.
 */
using System;
using System.Runtime.Serialization;
using Torsalin.Exceptions;

namespace Priravo.Server.Linking.Model
{
    [Serializable()]
    public class ParserCriticalException : TorsalinException
    {
        public ParserCriticalException(string message) : base(message) { }
        public ParserCriticalException(string message, Exception innerEx) : base(message, innerEx) { }
        public ParserCriticalException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
