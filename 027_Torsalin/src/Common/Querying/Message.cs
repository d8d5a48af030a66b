/*
 * Carries a payload between queues as a data contract: only members marked as data members are
 * serialized, and the known types let the object-typed payload and the nested source message keep
 * their concrete types.
 */
using Torsalin.Exceptions;
using System;
using System.Runtime.Serialization;

namespace Torsalin.Common.Querying
{
    [DataContract]
    [KnownType(typeof(Message))]
    [KnownType(typeof(global::Torsalin.Snap.SnapRaw))]
    [KnownType(typeof(global::Torsalin.Exceptions.TorsalinException))]
    public class Message
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Branch { get; set; }

        /// <summary>
        /// Receivers of the message (e.g. the devices a SNAP packet goes to); not serialized.
        /// </summary>
        public object Destination { get; set; }

        [DataMember]
        public string DestinationQueueAbsoluteName { get; set; }

        /// <summary>
        /// This is declared as object, so a custom runtime type that is not among the known types
        /// listed on the class fails serialization.
        /// </summary>
        [DataMember]
        public object Data { get; set; }

        [DataMember]
        public Guid MUID { get; set; }

        [DataMember]
        public DateTime DateCreated { get; private set; }

        [DataMember]
        public int Iteration { get; set; }

        [DataMember]
        public Message Source { get; set; }

        [DataMember]
        private string exceptionMessage;

        public TorsalinException exception;
        /// <summary>
        /// This is not a data member, so it is lost in serialization; only the private message
        /// string is carried.
        /// </summary>
        public TorsalinException Exception { get; set; }


        public Message()
        {

        }

        public Message(object data)
        {
            Data = data;
        }
    }
}
