using System;
using Torsalin.Common.Tcp;

namespace Torsalin.Common
{
    /// <summary>
    /// Data got or sent by a TCP or UDP channel; ConnectionInfo is null for UDP.
    /// </summary>
    public class DataTransferEventArgs : EventArgs
    {
        public DataTransferEventArgs(byte[] data) : this(null, data)
        {
        }

        public DataTransferEventArgs(TCPConnectionInfo connectionInfo, byte[] data)
        {
            ConnectionInfo = connectionInfo;
            Data = data;
        }

        public TCPConnectionInfo ConnectionInfo { get; private set; }

        public byte[] Data { get; private set; }
    }
}
