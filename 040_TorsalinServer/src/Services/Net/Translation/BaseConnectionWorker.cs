/*
 * Relays traffic between a client endpoint and a bridge endpoint, one bridge chain link with many
 * client chain links keyed by a one-byte chain id. Start first reads one captured answer from the
 * client side, decodes and logs it, then opens the bridge link (chain id 1) and replays those
 * bytes to the bridge after the sync requests. Data arriving from the bridge goes to
 * BridgeDataGot, which routes it to the client chain with the matching id or asks
 * DoIfChainNotExist for one. FragmentAndSendToBridge does the opposite direction, cutting a
 * payload into numbered packets that fit bufferLength. The client list and the ignore list each
 * have their own lock object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net;
using Torsalin.Server.Util;
using Torsalin.Common.Logging;
using System.Threading;
using Torsalin.Server.Services.Net.Translation.ChainLinks;
using System.Xml;
using Logger = Torsalin.Server.Util.Logger;

namespace Torsalin.Server.Services.Net.Translation
{
    /// <summary>
    /// Base class. Have in his work objects: 1 bridge chain, many chains to clients.
    /// Bridge chain have socket, connected to server and waiting response from server.
    /// Need: implement method DoIfChainNotExist for close connection with client.
    /// </summary>
    public class BaseConnectionWorker : IDisposable
    {
        /// <summary>
        /// Created in the constructor under the name "{clientPort}to{bridgePort}" and renamed by
        /// Initialize once LogPrefix is known.
        /// </summary>
        protected Logger log;

        /// <summary>
        /// Address and port of the bridge side; the bridge chain link connects to them in Start.
        /// </summary>
        protected readonly IPAddress bridgeIpAddress;
        protected readonly int bridgePort;

        /// <summary>
        /// Address and port of the client side; Start reads its first captured answer from them.
        /// </summary>
        protected readonly IPAddress clientIpAddress;
        protected readonly int clientPort;

        /// <summary>
        /// From all bytes (256) get maximum, that can fit in packet with data (8 bytes in header).
        /// Param cannot be higher that 248.
        /// And lower that 64.
        /// </summary>
        protected int bufferLength;
        /// <summary>
        /// Null until Start runs, so Stop checks it, while GetInfo, SendSyncRequest and
        /// FragmentAndSendToBridge assume Start has already set it.
        /// </summary>
        protected BaseChainLink bridgeChainLink;
        protected readonly object bridgeChainLinkLock;

        /// <summary>
        /// Bytes reserved for the packet header; FragmentAndSendToBridge puts bufferLength minus
        /// this into each packet as payload.
        /// </summary>
        protected const int headerLength = 8;

        /// <summary>
        /// Client chains that BridgeDataGot searches by ChainId, always while holding
        /// clientChainLinksLock.
        /// </summary>
        protected List<BaseChainLink> clientChainLinks;
        protected readonly object clientChainLinksLock;
        /// <summary>
        /// Chain ids whose bridge data is dropped. In this class it is only read, in BridgeDataGot,
        /// under ignoringChainIdsLock.
        /// </summary>
        private readonly List<byte> ignoringChainIds;
        private readonly object ignoringChainIdsLock;

        public BaseConnectionWorker(string bridgeIp, int bridgePort, string clientIp, int clientPort, int bufferLength) : base()
        {
            // IPAddress.Parse throws on a malformed address, so a bad configuration fails here
            // rather than when connecting.
            bridgeIpAddress = IPAddress.Parse(bridgeIp);
            this.bridgePort = bridgePort;

            clientIpAddress = IPAddress.Parse(clientIp);
            this.clientPort = clientPort;

            log = new Logger(Mode.File);
            log.Name = $@"{clientPort}to{bridgePort}";

            this.bufferLength = bufferLength;
            bridgeChainLink = null;
            bridgeChainLinkLock = new object();

            clientChainLinks = new List<BaseChainLink>();
            clientChainLinksLock = new object();
            ignoringChainIds = new List<byte>();
            ignoringChainIdsLock = new object();
        }

        /// <summary>
        /// One worker of the service's configuration:
        /// &lt;worker clientIp="127.0.0.1" clientPort="17047" bridgeIp="127.0.0.1" bridgePort="17048" bufferLength="248" /&gt;
        /// </summary>
        public BaseConnectionWorker(XmlElement element)
            : this(element.GetAttribute("bridgeIp"), int.Parse(element.GetAttribute("bridgePort")),
                element.GetAttribute("clientIp"), int.Parse(element.GetAttribute("clientPort")), int.Parse(element.GetAttribute("bufferLength")))
        {
        }

        /// <summary>
        /// Put before the worker's log name by Initialize (the service's name).
        /// </summary>
        public string LogPrefix { get; set; }

        /// <summary>
        /// Must run after LogPrefix is set, otherwise the prefix is missing from the log name.
        /// </summary>
        public virtual void Initialize()
        {
            log.Name = LogPrefix + " " + clientPort + "to" + bridgePort;
        }

        /// <summary>
        /// Calls only Dispose, which sets a flag. Links are closed by Stop, so call Stop first.
        /// </summary>
        public virtual void UnInitialize()
        {
            Dispose();
        }

        public virtual void Start()
        {
            log.WriteInformation("First step: writing and analyze what bytes I have and immediately send to bridge.");
            byte[] packetsToSendToBridge = null;
            // Reads one answer from the client endpoint. A null or empty result skips the replay,
            // and the bridge link is opened anyway.
            var dr = new DirectionReceiverLogger(clientIpAddress, clientPort.ToString(), Mode.File);
            byte[] bytes = dr.GetAnswer();
            if (bytes != null && bytes.Length > 0)
            {
                // ParseAndSend returns the same array it is given, so these are the raw client
                // bytes that get replayed to the bridge below.
                packetsToSendToBridge = ParseAndSend(bytes);
                log.WriteInformation("I am finished. Now I need to sleep, cause, this VPN server can disconnect us.");
                Thread.Sleep(TimeSpan.FromSeconds(10)); // give some time to receive response
            }
            else
                log.WriteInformation("This packet without response. Working to another packets....");

            log.WriteInformation("Third step: Start to work, that communication not broken. Start chain link for translate requests from clients to bridge chain and backwards.");
            // The bridge link always gets chain id 1. Handlers are attached before StartMainWork
            // so that no early data or disconnect event is missed.
            bridgeChainLink = new BaseChainLink(bridgeIpAddress, bridgePort, 1, Mode.File, log.Mode);
            bridgeChainLink.DataGotEventHandler += BridgeDataGot;
            bridgeChainLink.DisconnectedEventHandler += BridgeChainLinkDisconnected;
            bridgeChainLink.StartMainWork();


            if (packetsToSendToBridge != null)
            {
                log.WriteInformation("Second step: waiting for bridge chain available and send.");
                // Polls every 100 ms with no timeout, so Start blocks until the bridge link can
                // send.
                while (bridgeChainLink.CanSendData() == false)
                    Thread.Sleep(100);
                // Sent once the bridge chain is up (before it there is no link to send them on).
                SendSyncRequest();

                var allDataCorrect = true;
                var packetsToSendToBridgeOC = packetsToSendToBridge.ToList();
                // Replays the bytes in 10-byte pieces (8 + 2). With 25 bytes, pieces start at
                // offsets 0 and 10, and the last 5 bytes are never sent because fewer than 10
                // remain.
                while (packetsToSendToBridgeOC.Count >= 8 + 2)
                {
                    var packetToSend = packetsToSendToBridgeOC.Take(8 + 2).ToList();
                    // The bool &= does not short-circuit, so every piece is sent even after one
                    // fails; the 15-second sleep happens only if all succeeded.
                    allDataCorrect &= bridgeChainLink.SendDataAndCheck(packetToSend.ToArray()) == true;
                    packetsToSendToBridgeOC = packetsToSendToBridgeOC.Skip(8 + 2).ToList();
                }
                if (allDataCorrect == true)
                {
                    log.WriteInformation("Chain for this request is done. I sleep. Sleep. Sleeeeeeeeeeeeeeeeeeeeeeeeep. For 15 seconds.");
                    Thread.Sleep(15 * 1000);
                }
            }

        }

        /// <summary>
        /// The client list is walked without taking clientChainLinksLock.
        /// </summary>
        public virtual void Stop()
        {
            log.WriteInformation("");

            if (bridgeChainLink != null)
                bridgeChainLink.CloseAll();
            foreach (var chain in clientChainLinks)
                chain.CloseAll();
        }

        /// <summary>
        /// Bytes are from bridge chain. Need to send them to some chain.
        /// </summary>
        protected void BridgeDataGot(byte senderChainId, byte[] bytes)
        {
            // Returns before any lookup, so data for an ignored id never reaches a client chain or
            // DoIfChainNotExist.
            lock (ignoringChainIdsLock)
                if (ignoringChainIds.Any(x => x == senderChainId) == true)
                {
                    log.WriteInformation("Ignoring packet, cause this chain place was free.");
                    return;
                }

            log.WriteInformation("Data got from bridge chain.");
            log.WriteInformation("senderChainId = " + senderChainId);

            BaseChainLink findedBridgeChainLink;

            // DoIfChainNotExist runs inside this lock, so an override can add to clientChainLinks
            // without its own locking.
            lock (clientChainLinksLock)
            {
                findedBridgeChainLink = clientChainLinks.FirstOrDefault(x => x.ChainId == senderChainId);

                if (findedBridgeChainLink == null)
                    findedBridgeChainLink = DoIfChainNotExist(senderChainId);

            }

            if (findedBridgeChainLink != null)
            {
                findedBridgeChainLink.SendDataAndCheck(bytes);
            }
            else
            {
                // With no client chain for this id, the bytes are decoded for the log only. Since
                // ParseAndSend returns its input, this throws unless the first two incoming bytes
                // are both 0.
                var packets = ParseAndSend(bytes);
                if (packets[0] != 0 || packets[1] != 0)
                    throw new Exception("error");
            }
        }

        /// <summary>
        /// Parse and print data from bytes array.
        /// </summary>
        private byte[] ParseAndSend(byte[] buff)
        {
            // Expects a 3 + 43 byte start block, then the data, then one ETX byte. Input under 47
            // bytes throws at RemoveAt or Last below.
            var stx = new Stx(buff);
            log.WriteInformation(stx.GetStxString());

            log.WriteInformation("IS CLIENT ANSWER? " + stx.IsClientAnswer);
            if (stx.IsClientAnswer == 1)
            {
                log.WriteError("ILLEGAL STATE: IS_CLIENT_ANSWER flag is enabled in %43");
                log.WriteError("Setting to 0. Error has occurred.");
                // The flag is reset only on the Stx object; the array returned below is the
                // caller's array as it was passed in.
                stx.IsClientAnswer = 0;
            }

            var data = buff.Skip(3 + 43).ToList();
            data.RemoveAt(data.Count - 1);
            var etx = new Etx(buff.Skip(3 + 43).Last());
            // Ident 1 with "SBC" in the start string is logged as a poll response, and Ident 2 as
            // a poll request. Anything else throws, so callers must expect exceptions for unknown
            // packets.
            if (stx.Ident == 1)
            {
                if (stx.StxString.Contains("SBC"))
                {
                    var pr = new PollResponse(data);
                    log.WriteInformation(pr.GetPollResponseString());
                }
                else
                    throw new Exception($"{nameof(AnalizePacket)}: cannot determine type of packet.");
            }
            else if (stx.Ident == 2)
            {
                if (stx.StxString.Contains("SBC"))
                {
                    var pr = new PollRequest(data);
                    log.WriteInformation(pr.GetPollRequestString());
                }
                else
                    throw new Exception($"{nameof(AnalizePacket)}: cannot determine type of packet.");
            }
            else
                throw new Exception($"{nameof(AnalizePacket)}: cannot determine type of packet. Ident = {stx.Ident}");

            log.WriteInformation(etx.GetEtxString());
            log.WriteInformation("Bytes to send: \n");

            return buff;
        }

        /// <summary>
        /// Same classification as ParseAndSend, but on an already parsed Packet, and it also logs
        /// the packet number and total count.
        /// </summary>
        private void AnalizePacket(Packet packet)
        {
            log.WriteInformation(packet.GetStxString());

            if (packet.Ident == 1)
            {
                if (packet.StxString.Contains("SBC"))
                {
                    var pr = (new PollResponse(packet.Data));
                    log.WriteInformation(pr.GetPollResponseString());
                }
                else
                    throw new Exception($"{nameof(AnalizePacket)}: cannot determine type of packet.");
            }
            else if (packet.Ident == 2)
            {
                if (packet.StxString.Contains("SBC"))
                {
                    var pr = (new PollRequest(packet.Data));
                    log.WriteInformation(pr.GetPollRequestString());
                }
                else
                    throw new Exception($"{nameof(AnalizePacket)}: cannot determine type of packet.");
            }
            else
                throw new Exception($"{nameof(AnalizePacket)}: cannot determine type of packet. Ident = {packet.Ident}");

            log.WriteInformation($"Packet number (forbidden zero): {packet.PacketNumber}");
            log.WriteInformation($"All packets count (forbidden zero): {packet.PacketsCount}");
        }

        /// <summary>
        /// Base version logs and returns null, which makes BridgeDataGot fall back to decoding the
        /// bytes. Derived workers override it to supply or create the client chain. It is called
        /// while clientChainLinksLock is held.
        /// </summary>
        protected virtual BaseChainLink DoIfChainNotExist(byte chainId)
        {
            log.WriteError("CLIENT CHAINS NOT WORKS IN BaseConnectionWorker, need method!!!");
            return null;
        }

        /// <summary>
        /// BufferLength = 64 bytes.
        /// Header = 8 bytes.
        /// Without header = 64 - 8 = 56 bytes.
        /// If data.Length == 56, decompose on 1 packet.
        /// If data.Length == 57, decompose on 2 packets.
        /// If data.Length = 56 * 255 = 14280 bytes, decompose on 255 packets.
        /// </summary>
        protected void FragmentAndSendToBridge(byte senderChainId, byte[] bytes)
        {
            // Example: bufferLength 248 gives 240 payload bytes per packet. A 500-byte payload
            // gives Ceiling(2.08) = 3 packets, at offsets 0, 240 and 480. Empty input gives 0,
            // raised to 1 below, so one empty packet is still sent.
            var countOfPackets = (int)Math.Ceiling((double)bytes.Length / (bufferLength - headerLength));
            if (countOfPackets == 0)
                countOfPackets = 1;
            var countOfBytesInMainPacket = bufferLength - headerLength;

            log.WriteInformation("countOfPackets = " + countOfPackets);
            log.WriteInformation("countOfBytesInMainPacket = " + countOfBytesInMainPacket);

            for (byte currentPacketNumber = 0; currentPacketNumber < countOfPackets; currentPacketNumber++)
            {
                int startOfCut = currentPacketNumber * countOfBytesInMainPacket;
                int count = countOfBytesInMainPacket;

                // Only the last packet is shortened. In the 500-byte example it takes Min(240, 500
                // - 480) = 20 bytes.
                if ((currentPacketNumber + 1) == countOfPackets)
                {
                    var takeLastBytesForSendCount = bytes.Length - startOfCut;
                    count = takeLastBytesForSendCount > count ? count : takeLastBytesForSendCount;
                }

                log.WriteInformation("bufferLength = " + bufferLength);
                log.WriteInformation($"currentPacketNumber = {currentPacketNumber}");
                log.WriteInformation($"startOfCut = {startOfCut}");
                log.WriteInformation($"startOfCut + count = {startOfCut + count}");

                byte[] bytesForSend = bytes.Skip(startOfCut).Take(count).ToArray();

                log.WriteInformation("Sending packet number: " + currentPacketNumber);

                // Each packet carries the bridge chain id, the client chain id it came from, its
                // zero-based number and the total count, so the receiver can reassemble it.
                bridgeChainLink.SendDataAndCheck((byte)bridgeChainLink.ChainId, (byte)senderChainId, currentPacketNumber, countOfPackets, bytesForSend);
            }
        }

        /// <summary>
        /// Bytes are from client chain. Need to check, that packet full completed.
        /// If client chain closed the session, close client chain with this bridge chain.
        /// </summary>
        protected void ClientDataGot(byte senderChainId, byte[] bytes)
        {
            // Only logs; the bytes are not forwarded to the bridge here.
            log.WriteInformation("Data got from client chain.");
        }

        /// <summary>
        /// Need to close session with client and bridge or reinit connection to client or bridge.
        /// </summary>
        protected void ClientChainLinkOnDisconnected(byte chainId)
        {
            log.WriteWarning($"Chain link with client {clientIpAddress}:{clientPort} was recently disconnected...");
        }

        /// <summary>
        /// Only logs; nothing in this method reconnects or resets bridgeChainLink.
        /// </summary>
        protected void BridgeChainLinkDisconnected(byte chainId)
        {
            log.WriteError($"Chain link with bridge {bridgeIpAddress}:{bridgePort} was recently disconnected...");
            log.WriteWarning($"I try to reconnect...");

        }

        protected void SendSyncRequest()
        {
            // Every request returned is sent in order on the bridge link, which must already
            // accept data; Start ensures that by polling CanSendData first.
            var requests = new SyncRequest().GetAllSyncRequests();
            foreach(var request in requests) // Send all sync requests... Try to determine client type...
                bridgeChainLink.SendDataAndCheck(request);
        }

        public string GetInfo()
        {
            var strB = new StringBuilder();

            strB.AppendLine(GetType().ToString());
            strB.AppendLine();
            // Throws if called before Start, because bridgeChainLink is still null then.
            strB.AppendLine("bodyBuffer: " + GetByteArrString(bridgeChainLink.GetBodyBuffer()));

            strB.AppendLine(bridgeChainLink.GetInfo());

            strB.AppendLine("clientChainLinks.Count: " + clientChainLinks.Count);
            foreach (var clientChain in clientChainLinks)
                strB.AppendLine(clientChain.GetInfo());

            strB.AppendLine(log.GetInfo());
            return strB.ToString();
        }

        /// <summary>
        /// Formats as "byte[N] { b1 b2 ... }". For example, {1, 2, 3} becomes "byte[3] { 1 2 3 }".
        /// </summary>
        private string GetByteArrString(byte[] bytes)
        {
            var strB = new StringBuilder();
            strB.Append("byte[" + bytes.Length + "] { ");
            foreach (var b in bytes)
                strB.Append(b + " ");
            strB.Append("}");

            return strB.ToString();
        }

        #region IDisposable Support
        private bool disposed;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only marks the worker as disposed; a second call does nothing. No socket or link is
        /// released here.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!disposed)
            {
                disposed = true;
            }
        }
        #endregion
    }
}
