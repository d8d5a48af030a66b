/*
 * A TorsalinException that carries a TorsalinRawTicketResultFull code describing why a transfer
 * failed. WcfDataChannelThread hands it to FailCallback. Overloads without a message pass null to
 * the base as the message.
 */
using System;
using System.Runtime.Serialization;
using Torsalin.Exceptions;

namespace Priravo.Server.Linking.Model
{
    [Serializable]
    public class LinkingTransferException : TorsalinException, ISerializable
    {
        public TorsalinRawTicketResultFull Result { get; set; }

        public LinkingTransferException(TorsalinRawTicketResultFull Result) : base(null)
        {
            this.Result = Result;
        }
        /// <summary>
        /// Delegates to the four-argument overload with no inner exception, which already stores
        /// Result, so the assignment below repeats it.
        /// </summary>
        public LinkingTransferException(TorsalinRawTicketResultFull Result, string Message)
            : this(Result, null, Message)
        {
            this.Result = Result;
        }
        
        public LinkingTransferException(TorsalinRawTicketResultFull Result, Exception inner) : base(null, inner)
        {
            this.Result = Result;
        }
        public LinkingTransferException(TorsalinRawTicketResultFull Result, Exception inner, string Message)
            : base(Message, inner)
        {
            this.Result = Result;
        }

         public LinkingTransferException()
            : base(null)
        { }

         // сериализация
         public override void GetObjectData(SerializationInfo info, StreamingContext context)
         {
             base.GetObjectData(info, context);
         }
    }
}
