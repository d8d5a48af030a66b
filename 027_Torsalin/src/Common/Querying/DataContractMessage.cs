using System;
using System.Linq;
using System.Runtime.Serialization;
using Torsalin.Common.Tcp;

namespace Torsalin.Common.Querying
{
    /// <summary>
    /// Known types let the data contract serializer accept TCPPacket and TypedObject instances
    /// where a less specific type is declared.
    /// </summary>
    [KnownType(typeof(TCPPacket))]
    [RegisterAsKnownType]
    [DataContract]
    [KnownType(typeof(TypedObject))]
    public class DataContractMessage : DataMessage
    {
        public DataContractMessage()
            : base()
        {
        }

        public DataContractMessage(string to, string from, string subject, object obj)
        {
            this.ToHandlerAddress = to;
            this.FromHandlerAddress = from;
            this.Subject = subject;            
            this.ObjectBody = new TypedObject(obj);            
        }

        /// <param name="ttl">The time after which the message is expired and should be discarded</param>
        public DataContractMessage(string to, string from, string subject, object obj, DateTime ttl)
            : this(to, from, subject, obj)
        {
            this.TimeToLive = ttl;
        }

        /// <summary>
        /// The addresses and subject are kept in the message header.
        /// </summary>
        public string ToHandlerAddress
        {
            get { return Header.MessageTo; }
            set { Header.MessageTo = value; }
        }

        public string FromHandlerAddress
        {
            get { return Header.MessageFrom; }
            set { Header.MessageFrom = value; }
        }

        public string Subject
        {
            get { return Header.MessageSubject; }
            set { Header.MessageSubject = value; }
        }

        [DataMember]
        public TypedObject ObjectBody { get; set; }

        [DataMember]
        public DateTime? TimeToLive { get; set; }

        private DataMessageHeader Header
        {
            get { return MessageHeader ?? (MessageHeader = new DataMessageHeader()); }
        }

        /// <summary>
        /// The body is held as a TypedObject. Setting it wraps the value, and reading it unwraps
        /// the TypedObject's Value.
        /// </summary>
        public sealed override object MessageBody
        {
            get
            {
                return ObjectBody == null ? null : ObjectBody.Value;
            }
            set
            {
                ObjectBody = new TypedObject(value);
            }
        }
    }
}
