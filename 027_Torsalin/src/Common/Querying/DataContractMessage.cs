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
            this.ObjectBody = TypedObject.Construct(obj);            
        }

        /// <summary>
        /// The body is held as a TypedObject. Setting it wraps the value through Construct, and
        /// reading it unwraps through GetTypedObject.
        /// </summary>
        public sealed override object MessageBody
        {
            get
            {
                return ObjectBody.GetTypedObject();
            }
            set
            {
                ObjectBody = TypedObject.Construct(value);
            }
        }
    }
}
