/*
 * Frames and unframes byte packets that begin with the sync byte 0x84 and carry a length byte,
 * packed addresses, an ack type, flag bytes and a payload. GotData joins incoming bytes with any
 * partial packet stored per caller key in missedData, resynchronises on the sync byte, cuts out
 * complete packets, decodes their fields and raises SnapDataGot. The send, ping and request
 * builders frame a packet through SnapPacket and store the caller key in ticketKeys under the
 * current packet id and the addresses. They then advance the shared 4-bit packet id. Incoming
 * packets look up ticketKeys with source and dest swapped, so an answer finds the key of the
 * request it replies to.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Torsalin.Snap
{
    public class SnapParser
    {
        //Для входящих сообщений
	    public event EventHandler<SnapDataGotEventArgs> SnapDataGot;

	    //Ответы signal-сервера
	    public event EventHandler<NeedSendSnapEventArgs> SnapNeedSendTicket;
	    public event EventHandler<DataSendTicketEventArgs> SnapGotTicket;

	    public event EventHandler<SessionInfoEventArgs> SnapSessionInfo;
	    public event EventHandler<SessionInfoEventArgs> SnapNeedSessionInfo;

	    public event EventHandler<PingInfoEventArgs> SnapGotPing;
	    public event EventHandler<PingInfoEventArgs> SnapGotPingAnswer;

        /// <summary>
        /// Unfinished tail of the byte stream for each caller key, prepended to the next chunk
        /// passed to GotData for that key.
        /// </summary>
        private readonly Hashtable missedData;
        private byte currentPacketId;
        /// <summary>
        /// Maps PacketKey(id, source, dest) of each sent packet to the caller key given when it was
        /// built.
        /// </summary>
        private readonly Hashtable ticketKeys;
        private int currentSendId;

        /// <summary>
        /// Values of the two low bits of header byte 2.
        /// </summary>
        private enum AckTypeEnum
        {
            //Требуется подтвердить прием пакета
            YesAckRequest = 0,

            //Не требуется подтверждать прием пакета
            NoAckRequest = 1,

            //Подтверждение принятия пакета
            YesAckResponse = 2,

            //Сообщение о невозможности приема пакета
            YesNackResponse = 3
        }

        public SnapParser()
        {
            this.missedData = new Hashtable();
            this.ticketKeys = new Hashtable();
        }

        public void RemoveMissedData(object key)
        {
            if (this.missedData.ContainsKey(key))
                this.missedData.Remove(key);
        }

        public void GotData(byte[] message, object key)
        {
			//собираем все данные, которые пришли, дойдя до истока
			var restMsg = missedData[key] as byte[];
			if (restMsg != null)
			{
				RemoveMissedData(key);
				// Stored bytes go first; a null message counts as empty, so the stored tail alone
				// is parsed again.
				message = restMsg.Concat(message ?? new byte[0]).ToArray();
			}

			while (message != null && message.Length > 0)
			{
				//флаг который обознает был получен корректный пакет или нет
				var empty = true;

				// Drops one byte at a time until the sync byte leads; with fewer than 4 bytes the
				// scan stops even without a sync byte.
				while (message.Length >= 4 && message[0] != 0x84)
				{
					message = message.Skip(1).ToArray();
				}

				if (message[0] == 0x84)
				{
                    if (message.Length >= 8) // Минимальная длина пакета (8 байт)
					{
						var packageLen = (int) message[1];
						// A length below the 8-byte header marks a false sync byte, and the packet
						// is skipped through the empty branch.
						if (packageLen >= 8)
						{
							empty = false;

							if (message.Length < packageLen)
							{
								//пакет не полностью пришел, ждем продолжения
								missedData[key] = message;
								// The whole remainder, partial packet included, waits in
								// missedData until the next call for this key.
								return;
							}

							var array = message.Take(packageLen).ToArray();
							message = message.Skip(packageLen).ToArray();

							var ackType = array[2] & 0x03;
							// Example: byte 2 = 0x0D gives ackType 1 and high part 3 << 8 = 768;
							// byte 4 = 0x50 adds 5, so dest = 773.
							var dest = ((array[2] >> 2) << 8) | (array[4] >> 4);
							// Source bits come from byte 3 (bits 12-13), byte 5 (bits 6-11) and
							// the top two bits of byte 7 (bits 0-1).
							var source = ((array[3] & 0x03) << 12) | ((array[5] & 0x3f) << 6) | (array[7] >> 6);
							var specificFlags = array.Skip(8).Take(2).ToArray();
							var data = array.Skip(10).ToArray();
							// Packets shorter than 10 bytes yield zero for any missing flag.
							var packetId = specificFlags.Length > 0 ? specificFlags[0] : 0;
							// The second flag packs total count in the high nibble and part number
							// in the low one: 0x32 gives 3 and 2.
							var totalCount = specificFlags.Length > 1 ? specificFlags[1] >> 4 : 0;
							var currentNumber = specificFlags.Length > 1 ? specificFlags[1] & 0x0f : 0;
							// Dest goes into the source slot, so a reply whose addresses mirror a
							// sent packet matches its entry.
							var requestId = KeyFromTicket((byte) packetId, dest, source);

							// Copying the delegate to a local lets the null check and the call use
							// the same subscriber list.
							var snapDataGot = this.SnapDataGot;
							if (snapDataGot != null)
								snapDataGot(this, new SnapDataGotEventArgs(key, array, source, dest, packetId, totalCount, currentNumber, ackType, specificFlags, data, requestId));
						}
					}
					else
					{
						//пакет не полностью пришел, ждем продолжения
						missedData[key] = message;
						return;
					}
				}

				if (empty)
				{
					//значит пакет необработанный, нужно начать чтение сначала
                    var nextPos = NextSyncBytePos(message, 1);
					// No further sync byte: the remaining bytes are dropped, not stored.
					if (nextPos < 0)
					{
						return;
					}

					message = message.Skip(nextPos).ToArray();
				}
			}
		}

        public byte[] SnapSendPacket(object key, int source, int dest, byte totalCount, byte currentNumber, byte urgencyFlag, byte[] dataBytes)
        {
            // Flag bytes are the packet id and (totalCount << 4 | currentNumber), so totalCount 3
            // and part 2 give 0x32.
            var packet = SnapParser.SnapPacket(source, dest, AckTypeEnum.NoAckRequest, 0x02, new []{(byte)this.currentPacketId, (byte)((int) totalCount << 4 | (int) currentNumber)}, dataBytes, 0);

            // An existing entry for the same id, source and dest is replaced. Because ids repeat every
            // 16 packets, the newest request key takes its place.
            this.ticketKeys[SnapParser.PacketKey(currentPacketId, source, dest)] = key;

			// The id wraps from 15 to 0, so an entry in ticketKeys is overwritten once the same id
			// comes round with the same addresses.
			this.currentPacketId = (byte) (((int) this.currentPacketId + 1) % 16);

            return packet;
        }

        public byte[] SnapPingPacket(object key, int dest, int source)
        {
            // The second flag byte is the key itself, so key must be a boxed byte or the unboxing
            // cast throws.
            var packet = SnapParser.SnapPacket(source, dest, AckTypeEnum.NoAckRequest, 0x02, new []{(byte)this.currentPacketId, (byte)key}, null, 0);

            this.ticketKeys[SnapParser.PacketKey((byte) (currentPacketId), source, dest)] = key;

			this.currentPacketId = (byte) (((int) this.currentPacketId + 1) % 16);

            return packet;
        }

        public byte[] SnapRequestPacket(object key, int source, int dest, byte totalCount, byte urgencyFlag, byte[] reqByte)
        {
            // The second flag combines totalCount with urgencyFlag in the low nibble.
            var packet = SnapParser.SnapPacket(source, dest, AckTypeEnum.NoAckRequest, 0x02, new []{(byte)this.currentPacketId, (byte)((int) totalCount << 4 | (int) urgencyFlag)}, reqByte, 0);

            this.ticketKeys[SnapParser.PacketKey((byte) (currentPacketId), source, dest)] = key;

			this.currentPacketId = (byte) (((int) this.currentPacketId + 1) % 16);

            return packet;
        }

        /// <summary>
        /// Advances the id without framing a packet, with the same wrap after 15.
        /// </summary>
        public void NextPacketId()
        {
            currentPacketId = (byte) (((int) currentPacketId + 1) % 16);
        }

        private object KeyFromTicket(byte packetId, int source, int dest)
        {
            var key = SnapParser.PacketKey(packetId, source, dest);

            return ticketKeys.ContainsKey(key) ? ticketKeys[key] : null;
        }

        private static void ExtractNextPacket(ref byte[] buf, int index)
        {
            // Keeps the buffer length: bytes before index are dropped and zeros fill the end. A
            // 10-byte buffer with index 3 keeps 7 bytes, then 3 zeros.
            buf = buf.Skip(index).Concat(new byte[buf.Length - index]).ToArray();
        }

        private static int NextSyncBytePos(object buf, int offset)
        {
            var bytes = (byte[]) buf;
            var bufLength = bytes.Length;
            // Starting at offset skips the sync byte already at the current position; -1 means
            // none was found.
            for (var i = offset; i < bufLength; i++)
            {
                var b = bytes[i];
                if (b == 0x84)
                {
                    return i;
                }
            }
            return -1;
        }

        private static byte[] SnapPacket(int source, int dest, SnapParser.AckTypeEnum ackType, byte specFlagsCount, IEnumerable<byte> specFlags, IEnumerable<byte> dataBytes, byte crcCheckType)
        {
            specFlags = specFlags ?? new byte[0];
            dataBytes = dataBytes ?? new byte[0];
            var syncByte = 0x84;
            var dataLen = dataBytes.Count();
            if (specFlagsCount != specFlags.Count())
            {
                throw new ArgumentException("Количество специальных флагов", "specFlags");
            }
            // 16127 fits in 14 bits, the width PacketKey gives each address.
            if (source < 0 || source > 16127)
            {
                throw new ArgumentException("Номер отправителя", "source");
            }
            if (dest < 0 || dest > 16127)
            {
                throw new ArgumentException("Номер отправителя", "dest");
            }
            if (specFlagsCount > 9)
            {
                throw new ArgumentException("Количество специальных флагов", "specFlags");
            }
            if (dataLen > 64)
            {
                throw new ArgumentException("Данные", "dataBytes");
            }

            const int size = 8;
            // Header plus flags plus data: 8 + 2 + 64 = 74 at most for the callers here, and 8 + 9
            // + 64 = 81 overall, so it fits a byte.
            var packetLen = (byte) (dataLen + size + specFlagsCount);
            var maskedDest = ((dest >> 8) << 2);
            // maskedDest has its two low bits clear, so the ack type and flag count are added
            // there: NoAckRequest 1 plus 2 flags gives low bits 3.
            var bite1 = (byte) ((maskedDest | (int) ackType) + specFlagsCount);
            
            var separateSource = new int[] {source >> 12, (source >> 6) & 0x3f, source & 0x3f};
            var byte2 = (byte) (maskedDest | separateSource[0]);
            // The cast keeps only the low 8 bits of the combined value.
            var byte3 = (byte) (((dest & 0xff) << 4) | (dataLen << 2) | (crcCheckType >> 1));
            var byte4 = (byte) ((crcCheckType << 7) | separateSource[1]);
            // The new array is zero-filled, so byte 6 stays 0.
            var result = new byte[(int) packetLen];

            var specIndex = size;

            //формирование заголовков пакета
            result[0] = (byte) syncByte;
            result[1] = packetLen;
            result[2] = bite1;
            result[3] = byte2;
            result[4] = byte3;
            result[5] = byte4;
            // The top two bits hold the low source bits; ElementAtOrDefault gives 0 when there are
            // no flags.
            result[7] = (byte) ((separateSource[2] << 6) | specFlags.ElementAtOrDefault(0));

            foreach (var flag in specFlags)
            {
                result[specIndex] = flag;
                specIndex ++;
            }

            //вставка бинарных данных в пакет, если они есть
            dataBytes.ToArray().CopyTo(result, size + specFlagsCount);

            return result;
        }

        private static int CalcCRC(IList<byte> bytes, int start, int end)
        {
			var index = start;
			ushort crc = 0;
			// Bytes from start up to end, exclusive; start >= end returns 0. Each data bit is
			// shifted into the CRC from the low end, and 4129 (0x1021) is XORed in when the top
			// bit falls out.
			while (index < end)
			{
				var a = bytes[index++];
				var b = (ushort)(((uint)Convert.ToUInt16(a) << 8) & 65535U);
				for (int i = 0; i < 8; i++)
				{
					var dataBitSet = (b & 32768) != 0;
					var carry = (crc & 32768) != 0;
					crc = (ushort)(((uint)crc << 1) & 65535U);
					if (dataBitSet)
						crc += 1;
					b = (ushort)(((uint)b << 1) & 65535U);
					if (carry)
						crc ^= 4129;
				}
			}
			return (int)crc;
        }

        private static int PacketKey(int packetId, int source, int dest)
        {
            // The id takes bits 28-31, source bits 14-27 and dest bits 0-13: id 3, source 5, dest
            // 7 give 805388295; ids of 8 and above make the int negative.
            return (packetId << 28) | (source << 14) | dest;
        }
    }
}
