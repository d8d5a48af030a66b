using System;

namespace Torsalin.Common.Udp
{
    /// <summary>
    /// Packet for sending by UDP protocol
    /// </summary>
    public class UDPDataPacket
    {
        public DateTime SendingTime;
        /// <summary>
        /// Starts at zero and changes only through IncrementTryCount and ResetTryCount; no upper
        /// limit is checked.
        /// </summary>
        private int tryCount;

        /// <summary>
        /// Fixed at construction; as a ushort it ranges from 0 to 65535.
        /// </summary>
        private readonly ushort number;
           

        /// <summary>
        /// Number of packet
        /// </summary>
        public ushort Number
        {
            get { return number; }
        }
        /// <summary>
        /// Try count of sending packet
        /// </summary>
        public int TryCount
        {
            get { return tryCount; }
        }

        /// <summary>
        /// Data of packet
        /// </summary>
        public byte[] Data;


        /// <summary>
        /// UDPDataPacket constructor
        /// </summary>
        /// <param name="number">Packet number for confirmed delivery</param>
        public UDPDataPacket(ushort number)
        {
           this.number = number;
        }

        /// <summary>
        /// Increment 
        /// </summary>
        public void IncrementTryCount()
        {
            tryCount++;
        }
        
        /// <summary>
        /// Reset try count return to zero
        /// </summary>
        public void ResetTryCount()
        {
            tryCount = 0;
        }
    }
}
