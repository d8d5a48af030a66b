/*
 * Carries a network message as a header plus a body and serializes both as data contracts. The
 * KnownType attributes let the body hold a TCP packet, a typed object or a data-contract message.
 */
using Torsalin.Common;
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;

namespace Torsalin.Common.Querying
{
    [KnownType(typeof(Tcp.TCPPacket))]
	[KnownType(typeof(TypedObject))]
    [KnownType(typeof(DataContractMessage))]
    [DataContract]
    [RegisterAsKnownType]
    public class DataMessage
    {
        DataMessageHeader messageHeader;
        [DataMember]
        protected Object messageBody;
        /// <summary>
        /// This field is not a data member, so it never crosses the wire; when it is non-null it
        /// replaces the body that MessageBody returns.
        /// </summary>
        protected Object securityObject = default(object);

        /// <summary>
        /// Хранит сообщение в обертке <see cref="DataMessageHeader"/>
        /// </summary>
        [DataMember]
        public DataMessageHeader MessageHeader
        {
            get { return messageHeader; }
            set { messageHeader = value; }
        }

        /// <summary>
        /// Хранит непосредственно тип сообщения 
        /// </summary>
        public virtual Object MessageBody
        {
            get
            {
                // The setter writes only messageBody, so once SecurityObject is set, reading
                // MessageBody no longer returns the value just assigned.
                return (this.securityObject == default(Object))?this.messageBody:this.securityObject;
            }
            set
            {
                this.messageBody = value;
            }
        }

        public virtual object SecurityObject
        {
            get
            {
                return this.securityObject;
            }
            set
            {
                this.securityObject = value;
            }
        }

        /// <summary>
        /// Serializes the runtime type, so members of subclasses are included, and decodes the JSON
        /// bytes as UTF-8.
        /// </summary>
        public override string ToString()
        {
            using (var stream = new MemoryStream())
            {
                (new DataContractJsonSerializer(this.GetType())).WriteObject(stream, this);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }
    }
}
