namespace Torsalin.Common.Net.Translation
{
    /// <summary>
    /// Frame sizes and packet ids of the translation relay, shared by the server and its bridges.
    /// A relay frame starts with a 4-byte header (chain id, packet id, 16-bit part count); a chain
    /// packet starts with an 8-byte header (16-bit packet id, part number, parts count, 16-bit
    /// length, 16-bit flag).
    /// </summary>
    public static class NetworkController
    {
        public const int HeaderSize = 4;

        public const int ChainPacketHeaderSize = 8;

        /// <summary>
        /// Packet id of a frame carrying chain data.
        /// </summary>
        public const byte ChainPacketId = 1;

        /// <summary>
        /// Packet id of a frame acknowledging chain data.
        /// </summary>
        public const byte ChainAckPacketId = 2;
    }
}
