/*
 * Frames and unframes packets that start with the sync byte 0x54. Each packet carries one- or
 * two-byte abonent addresses, a few spec bytes, a little-endian length and a body, and ends with a
 * 16-bit CRC over every byte after the sync byte. GotData takes raw chunks per connection key and
 * parks incomplete tails in MissedData until more bytes arrive. It walks every packet in a chunk
 * recursively and raises events for data, requests, pings, ping answers and delivery tickets.
 * SnapSendPacket and SnapPingPacket build packets through SnapPacket, and SnapSendPacket records
 * the caller's key under a PacketKey value so a later acknowledgement can be matched back to it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;

namespace Torsalin.Server.ItkOs.Bridge
{
    /// <summary>
    /// GotData fills SourceAbonent from the packet's second address field and DestAbonent from its
    /// first, and puts the body without headers or CRC in Data. Echo is the acknowledgement packet
    /// GotData built, or null for ping answers.
    /// </summary>
    public class SnapDataGotEventArgs : EventArgs
    {
        public SnapDataGotEventArgs(object key, int source, int dest, byte[] data, byte[] echo)
        {
            Key = key;
            SourceAbonent = source;
            DestAbonent = dest;
            Data = data;
            Echo = echo;
        }

        public object Key { get; private set; }

        public int SourceAbonent { get; private set; }

        public int DestAbonent { get; private set; }

        public byte[] Data { get; private set; }

        public byte[] Echo { get; private set; }
    }

    /// <summary>
    /// Key is the object or fire-hazard string recorded when the packet was sent, and SourceAbonent
    /// is the side that sent the acknowledgement.
    /// </summary>
    public class DataSendTicketEventArgs : EventArgs
    {
        public DataSendTicketEventArgs(object key, long packetKey, int source, int dest)
        {
            Key = key;
            SourceAbonent = source;
            DestAbonent = dest;
            PacketKey = packetKey;
        }

        public object Key { get; private set; }

        public int SourceAbonent { get; private set; }

        public int DestAbonent { get; private set; }

        public long PacketKey { get; private set; }
    }

    public class ItkOsSnapParser
    {
        public event EventHandler<SnapDataGotEventArgs> SnapDataGot;
        public event EventHandler<DataSendTicketEventArgs> SnapGotTicket;
        public event EventHandler<DataSendTicketEventArgs> SnapGotFireHazardTicket;

        public event EventHandler<SnapDataGotEventArgs> SnapRequestGot;
        public event EventHandler<SnapDataGotEventArgs> SnapGotPing;
        public event EventHandler<SnapDataGotEventArgs> SnapGotPingAnswer;

        /// <summary>
        /// Values are the low two bits of the control byte. GotData treats 0 and 1 as a ping
        /// request and 3 as a ping answer; outgoing data and pings use NoAckRequest, and
        /// acknowledgements use YesNackResponse.
        /// </summary>
        private enum AckTypeEnum
        {
            YesAckRequest = 0,
            NoAckRequest = 1,
            YesAckResponse = 2,
            YesNackResponse = 3
        }

        /// <summary>
        /// Per-key tail of bytes that did not yet form a whole packet; GotData prepends it to the
        /// next chunk for the same key.
        /// </summary>
        private Hashtable MissedData = new Hashtable();
        /// <summary>
        /// Written into the first spec byte of outgoing packets; starts at 1 and wraps from 255 to
        /// 0 in NextPacketID.
        /// </summary>
        private byte nPacketID = 1;
        /// <summary>
        /// Maps PacketKey values to the Key given to SnapSendPacket; entries are overwritten when
        /// an id repeats for the same addresses and are not removed here.
        /// </summary>
        private Hashtable IDsToKey = new Hashtable();
        private Dictionary<long, string> fhKeys = new Dictionary<long, string>();
        private int nSendID = 1;

        /// <summary>
        /// Drops the partial tails of every key, so bytes already buffered for an unfinished packet
        /// are lost.
        /// </summary>
        public void ClearCache()
        {
            MissedData.Clear();
        }

        /// <summary>
        /// Whenever a packet is cut short, the whole buffer is parked in MissedData and the method
        /// returns. After each complete packet the rest of the buffer goes through a recursive
        /// call, so a chunk holding several packets uses one stack frame per packet.
        /// </summary>
        public void GotData(byte[] message, object Key)
        {
            byte[] Buf = message;

            // A parked tail is joined in front of the new bytes and removed; if the joined buffer
            // is still incomplete it is parked again below.
            if (MissedData[Key] != null)
            {
                ArrayList list = new ArrayList();
                list.AddRange((byte[])MissedData[Key]);
                list.AddRange(Buf);
                Buf = (byte[])list.ToArray(typeof(byte));
                MissedData.Remove(Key);
            }

            if (Buf.Length == 0)
            {
                return;
            }

            // A buffer not starting with 0x54, including a joined one, is dropped without being
            // stored.
            if (Buf[0] == 0x54)
            {
                // Twelve bytes is the smallest whole packet: sync, two header bytes, one-byte
                // addresses, three spec bytes, two length bytes and the CRC, which is the size of
                // a ping or an acknowledgement.
                if (Buf.Length < 12)
                {
                    MissedData[Key] = Buf;
                    return;
                }
                // Bits 7-6 give the length code of the first address field, bits 5-4 of the
                // second, bits 3-2 the spec byte count and bits 1-0 the ack type. Code 1 means one
                // byte, code 2 two little-endian bytes, and any other code leaves that address 0.
                byte ctrlByte = Buf[1];
                int dest_len = (ctrlByte & 0x30) >> 4;
                int sour_len = (ctrlByte & 0xC0) >> 6;
                int spec_count = (ctrlByte & 0xC) >> 2;
                int ackType = (ctrlByte & 3);
                // Header byte 2 is skipped; address fields start at offset 3.
                int index = 3;
                int Source = 0;
                int Dest = 0;
                int length = 0;
                int spec1 = 0;

                try
                {
                    // SnapPacket writes its Dest argument into the first field, so Source here
                    // holds the packet's destination and Dest its origin, which is why events pass
                    // them in reverse.
                    if (sour_len == 1)
                    {
                        Source = Buf[index++];
                    }
                    else if (sour_len == 2)
                    {
                        Source = (int)(Buf[index]) + (int)(Buf[index + 1]) * 256;
                        index += 2;
                    }

                    if (dest_len == 1)
                    {
                        Dest = Buf[index++];
                    }
                    else if (dest_len == 2)
                    {
                        Dest = (int)(Buf[index]) + (int)(Buf[index + 1]) * 256;
                        index += 2;
                    }

                    // spec1 points at the second spec byte (the attribute) and spec1 - 1 at the
                    // first (the packet id); index then skips all spec bytes to the length.
                    spec1 = index + 1;
                    index += spec_count;

                    length = (int)(Buf[index]) + (int)(Buf[index + 1]) * 256;
                    index += 2;

                    // A packet needs index + length + 2 bytes, the last two being the CRC.
                    // Example: a 4-byte payload with one-byte addresses gives index 10 and length
                    // 12, so 24 bytes are needed.
                    if ((Buf.Length < index + 2) || (Buf.Length < index + length + 2))
                    {
                        MissedData[Key] = Buf;
                        return;
                    }
                }
                catch (Exception ex)
                {
                    RC.Get<ILog>().Error(ex);
                }

                byte commandNumber = Buf[spec1 - 1];
                byte attr1 = Buf[spec1];
                // Echoes the id and attribute with ack type 3 and length 0, addressed from this
                // packet's destination back to its origin, so the peer parses it as a ticket, or
                // as a ping answer when the attribute is 0xAA.
                byte[] acknowledge = SnapPacket(Source, Dest, AckTypeEnum.YesNackResponse, 3, new byte[] { commandNumber, attr1, 0 }, new byte[2]);

                // not a data packet
                if (attr1 == 0xAA)
                {
                    // A ping body follows the length field directly, with no 8-byte subheader;
                    // SnapPingPacket sends length 0.
                    byte[] _data = new byte[length];

                    Array.Copy(Buf, index, _data, 0, _data.Length);

                    // Ack type 2 raises nothing.
                    if ((ackType == 0) || (ackType == 1))
                    {
                        if (SnapGotPing != null)
                        {
                            SnapGotPing(this, new SnapDataGotEventArgs(Key, Dest, Source, _data, acknowledge));
                        }
                    }
                    else if (ackType == 3)
                    {
                        if (SnapGotPingAnswer != null)
                        {
                            SnapGotPingAnswer(this, new SnapDataGotEventArgs(Key, Dest, Source, _data, null));
                        }
                    }

                    // Bytes after this packet's CRC are realigned to the next sync byte and parsed
                    // as a new buffer.
                    if (Buf.Length > (index + length + 2))
                    {
                        ExtractNextPacket(ref Buf, index + length + 2);
                        GotData(Buf, Key);
                    }
                    return;
                }

                // A non-zero length means an 8-byte subheader (flag, task type, current and total
                // numbers, payload length) precedes the payload; length 0 is taken as an
                // acknowledgement.
                if (length > 0)
                {
                    // Lengths 1 to 7 cannot hold the subheader, so the packet is logged and
                    // skipped.
                    int versionLength = length - 8;
                    if (versionLength < 0)
                    {
                        RC.Get<ILog>().Debug("SnapParser.GotData() | Broken packet!");

                        if (Buf.Length > (index + length + 2))
                        {
                            ExtractNextPacket(ref Buf, index + length + 2);
                            GotData(Buf, Key);
                        }
                        return;
                    }
                    if ((Buf.Length - (index + 10)) < versionLength)
                    {
                        if (MissedData[Key] == null)
                        {
                            MissedData[Key] = Buf;
                            return;
                        }

                        ArrayList list = new ArrayList();
                        list.AddRange((byte[])MissedData[Key]);
                        list.AddRange(Buf);
                        MissedData[Key] = (byte[])list.ToArray(typeof(byte));

                        return;
                    }
                    // Bytes after this packet's CRC are parked in MissedData and Buf is trimmed,
                    // so only this packet is handled here; the GotData call at the end parses the
                    // tail.
                    int length_diff = Buf.Length - (index + 10) - versionLength;
                    byte[] arr = null;
                    if (length_diff > 0)
                    {
                        int toMissedBegin = index + 2 + length;
                        arr = new byte[Buf.Length - toMissedBegin];
                        Array.Copy(Buf, toMissedBegin, arr, 0, arr.Length);

                        Array.Resize(ref Buf, toMissedBegin);

                        MissedData[Key] = arr;
                    }

                    byte[] _data = new byte[versionLength];
                    Array.Copy(Buf, index + 8, _data, 0, _data.Length);

                    // Covers offset 1 up to the CRC itself, matching how SnapPacket computes it.
                    int calcCrc = CalcCRC(Buf, 1, index + 8 + versionLength);
                    int crc = Buf[index + 8 + versionLength] + (Buf[index + 8 + versionLength + 1] * 256);
                    if (calcCrc == crc)
                    {
                        // 0x31 is what SnapSendPacket writes; a valid packet with any other
                        // attribute than 0x30 or 0x31 raises nothing.
                        if (attr1 == 0x30)
                        {
                            if (SnapRequestGot != null)
                            {
                                SnapRequestGot(this, new SnapDataGotEventArgs(Key, Dest, Source, _data, acknowledge));
                            }
                        }
                        else if (attr1 == 0x31)
                        {
                            if (SnapDataGot != null)
                            {
                                SnapDataGot(this, new SnapDataGotEventArgs(Key, Dest, Source, _data, acknowledge));
                            }
                        }
                    }
                    else
                    {
                        RC.Get<ILog>().Debug("SnapParser.GotData() | Broken packet!");
                    }

                    // An empty call makes GotData pick up the tail parked above as a fresh buffer.
                    if (arr != null)
                    {
                        GotData(new byte[0], Key);
                    }
                }
                else
                {
                    //подтверждение
                    byte packetID = Buf[index - 5];

                    // With 3 spec bytes, index - 5 is the first spec byte, holding the packet id.
                    // Since the responder reverses the addresses, Source and Dest here equal those
                    // passed to SnapSendPacket, so PacketKey finds the entry stored when sending.
                    if (SnapGotTicket != null)
                    {
                        // Raised only if a key was recorded for this id and address pair; the
                        // IDsToKey entry stays.
                        object subframeKey = KeyFromTicket(packetID, Source, Dest);
                        if (subframeKey != null)
                        {
                            SnapGotTicket(this, new DataSendTicketEventArgs(subframeKey, PacketKey(packetID, Source, Dest), Dest, Source));
                        }
                    }

                    if (SnapGotFireHazardTicket != null)
                    {
                        string firehazardKey = FireHazardKeyFromTicket(packetID, Source, Dest);

                        if (!string.IsNullOrEmpty(firehazardKey))
                        {
                            SnapGotFireHazardTicket(this, new DataSendTicketEventArgs(firehazardKey, PacketKey(packetID, Source, Dest), Dest, Source));
                            // Removing the entry means a repeated acknowledgement for the same
                            // packet raises no second fire-hazard ticket.
                            RemoveFireHazardKeyFromDictionary(packetID, Source, Dest); 
                        }                        
                    }

                    if (Buf.Length > index + 2)
                    {
                        ExtractNextPacket(ref Buf, index + 2);
                        GotData(Buf, Key);
                    }
                }
            }
        }

        /// <summary>
        /// Uses the current id before advancing it, so the key recorded and the id on the wire
        /// agree.
        /// </summary>
        public byte[] SnapSendPacket(object Key, int Source, int Dest, byte TotalCount, byte CurrentNumber,
                       byte UrgencyFlag, byte[] DataBytes, string fireHazardKey = "")
        {
            long packetkey = PacketKey(nPacketID, Source, Dest);
            IDsToKey[packetkey] = Key;

            if (!string.IsNullOrEmpty(fireHazardKey))
            {
                if (!fhKeys.ContainsKey(packetkey))
                    fhKeys[packetkey] = fireHazardKey;
            }

            // Prefix: a length counting subheader plus payload, flag 0, urgency, current number,
            // total number, payload length. Example: 20 payload bytes give 28 in bytes 0-1 and 20
            // in bytes 8-9.
            byte[] data = new byte[DataBytes.Length + 10];
            int len = DataBytes.Length + 8;

            data[0] = (byte)(len % 256);
            data[1] = (byte)(len / 256);
            data[2] = 0; //Flag
            data[3] = UrgencyFlag; //TaskType
            // CurrentNumber and TotalCount are bytes, so the high bytes at 5 and 7 are 0.
            data[4] = Convert.ToByte(CurrentNumber % 256);
            data[5] = Convert.ToByte((CurrentNumber >> 8) % 256);
            data[6] = Convert.ToByte(TotalCount % 256);
            data[7] = Convert.ToByte((TotalCount >> 8) % 256);
            len -= 8;
            data[8] = (byte)(len % 256);
            data[9] = (byte)(len >> 8);
            Array.Copy(DataBytes, 0, data, 10, len);

            byte[] packetBytes = SnapPacket(Source, Dest,
                                    AckTypeEnum.NoAckRequest,
                                    3,
                                    new byte[] { nPacketID, 0x31, 0 },
                                    data);
            // Only data sends advance the id; pings reuse it.
            NextPacketID();
            nSendID = (nSendID + 1) % 65536;

            return packetBytes;
        }

        /// <summary>
        /// Builds a ping with attribute 170 (0xAA) and a zero length field, records no key, and
        /// passes its arguments on in SnapPacket's Source, Dest order.
        /// </summary>
        public byte[] SnapPingPacket(object Key, int Dest, int Source)
        {
            byte[] packetBytes = SnapPacket(Source,
                                    Dest,
                                    AckTypeEnum.NoAckRequest,
                                    3,
                    new byte[] { nPacketID, 170, 0 },
                                    new byte[2]);
            return packetBytes;
        }

        /// <summary>
        /// If no later sync byte exists, Buf becomes empty, which GotData treats as nothing left.
        /// </summary>
        private void ExtractNextPacket(ref byte[] Buf, int index)
        {
            int pos = NextSyncBytePos(Buf, index);
            Array.Copy(Buf, pos, Buf, 0, Buf.Length - pos);
            Array.Resize(ref Buf, Buf.Length - pos);
        }

        /// <summary>
        /// Any 0x54 byte matches, not only a real packet start; buf.Length means none was found.
        /// </summary>
        private int NextSyncBytePos(byte[] buf, int offset)
        {
            for (int i = offset; i < buf.Length; i++)
            {
                if (buf[i] == 0x54)
                {
                    return i;
                }
            }
            return buf.Length;
        }

        private byte[] SnapPacket(int Source, int Dest,
                   AckTypeEnum AckType,
                   byte SpecFlagsCount,
                   byte[] SpecFlags,
                   byte[] DataBytes)
        {
            byte b1 = 0;

            byte b2 = 0;

            // Only two bits hold the spec count, so at most 3 spec bytes can be announced.
            b1 |= (byte)((SpecFlagsCount & 3) << 2);
            b1 |= (byte)AckType;

            byte[] destinationBuf = null;
            byte[] sourceBuf = null;

            // Addresses above 255 take two little-endian bytes. Destination's code sits in bits
            // 7-6 (0x80 two bytes, 0x40 one), source's in bits 5-4 (0x20, 0x10). Example: Dest 300
            // gives bytes 44, 1 and sets 0x80.
            if (Dest > 255)
            {
                destinationBuf = new byte[2] { (byte)(Dest % 256), (byte)(Dest / 256) };
                b1 |= 0x80;
            }
            else
            {
                destinationBuf = new byte[1] { (byte)Dest };
                b1 |= 0x40;
            }

            if (Source > 255)
            {
                sourceBuf = new byte[2] { (byte)(Source % 256), (byte)(Source / 256) };
                b1 |= 0x20;
            }
            else
            {
                sourceBuf = new byte[1] { (byte)Source };
                b1 |= 0x10;
            }

            // b2 ends up as 79; GotData skips this byte.
            b2 |= 15; // ReservedBit1 | ReservedBit2 | ReservedBit3 | ReservedBit4

            b2 |= 64;

            List<byte> buf = new List<byte>();

            buf.Add(0x54);
            buf.Add(b1);
            buf.Add(b2);
            buf.AddRange(destinationBuf);
            buf.AddRange(sourceBuf);

            // Once SpecFlagsCount is above 0, SpecFlags is appended whole whatever its length.
            if (SpecFlagsCount > 0)
            {
                buf.AddRange(SpecFlags);
            }
            buf.AddRange(DataBytes);

            int crc = CalcCRC(buf, 1, buf.Count);

            buf.Add((byte)(crc % 256));
            buf.Add((byte)(crc / 256));

            byte[] dataToSend = new byte[buf.Count];
            buf.CopyTo(dataToSend);

            return dataToSend;
        }

        /// <summary>
        /// Bitwise 16-bit CRC taken least significant bit first, starting from 0 with no final XOR,
        /// over indices from start up to but not including end, bounded by the list length. A
        /// byte[] is an IList&lt;byte&gt;, so incoming buffers and outgoing lists share this
        /// routine.
        /// </summary>
        private int CalcCRC(System.Collections.Generic.IList<byte> Bytes, int start, int end)
        {
            int NIILK = 40961;
            int result = 0;

            for (int i = start; i < Bytes.Count && i < end; ++i)
            {
                for (int j = 0; j < 8; ++j)
                {
                    if (((result & 1) ^ (((Bytes[i] >> j) & 1))) != 0)
                    {
                        result = (result >> 1) ^ NIILK;
                    }
                    else
                    {
                        result = (result >> 1);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Example: id 5, source 10, dest 300 give 21475492140.
        /// </summary>
        private long PacketKey(int PacketID, int Source, int Dest)
        {
            // Each abonent address takes up to two bytes on the wire, so source and dest get 16 bits
            // each and the one-byte packet id sits above them.
            return ((long)PacketID << 32) + ((long)Source << 16) + Dest;
        }

        /// <summary>
        /// Hashtable indexing yields null for a missing key, so GotData then raises no ticket.
        /// </summary>
        private object KeyFromTicket(byte PacketID, int Source, int Dest)
        {
            long packetkey = PacketKey(PacketID, Source, Dest);
            return IDsToKey[packetkey];
        }

        /// <summary>
        /// An empty string stops GotData from raising a fire-hazard ticket.
        /// </summary>
        private string FireHazardKeyFromTicket(byte PacketID, int Source, int Dest)
        {
            long packetkey = PacketKey(PacketID, Source, Dest);
            if (!fhKeys.ContainsKey(packetkey))
                return "";

            return fhKeys[packetkey];
        }

        private void RemoveFireHazardKeyFromDictionary(byte PacketID, int Source, int Dest)
        {
            long packetkey = PacketKey(PacketID, Source, Dest);
            fhKeys.Remove(packetkey);
        }

        /// <summary>
        /// Ids repeat every 256 sends, so an older IDsToKey entry for the same addresses is
        /// overwritten.
        /// </summary>
        private void NextPacketID()
        {
            nPacketID = Convert.ToByte((nPacketID + 1) % 256);
        }
    }
}
