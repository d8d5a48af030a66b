using System.Collections.Generic;
using System.Linq;
using Torsalin.Common.Logging;
using Torsalin.Server.Util;

namespace Torsalin.Server.Services.Net.Translation.ChainLinks
{
    /// <summary>
    /// Wire frame: 8-byte header (marker, chain, number, payload length, total, command, two
    /// checksums) followed by the payload.
    /// </summary>
    public class Packet
    {
        const int PacketHashLength = 1;
        const int ChainIdLength = 1;
        const int PacketNumberLength = 1;
        const int TotalPacketsCountLength = 1;
        const int PayloadLengthLength = 1;
        const int CommandLength = 1;
        const int PacketCrcLength = 2;
        /// <summary>
        /// Sums to 8; the byte offsets used in Bytes and FromBytes assume this exact order and
        /// size.
        /// </summary>
        public const int HeaderLength = PacketHashLength + ChainIdLength + PacketNumberLength + PayloadLengthLength + PacketCrcLength + TotalPacketsCountLength + CommandLength;

        /// <summary>
		/// Хэш пакета, служит только для определения валидности пакета.
		/// </summary>
		const byte PacketHash = 0xF3;

        /// <summary>
        /// Идентификатор цепочки, в данном случае 1-255.
        /// Предполагается, что разные сеансы синхронизации, инициированные различными клиентами
        /// или относящиеся к различным базам данных, будут работать внутри различных цепочек.
        /// </summary>
        byte _chainId;
        public byte ChainId
        {
            get { return _chainId; }
            set { _chainId = value; }
        }

        /// <summary>
        /// Payload of packet. If Payload is equal null then payload length must be 0.
        /// </summary>
        byte[] _payload;
        public byte[] Payload
        {
            get { return _payload; }
            set { _payload = value; }
        }

        byte _packetNumber;
        /// <summary>
        /// Порядковый номер пакета в цепочке пакетов, используемой для передачи
        /// индивидуального состояния (IndividualStates), предварительно разбитого на фрагменты.
        /// В остальных случаях имеет константное значение 0.
        /// </summary>
        public byte PacketNumber
        {
            get { return _packetNumber; }
            set { _packetNumber = value; }
        }


        byte _totalPacketsCount;
        /// <summary>
        /// Общее количество пакетов в цепочке пакетов, используемой для передачи
        /// индивидуального состояния (IndividualStates), предварительно разбитого на фрагменты.
        /// В остальных случаях имеет константное значение 0.
        /// </summary>
        public byte TotalPacketsCount
        {
            get { return _totalPacketsCount; }
            set { _totalPacketsCount = value; }
        }

        /// <summary>
		/// Длина поля полезной нагрузки пакета, не включая 8 байт заголовка пакета.
		/// </summary>
		public int PayloadLength
        {
            get
            {
                return Payload == null ? 0 : Payload.Length;
            }
        }

        /// <summary>
        /// Сообщение транслятора.
        /// </summary>
        TranslatorCommand tailPacketType;
        public TranslatorCommand Command
        {
            get { return tailPacketType; }
            set { tailPacketType = value; }
        }

        /// <summary>
        /// Длинны пакета с заголовком и контрольной суммой.
        /// </summary>
        public int Length { get { return HeaderLength + PayloadLength; } }

        public byte[] Bytes
        {
            get
            {
                // Payload length is written as one byte, so payloads over 255 bytes are truncated
                // in the header and fail to parse.
                byte[] bytes = new byte[HeaderLength + PayloadLength];

                bytes[0] = PacketHash;
                byte packetType = (byte)(((byte)tailPacketType));
                bytes[1] = ChainId;
                bytes[2] = PacketNumber;
                bytes[3] = (byte)PayloadLength;
                bytes[4] = TotalPacketsCount;
                bytes[5] = packetType;
                // Checksum bytes 6 and 7 are zeroed first, before the checksums are computed.
                bytes[6] = 0;
                bytes[7] = 0;

                for (int i = 0; i < PayloadLength; i++)
                {
                    bytes[HeaderLength + i] = Payload[i];
                }

                // First checksum is XOR of header bytes 1-5 and every payload byte, e.g. chain 1,
                // number 0, length 0, total 0, command 2 gives 3.
                bytes[6] = (byte)(bytes[1] ^ bytes[2] ^ bytes[3] ^ bytes[4] ^ bytes[5]);
                if (Payload != null)
                    for (int i = 0; i < PayloadLength; i++)
                        bytes[6] = (byte)(bytes[6] ^ Payload[i]);

                // Second checksum is marker XOR first checksum XOR header bytes 2-6; byte 7, the
                // checksum itself, is left out of the loop.
                bytes[7] = (byte)(bytes[0] ^ bytes[6]);

                for (int i = 2; i < HeaderLength - 1; i++)
                    bytes[7] = (byte)(bytes[7] ^ bytes[i]);

                return bytes;
            }
        }

        /// <summary>
        /// Returns null for a short buffer, a declared length past the end, or a checksum mismatch;
        /// extra trailing bytes are ignored.
        /// </summary>
        public static Packet FromBytes(byte[] bytes)
        {
            // Write all packet from bytes.

            if (bytes.Length < HeaderLength)
                return null;

            byte packetHash = bytes[0];

            byte chainId = bytes[1];
            byte packetNumber = bytes[2];
            byte payloadLength = bytes[3];
            byte totalPacketsCount = bytes[4];
            byte packetType = bytes[5];
            byte packetCRC1 = bytes[6];
            byte packetCRC2 = bytes[7];

            // Declared payload must fit in the buffer.
            if (HeaderLength + payloadLength > bytes.Length)
                return null;

            byte[] data = new byte[payloadLength];
            for (int i = 0; i < payloadLength; i++)
                data[i] = bytes[i + HeaderLength];

            // Compute CRCs
            byte crc1 = (byte)(chainId ^ packetNumber ^ payloadLength ^ totalPacketsCount ^ packetType);
            for (int i = 0; i < payloadLength; i++)
                crc1 = (byte)(crc1 ^ data[i]);

            byte crc2 = (byte)(packetHash ^ crc1);
            // Loop includes byte 6 and stops before byte 7, so the check mirrors the sender.
            for (int i = 2; i < HeaderLength - 1; i++)
                crc2 = (byte)(crc2 ^ bytes[i]);

            // Cehck packet CRCs.

            // First CRC
            if (chainId == 0)
            {
                // Bytes writes the same XOR for chain 0 (sync, ack) as for any other chain
                if (crc1 != packetCRC1)
                    return null;
            }
            else
            {
                if (crc1 != packetCRC1)
                    return null;
            }

            // Second CRC
            if (crc2 != packetCRC2)
                return null;


            // Now ok, create packet.
            Packet p = new Packet();

            p.ChainId = chainId;
            p.Payload = data;
            p.PacketNumber = packetNumber;
            p.TotalPacketsCount = totalPacketsCount;
            p.Command = (TranslatorCommand)(packetType);

            return p;
        }

        #region The SBC frame a data packet carries (Torsalin.Server.Util.Stx)

        public byte Ident { get { return new Stx(Payload).Ident; } }

        public string StxString { get { return new Stx(Payload).StxString; } }

        public string GetStxString()
        {
            return new Stx(Payload).GetStxString();
        }

        /// <summary>
        /// The frame's body: the payload without its head and ETX.
        /// </summary>
        public List<byte> Data { get { return Payload.Skip(Stx.Length).Take(PayloadLength - Stx.Length - 1).ToList(); } }

        public byte PacketsCount { get { return TotalPacketsCount; } }

        #endregion

        public static Packet CreateSyncRequestPacket(byte[] chainIds)
        {
            // No need of chain id...
            byte oldChainId = chainIds[0];
            // First element is zeroed only while the packet is built; Payload keeps a reference to
            // the same array, so the restore below also changes the packet payload.
            chainIds[0] = 0;

            Packet p = new Packet();
            p.ChainId = 0;
            p.Payload = chainIds;
            p.PacketNumber = 0;
            p.TotalPacketsCount = 0;
            p.Command = TranslatorCommand.SyncRequest;

            chainIds[0] = oldChainId;

            return p;
        }

        public static Packet CreateSyncResponsePacket(byte[] chainIds)
        {
            // No need of chain id...

            Packet p = new Packet();
            p.ChainId = 0;
            p.Payload = chainIds;
            p.PacketNumber = 0;
            p.TotalPacketsCount = 0;
            p.Command = TranslatorCommand.SyncResponse;

            return p;
        }

        public static Packet CreateAckPacket()
        {
            Packet p = new Packet();
            p.ChainId = 0;
            p.Payload = null;
            p.PacketNumber = 0;
            p.TotalPacketsCount = 0;
            p.Command = TranslatorCommand.Ack;

            return p;
        }

        /// <summary>
        /// The chain id goes in both the header and the one-byte payload.
        /// </summary>
        public static Packet CreateRemoveChainRequestPacket(byte chainId)
        {
            byte[] payload = { chainId };
            Packet packet = new Packet();
            packet.ChainId = chainId;
            packet.Payload = payload;
            packet.PacketNumber = 0;
            packet.TotalPacketsCount = 0;
            packet.Command = TranslatorCommand.RemoveChainRequest;
            return packet;
        }

        public static Packet CreateRemoveChainResponsePacket(byte chainId)
        {
            byte[] payload = { chainId };
            Packet packet = new Packet();
            packet.ChainId = chainId;
            packet.Payload = payload;
            packet.PacketNumber = 0;
            packet.TotalPacketsCount = 0;
            packet.Command = TranslatorCommand.RemoveChainResponse;
            return packet;
        }
    }
}
