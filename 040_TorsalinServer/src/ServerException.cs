/*
 * Server-side exception derived from TorsalinException and marked serializable. It adds a settable
 * FaultReason string property to what the base exception carries.
 */
using System;
using System.Runtime.Serialization;
using Torsalin.Exceptions;

namespace Torsalin.Server {
    /// <summary>
    ///  Class ServerException extends TorsalinException
    ///  
    ///  <para>Description: Исключительная ситуация сервера</para>
    /// </summary>
    [Serializable]
    public class ServerException : TorsalinException {
        public string FaultReason {
            get;
            set;
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context) {
            
        }
    }
}
