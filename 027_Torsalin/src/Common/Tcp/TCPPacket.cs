using Torsalin.Common.Querying;
using Torsalin.Common.Security;
using System;
using System.Linq;
using System.Security.Cryptography;
using System.IO.Compression;
using System.Runtime.Serialization;

namespace Torsalin.Common.Tcp
{
    /// <summary>
    /// Facilitates a mechanism to build and encrypt data to send to a receiver via either the TCP or UDP protocol.
    /// Functionality is provided in this class to show a auto-expire date for when to throw the packets data out,
    /// this leaves the receiver to resort to alternative forms of getting the data that was not received.
    /// </summary>
    public class TCPPacket : DataContractMessage
    {
        #region Private Fields

        /// <summary>
        /// The number of times this packet has been sent
        /// </summary>
        private int countOfSent = 0;

        /// <summary>
        /// Denotes this packet can be encrypted or not
        /// </summary>
        private bool isCommandMode = true;

        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public TCPPacket() : base()
        { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="to">The receiver to whom to send the data to</param>
        /// <param name="from">The sender of the data</param>
        /// <param name="subject">The subject of this packet</param>
        /// <param name="obj">The data to send in transmission</param>
        public TCPPacket(string to, string from, string subject, object obj) : base(to, from, subject, obj)
        { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="to">The receiver to whom to send the data to</param>
        /// <param name="from">The sender of the data</param>
        /// <param name="subject">The subject of this packet</param>
        /// <param name="obj">The data to send in transmission</param>
        /// <param name="ttl">The time that this data is considered expired and should be discarded</param>
        public TCPPacket(string to, string from, string subject, object obj, DateTime ttl) : base(to, from, subject, obj, ttl)
        { }
        #endregion

        #region Public Properties

        /// <summary>
        /// The number of times this packet has been sent
        /// </summary>
        [DataMember]
        public int SendCount
        {
            get
            {
                // Serialized as a data member, so the count goes along with the packet when it is
                // transmitted.
                return countOfSent;
            }
            set
            {
                countOfSent = value;
            }
        }

        /// <summary>
        /// Whether data and commands are sent from the server to the clients and vice versa 
        /// </summary>
        [DataMember]
        public bool IsCommandMode
        {
            get
            {
                // Starts as true for new packets; being a data member, the value sent is the one
                // the receiver reads.
                return isCommandMode;
            }
            set
            {
                isCommandMode = value;
            }
        }
       
        /// <summary>
        /// When the packet was queued for sending; kept on this side only
        /// </summary>
        public DateTime EnqueueTime { get; set; }

        /// <summary>
        /// The bytes sent in transmission: the packet's body
        /// </summary>
        public byte[] PacketData
        {
            get { return MessageBody as byte[]; }
        }

        #endregion
    }
}
