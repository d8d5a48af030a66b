using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Torsalin.Common.Net.Translation;
using Torsalin.Server.Services.Net.Translation;
using Torsalin.Server.Services.Net.Translation.ChainLinks;

namespace Torsalin.Server.Util
{
    // The frames of the SBC-poll relay (BaseConnectionWorker), as its code reads and cuts them.
    //
    // SBC frame, sent by the source device (and by the bridge back):
    //   0-1    0x00 0x00 (BridgeDataGot refuses a frame that starts otherwise)
    //   2      Ident: 1 = poll response, 2 = poll request
    //   3-42   station string, ASCII, zero padded; an SBC station's contains "SBC"
    //   43     IS_CLIENT_ANSWER flag (the "%43"); a passed-on frame has 0 there
    //   44-45  body length, 16 bits, low byte first
    //   46..   body: station address, sequence number, record count N, then N records of
    //          8 + 2 bytes (8-byte value, 16-bit status); a poll request has no records
    //   last   ETX (0x03)
    // So the 3 + 43 header, a 3-byte body head and ETX make 50 bytes, and a frame is 50 + 10 N:
    // the worker hands it to the bridge in 8 + 2 = 10 byte pieces, one checked write each.
    //
    // Relay packet to the bridge (ChainLinks.Packet): 8-byte header (0xF3, chain id, packet
    // number, payload length, packets count, command, two checksums) and a payload of at most
    // bufferLength - 8 bytes, bufferLength being 64-248 so a packet fits 256 bytes with room for
    // the header; a longer body is cut into up to 255 packets. A sync request is 8 + 2 bytes:
    // payload { main chain id, Ident asked for }.

    /// <summary>
    /// The 3 + 43 byte head of an SBC frame, read and set in place in the frame's buffer.
    /// </summary>
    public class Stx
    {
        public const int Length = 3 + 43;

        const int StationOffset = 3;
        const int StationLength = 40;
        const int ClientAnswerOffset = 43;

        readonly byte[] buffer;

        public Stx(byte[] buffer)
        {
            if (buffer == null || buffer.Length < Length + 1)
                throw new ArgumentException("An SBC frame has at least " + (Length + 1) + " bytes.");
            this.buffer = buffer;
        }

        public byte Ident
        {
            get { return buffer[2]; }
        }

        public string StxString
        {
            get { return Encoding.ASCII.GetString(buffer, StationOffset, StationLength).TrimEnd('\0', ' '); }
        }

        public byte IsClientAnswer
        {
            get { return buffer[ClientAnswerOffset]; }
            set { buffer[ClientAnswerOffset] = value; }
        }

        public int BodyLength
        {
            get { return buffer.ReadUInt16(44); }
        }

        public string GetStxString()
        {
            return "STX: ident " + Ident + ", station '" + StxString + "', client answer " + IsClientAnswer + ", body " + BodyLength + " bytes";
        }
    }

    /// <summary>
    /// The last byte of an SBC frame.
    /// </summary>
    public class Etx
    {
        public const byte Value = 0x03;

        readonly byte etx;

        public Etx(byte etx)
        {
            this.etx = etx;
        }

        public string GetEtxString()
        {
            return "ETX: " + etx + (etx == Value ? "" : " (not ETX)");
        }
    }

    /// <summary>
    /// Body of a poll request: station address, sequence number, record count.
    /// </summary>
    public class PollRequest
    {
        protected readonly List<byte> data;

        public PollRequest(List<byte> data)
        {
            this.data = data;
        }

        public byte Address { get { return data.Count > 0 ? data[0] : (byte)0; } }

        public byte Sequence { get { return data.Count > 1 ? data[1] : (byte)0; } }

        public byte RecordsCount { get { return data.Count > 2 ? data[2] : (byte)0; } }

        public string GetPollRequestString()
        {
            return "Poll request: address " + Address + ", sequence " + Sequence + ", records " + RecordsCount;
        }
    }

    /// <summary>
    /// Body of a poll response: the request's head and its 8 + 2 byte records.
    /// </summary>
    public class PollResponse : PollRequest
    {
        public PollResponse(List<byte> data) : base(data)
        {
        }

        public IEnumerable<byte[]> Records
        {
            get
            {
                for (int i = 3; i + 10 <= data.Count; i += 10)
                    yield return data.Skip(i).Take(10).ToArray();
            }
        }

        public string GetPollResponseString()
        {
            var text = new StringBuilder("Poll response: address " + Address + ", sequence " + Sequence + ", records " + RecordsCount);
            foreach (byte[] record in Records)
                text.Append("\n  value " + BitConverter.ToInt64(record, 0) + ", status " + record.ReadUInt16(8));
            return text.ToString();
        }
    }

    /// <summary>
    /// The sync requests that open the main chain with the bridge: one per frame kind (poll
    /// response, poll request), so the bridge answers the kind its client speaks.
    /// </summary>
    public class SyncRequest
    {
        public IEnumerable<byte[]> GetAllSyncRequests()
        {
            foreach (byte ident in new byte[] { 1, 2 })
                yield return Packet.CreateSyncRequestPacket(new byte[] { ServerController.ChainIdMain, ident }).Bytes;
        }
    }
}
