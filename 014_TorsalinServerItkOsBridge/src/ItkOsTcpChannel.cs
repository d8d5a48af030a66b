/*
 * Connects a TCP peer that speaks a binary packet protocol, framed by ItkOsSnapParser, to this
 * server's observers and processing center. Incoming bytes go from accepted TcpClients through
 * ReadCallback into the parser, whose events reach the parser_* handlers; these decode
 * notifications, messages and files into "#80" text commands for observers, and answer some
 * packets with the parser's echo as a ticket. Outgoing text goes the other way:
 * SendMessageToServer builds a packet and queues it, and the send worker writes the queue to every
 * connected client. Three workers handle accepting, idle-connection checks and sending; Start must
 * run first because it loads the scenario file cache and the statistic service that
 * CheckAbonentAlive uses. The connections dictionary and the listener are guarded by
 * connectionsLock, and each outgoing queue by its own sync object.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;

using Torsalin.Common;
using Torsalin.Common.Data;
using Torsalin.Common.Extensions;
using Torsalin.Common.Logging;
using Torsalin.Common.Observer;
using Torsalin.Common.Querying;
using Torsalin.Common.Threading;
using Torsalin.Exceptions;
using Torsalin.Interfaces.Statistic;
using Torsalin.ReferenceCollector;
using Torsalin.Server.Services.Processing;

namespace Torsalin.Server.ItkOs.Bridge
{
    public class ItkOsTcpChannel : ObservableSubject, IItkOsTcpChannel
    {
        private bool disposed;

        /// <summary>
        /// One parser serves all connections; its events are wired in the constructor and raised
        /// from ReadCallback through GotData, and it also builds the outgoing packet bytes in
        /// SendMessageToServer.
        /// </summary>
        private readonly ItkOsSnapParser parser = new ItkOsSnapParser();
        /// <summary>
        /// Running outgoing packet counter in the range 1..65535; it wraps from 65535 back to 1, so
        /// after the first send it is never 0.
        /// </summary>
        private int outputNumber;
        /// <summary>
        /// Each accepted client with its read buffer and last activity time; the accept callback,
        /// the read callbacks and two of the workers reach it under connectionsLock.
        /// </summary>
        private readonly Dictionary<TcpClient, TcpConnectionInfo> connections = new Dictionary<TcpClient, TcpConnectionInfo>();
        private TcpListener listener;
        private readonly string address;
        private readonly object connectionsLock = new object();
        private readonly int port = 6666;
        private readonly string scenariosFolder;
        private readonly ItkOsBridgeSourceType bridgeAbonentType;
        /// <summary>
        /// Configured bridge number, required in BridgeAbonents mode; CheckAbonentAlive also treats
        /// it as alive in every mode.
        /// </summary>
        private readonly int? bridgeAbonent;
        /// <summary>
        /// Number learned from the peer in ItkOsAbonents mode: every incoming ticket, ping, ping
        /// answer, data or request packet overwrites it with the packet's destination. Until it is
        /// set, SendMessageToServer parks messages in messagesToSend2.
        /// </summary>
        private int? bridgeAbonentFromItkOs;
        /// <summary>
        /// Set when the listener cannot start; volatile because worker threads read it. While it is
        /// set, the accept worker retries after 3000 ms and the connection check skips its work
        /// every 5000 ms.
        /// </summary>
        volatile bool isError;
        /// <summary>
        /// Scenario texts keyed by upper-cased file name, such as "ALARM1.HDR"; LoadFileCache fills
        /// it at Start and it is only read afterwards.
        /// </summary>
        private readonly Dictionary<string, string> filesCache = new Dictionary<string, string>();
        private readonly Encoding encoding = Encoding.UTF8;

        /// <summary>
        /// Finished packets waiting for the send worker; guarded by messagesToSendSyncObject and
        /// drained all at once by DoSendToServerWork.
        /// </summary>
        public List<byte[]> messagesToSend = new List<byte[]>();
        public Object messagesToSendSyncObject = new Object();

        /// <summary>
        /// Messages submitted in ItkOsAbonents mode before the peer supplied a number, kept as the
        /// raw SendMessageToServer arguments so they can be replayed once bridgeAbonentFromItkOs is
        /// known.
        /// </summary>
        public List<Tuple<int, string, bool, string, byte?>> messagesToSend2 = new List<Tuple<int, string, bool, string, byte?>>();
        public Object messagesToSend2SyncObject = new Object();

        IStatistic statistic;

        /// <summary>
        /// Value is the queue length at which SendMessageToServer refuses new messages.
        /// </summary>
        public IntervalValue<int> messagesToSendCapacity = new IntervalValue<int>(1000, 1000, 10, 10000);
        public string ProcessingCenterName { get; set; }

        AsynchronousSealedWorker acceptClientsWorker;
        AsynchronousSealedWorker checkConnectionsWorker;
        AsynchronousSealedWorker sendToServerWorker;

        /// <summary>
        /// Stores the settings and wires the parser events but opens no socket; the accept worker
        /// creates the listener in its first round after Start.
        /// </summary>
        public ItkOsTcpChannel(
                string address,
                int port,
                string scenariosFolder,
                ItkOsBridgeSourceType bridgeAbonentType,
                int? bridgeAbonent,
                string processingCenterName
            )
        {
            ProcessingCenterName = processingCenterName;
            this.address = address;
            this.port = port;
            this.scenariosFolder = scenariosFolder;
            this.bridgeAbonentType = bridgeAbonentType;
            this.bridgeAbonent = bridgeAbonent;

            log = new Logger(GetType().Name);

            parser.SnapDataGot += parser_SnapDataGot;
            parser.SnapGotTicket += parser_SnapGotTicket;
            parser.SnapGotFireHazardTicket += ParserOnSnapGotFireHazardTicket;
            parser.SnapGotPing += parser_SnapGotPing;
            parser.SnapGotPingAnswer += parser_SnapGotPingAnswer;
            parser.SnapRequestGot += parser_SnapRequestGot;

            // Each worker runs its delegate in rounds, and each delegate sets the worker's
            // WaitTimeout itself to pace the next round.
            acceptClientsWorker = new AsynchronousSealedWorker(DoAcceptClientsWork, 0);
            checkConnectionsWorker = new AsynchronousSealedWorker(DoCheckConnectionsWork, 0);
            sendToServerWorker = new AsynchronousSealedWorker(DoSendToServerWork, 0);
            // hands the commands of SendToObservers to the observers
            observableSubjectWorker = new AsynchronousSealedWorker(null);
        }

        /// <summary>
        /// Finalizer path: Dispose(false) only marks the object disposed and calls the base; it
        /// touches no worker, socket or logger.
        /// </summary>
        ~ItkOsTcpChannel()
        {
            Dispose(false);
        }

        /// <summary>
        /// Runs only once because of the disposed flag. Stop runs before the workers are disposed,
        /// and DoAcceptTcpClientCallback checks acceptClientsWorker for null, so clearing that
        /// field here also makes late accept callbacks return early.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposed)
                return;

            if (disposing)
            {
                Stop();

                if (acceptClientsWorker != null)
                {
                    acceptClientsWorker.Dispose();
                    acceptClientsWorker = null;
                }

                if (checkConnectionsWorker != null)
                {
                    checkConnectionsWorker.Dispose();
                    checkConnectionsWorker = null;
                }

                if (sendToServerWorker != null)
                {
                    sendToServerWorker.Dispose();
                    sendToServerWorker = null;
                }

                if (log != null)
                {
                    log.Dispose();
                    log = null;
                }
            }

            disposed = true;
            base.Dispose(disposing);
        }

        #region interface

        public void Start()
        {
            // The statistic service must be in place before any handler runs because
            // CheckAbonentAlive queries it; Stop clears it again.
            statistic = RC.GetUnsafe<IStatistic>();

            // The scenario cache is loaded before the workers start, so notification handlers only
            // see it after it is complete.
            LoadFileCache();

            acceptClientsWorker.Start(ThreadPriority.Normal);
            checkConnectionsWorker.Start(ThreadPriority.Normal);
            sendToServerWorker.Start(ThreadPriority.Normal);
            StartNotify();
        }

        public void Stop()
        {
            // Each worker gets 2000 ms to stop; StopListener then closes the listener and all
            // client connections.
            acceptClientsWorker.Stop(2000);
            checkConnectionsWorker.Stop(2000);
            sendToServerWorker.Stop(2000);
            StopNotify();

            StopListener();

            statistic = null;
        }

        /// <summary>
        /// Отправить сообщение на сервер.
        /// </summary>
        /// <param name="abonentFrom">От абонента</param>
        /// <param name="message">Сообщение</param>
        public void SendMessageToServer(int abonentFrom, string message, bool isAlert = false, string fireHazardKey = "", byte? messageCode = null)
        {
            // A full queue rejects the message with an exception, so the queue cannot grow past
            // the limit through this check.
            if (messagesToSend.Count >= messagesToSendCapacity.Value)
                throw new TorsalinException("Переполнение очереди на отправку в ИТК ОС");

            // Chooses the sender number written into the packet: the caller's own number, the
            // configured bridge number or the number learned from the peer. Example: in
            // BridgeAbonents mode with bridgeAbonent 500, a call from abonent 12 is sent as 500.
            int abonent;
            switch(bridgeAbonentType)
            {
                case ItkOsBridgeSourceType.DirectAbonents:
                    {
                        abonent = abonentFrom;
                        break;
                    }
                case ItkOsBridgeSourceType.BridgeAbonents:
                    {
                        if (bridgeAbonent == null)
                            throw new TorsalinException("Мост в режиме ItkOsBridgeSourceType.BridgeAbonents перед использованием должен получить номер в файле конфигурации.");
                        abonent = bridgeAbonent.Value;
                        break;
                    }
                case ItkOsBridgeSourceType.ItkOsAbonents:
                    {
                        // With no learned number yet, the message is parked in messagesToSend2 and
                        // the caller still gets an exception; DoSendToServerWork replays the
                        // parked call once a number arrives.
                        if (bridgeAbonentFromItkOs == null)
                        {
                            lock (messagesToSend2SyncObject)
                                messagesToSend2.Add(new Tuple<int, string, bool, string, byte?>(abonentFrom, message, isAlert, fireHazardKey, messageCode));

                            throw new TorsalinException("Мост в режиме ItkOsBridgeSourceType.ItkOsAbonents перед использованием должен получить номер от ИткОс.");
                        }
                        abonent = bridgeAbonentFromItkOs.Value;
                        break;
                    }
                default:
                    // Any other mode drops the message silently.
                    return;
            }

            log.Debug(String.Format("Отправка сообщения на ИТК ОС от абонента {0}: {1}", abonent, message));

            // Body layout: four fixed bytes, the sender number in three bytes low byte first, the
            // counter in two bytes, a type byte, the send time in four bytes, then the UTF-8 text.
            // Example: abonent 70000 (0x011170) becomes 0x70, 0x11, 0x01.
            List<byte> snapData = new List<byte>();
            snapData.AddRange(new byte[] { 0x20, 0x20, 0x17, 0x32 });
            snapData.AddRange(new[] { (byte)(abonent % 256), (byte)((abonent >> 8) % 256), (byte)((abonent >> 16) % 256) });
            // Counter example: 65534 becomes 65535, and 65535 becomes 1.
            outputNumber = outputNumber < 65535 ? outputNumber + 1 : 1;
            snapData.AddRange(new[] { (byte)(outputNumber % 256), (byte)((outputNumber >> 8) % 256) });
            // An explicit messageCode replaces the isAlert choice between 0x41 and 0x32.
            if (messageCode == null)
                snapData.Add(isAlert ? (byte)0x41 : (byte)0x32);
            else
                snapData.Add(messageCode.Value);
            // Seconds since the Unix epoch, computed from local DateTime.Now so that the value
            // includes the machine's UTC offset, written low byte first.
            int seconds = Convert.ToInt32(Math.Round((DateTime.Now - new DateTime(1970, 1, 1)).TotalSeconds));
            snapData.Add((byte)(seconds % 256));
            snapData.Add((byte)((seconds >> 8) % 256));
            snapData.Add((byte)((seconds >> 16) % 256));
            snapData.Add((byte)((seconds >> 24) % 256));
            snapData.AddRange(encoding.GetBytes(message));

            // The parser turns the body into the bytes that get queued; fireHazardKey is passed
            // along to it.
            byte[] resultMessage = parser.SnapSendPacket(this, abonent, 0, 1, 1, 0, snapData.ToArray(), fireHazardKey);

            // Only the queue changes here; the send worker thread does the actual writing.
            lock (messagesToSendSyncObject)
                messagesToSend.Add(resultMessage);
        }
        #endregion

        #region private methods

        /// <summary>
        /// Метод-обработчик.
        /// </summary>
        /// <param name="sender">Объект, вызвавший событие.</param>
        /// <param name="e">Параметры события.</param>
        public void ParserOnSnapGotFireHazardTicket(object sender, DataSendTicketEventArgs e)
        {
            // The event's Key is turned into text and forwarded only when that text is not empty.
            var abonent = e.Key.ToString();
            if (!String.IsNullOrEmpty(abonent))
            {
                IProcessingCenter center = RC.Get<IProcessingCenter>(ProcessingCenterName);
                if (center != null)
                {
                    // Builds an added DataMessage whose XML body carries the key both as the Value
                    // attribute and as element text, and hands it to the processing center named
                    // by ProcessingCenterName; if no such center is registered, nothing happens.
                    var messageHeader = new DataMessageHeader {MessageFrom = "PriravoServicesServer", MessageTo = "PriravoServicesClient", MessageSubject = "ItkOsMessage"};
                    var messageBody = new XElement("PriravoServices",
                                                          new XElement("ServerReply",
                                                                              new XAttribute("Name", "ItkOsMessage"),
                                                                              new XAttribute("Value", abonent), abonent
                                                                              )
                                                          );
                    var dataMessage = new DataMessage {MessageHeader = messageHeader, MessageBody = messageBody.ToStringNoCheckCharacters()};
                    var entity = new EntityStateEntry(dataMessage, EntityState.Added);
                    center.Update(entity);
                }
            }
        }

        /// <summary>
        /// Получить квитанцию подтверждения.
        /// </summary>
        void parser_SnapGotTicket(object sender, DataSendTicketEventArgs e)
        {
            // In ItkOsAbonents mode the ticket's destination becomes the learned bridge number,
            // which releases messages parked in messagesToSend2.
            log.Debug(String.Format("Получена квитанция от ИТК ОС для абонента {0}", e.DestAbonent.ToString(CultureInfo.InvariantCulture)));

            if (bridgeAbonentType == ItkOsBridgeSourceType.ItkOsAbonents)
                bridgeAbonentFromItkOs = e.DestAbonent;
        }

        void parser_SnapGotPing(object sender, SnapDataGotEventArgs e)
        {
            log.Debug(String.Format("Пинг от ИТК ОС для абонента {0} | {1}", e.DestAbonent.ToString(CultureInfo.InvariantCulture), e.Data.ToHexString()));
            
            // Records the learned number, as every incoming handler does.
            if (bridgeAbonentType == ItkOsBridgeSourceType.ItkOsAbonents)
                bridgeAbonentFromItkOs = e.DestAbonent;

            // Pings with fewer than 3 data bytes always get a ticket; longer ones get one only
            // when byte 2 is 0x01 and the destination passes CheckAbonentAlive, and any other
            // value gets no ticket.
            if (e.Data.Length < 3)
            {
                // отправляем квитанцию подтверждения
                SendTicketToServer(e);
                return;
            }

            if (e.Data[2] == 0x01)
            {
                if (CheckAbonentAlive(e.DestAbonent))
                {
                    // отправляем квитанцию подтверждения
                    SendTicketToServer(e);
                }
            }
        }

        /// <summary>
        /// Logs the answer and records the learned number; no ticket is sent.
        /// </summary>
        private void parser_SnapGotPingAnswer(object sender, SnapDataGotEventArgs e)
        {
            log.Debug(String.Format("От ИТК ОС получен ответ на пинг для абонента {0} | {1}", e.SourceAbonent.ToString(CultureInfo.InvariantCulture), e.Data.ToHexString()));

            if (bridgeAbonentType == ItkOsBridgeSourceType.ItkOsAbonents)
                bridgeAbonentFromItkOs = e.DestAbonent;
        }

        /// <summary>
        /// Entry point for data packets: byte 3 selects the handler, and a ticket goes out only
        /// when the handler returns true. The start, finish and message handlers return false on
        /// every path, and ProcessFile returns false or ProcessMessage's result, so as written only
        /// unknown commands get a ticket here.
        /// </summary>
        private void parser_SnapDataGot(object sender, SnapDataGotEventArgs e)
        {
            if (bridgeAbonentType == ItkOsBridgeSourceType.ItkOsAbonents)
                bridgeAbonentFromItkOs = e.DestAbonent;

            // Packets shorter than 4 bytes carry no command byte and are ignored without a ticket.
            if (e.Data.Length < 4)
                return;

            switch (e.Data[3])
            {
                case 0x31: if (ProcessStartNotification(e.DestAbonent, e.SourceAbonent, e.Data, e)) { SendTicketToServer(e); } break;
                case 0x6C: if (ProcessFinishNotification(e.DestAbonent, e.SourceAbonent, e.Data, e)) { SendTicketToServer(e); } break;
                case 0x32: if (ProcessMessage(e.DestAbonent, e.SourceAbonent, e.Data, e)) { SendTicketToServer(e); } break;
                case 0xF0: if (ProcessFile(e.DestAbonent, e.SourceAbonent, e.Data, e)) { SendTicketToServer(e); } break;
                default: if (ProcessUnknownCommand(e.DestAbonent, e.SourceAbonent, e.Data, e)) { SendTicketToServer(e); } break;
            }
        }

        /// <summary>
        /// Logs any command that has no dedicated handler and returns true so that it gets a
        /// ticket.
        /// </summary>
        private bool ProcessUnknownCommand(int destAbonent, int sourceAbonent, byte[] data, SnapDataGotEventArgs e)
        {
            if (bridgeAbonentType == ItkOsBridgeSourceType.ItkOsAbonents)
                bridgeAbonentFromItkOs = e.DestAbonent;

            log.Debug(String.Format("От ИТК ОС получена неизвестная команда для абонента {0} | {1}", destAbonent, data.ToHexString()));

            // отправляем квитанцию подтверждения
            return true;
        }

        /// <summary>
        /// Decodes the start of a notification into one or two "#80" commands for observers; it
        /// returns false, so parser_SnapDataGot sends no ticket.
        /// </summary>
        private bool ProcessStartNotification(int destAbonent, int sourceAbonent, byte[] data, SnapDataGotEventArgs e)
        {
            if (data.Length < 10)
                return false;

            if (!CheckAbonentAlive(destAbonent))
                return false;

            log.Debug(String.Format("От ИТК ОС получено начало оповещения абонента {0}", destAbonent));

            // Control byte bits: bit 0 is the alert type, bits 1-2 the kind, bit 5 marks a trigger
            // and bit 6 delivery confirmation. Example: 0x63 gives type 1, kind 1, trigger 1,
            // confirmation 1.
            byte controlByte = data[9];
            int alertType = controlByte & 0x01;
            int alertKind = (controlByte & 0x06) >> 1;
            int triggerAttribute = (controlByte & 0x20) >> 5;
            int deliveryConfirmation = (controlByte & 0x40) >> 6;

            // Text offset: 10 header bytes, plus 4 bytes and the trigger size when a trigger is
            // present, plus 4 more. Example: with no trigger the offset is 14; with a trigger of
            // size 3 (bytes 10-11, low byte first) it is 10 + 7 + 4 = 21.
            int offset = 10;

            if (triggerAttribute == 1)
            {
                if (data.Length < 12)
                    return false;

                int sizeOfTrigger = data[10] + (data[11] << 8);
                offset += 4 + sizeOfTrigger;
            }
            offset += 4;

            // A data length equal to the offset is allowed and yields empty text.
            if (data.Length < offset)
                return false;

            string message = encoding.GetString(data, offset, data.Length - offset);
            string headerMessage = null;
            // With alert type 0 the text is a scenario name. message becomes the cached .hdr text,
            // or the name itself when no file exists, and headerMessage becomes the .msg text or
            // null.
            if (alertType == 0) // there is only one message
            {
	            string messageToParse = message;
                message = GetMessageHeader(messageToParse);
	            headerMessage = GetMessageBody(messageToParse);
            }

            // The command field is bytes 4-8 as upper-case hex; for example, 01 02 0A 0B 0C gives
            // "01020A0B0C".
            string command = ByteArrayToString(data, 4, 5);
            // The second field is "0" or "5" from the confirmation bit. The third maps kind 1 to
            // "2", kind 2 to "1" and anything else to "0".
            string isAlert = (deliveryConfirmation == 0) ? "0" : "5";
            string messageCode = "0";
            switch (alertKind)
            {
                case 1:
                    messageCode = "2";
                    break;
                case 2:
                    messageCode = "1";
                    break;
            }

            // The result is "#80", a newline, "command;field;code;\"text\"", a newline, ".", and a
            // newline.
            message = string.Format("#80{0}{1};{2};{3};{4}{0}.{0}", System.Environment.NewLine, command, isAlert,
                                    messageCode, PrepareToCsv(message));

            SendToObservers(message, destAbonent, e);

            // A .msg body that is not blank is sent as a second command, with second field "1" and
            // the same command and code.
            if (!string.IsNullOrWhiteSpace(headerMessage))
            {
                isAlert = "1";
                message = string.Format("#80{0}{1};{2};{3};{4}{0}.{0}", System.Environment.NewLine, command, isAlert,
                                        messageCode, PrepareToCsv(headerMessage));
                SendToObservers(message, destAbonent, e);
            }

            return false;
        }

        /// <summary>
        /// Turns the end of a notification into one observer command: byte 9 equal to 0x4F selects
        /// code "2", any other value "3". Here the code goes into the second field and the third is
        /// "0", unlike the start command.
        /// </summary>
        private bool ProcessFinishNotification(int destAbonent, int sourceAbonent, byte[] data, SnapDataGotEventArgs e)
        {
            if (data.Length < 10)
                return false;

            if (!CheckAbonentAlive(destAbonent))
                return false;

            log.Debug(String.Format("Завершение оповещения абонента {0}", destAbonent));

            string message, messageCode;
            if (data[9] == 0x4F)
            {
                message = "Завершение сеанса оповещения";
                messageCode = "2";
            }
            else
            {
                message = "Отмена сеанса оповещения абонента (Аварийный сброс)";
                messageCode = "3";
            }

            string command = ByteArrayToString(data, 4, 5);
            message = string.Format("#80{0}{1};{2};{3};{4}{0}.{0}", System.Environment.NewLine, command, messageCode, "0",
                                    PrepareToCsv(message));
            SendToObservers(message, destAbonent, e);

            return false;
        }

        /// <summary>
        /// Looks up "&lt;name&gt;.HDR" with the name upper-cased to match the cache keys; a miss is
        /// logged and the name itself is returned so the caller still has text. Example: "alarm1"
        /// becomes the key "ALARM1.HDR".
        /// </summary>
        private string GetMessageHeader(string messageCode)
        {
            string key = string.Format("{0}.hdr", messageCode).ToUpperInvariant();
            string result;
            if (filesCache.TryGetValue(key, out result))
                return result;

            log.Info(string.Format("Для сценария '{0}' отсутствует файл с сообщением.", messageCode));
            return messageCode;
        }

        /// <summary>
        /// Same lookup for ".MSG", but a miss returns null, which ProcessStartNotification treats
        /// as no second command.
        /// </summary>
        private string GetMessageBody(string messageCode)
        {
            string key = string.Format("{0}.msg", messageCode).ToUpperInvariant();
            string result;
            if (!filesCache.TryGetValue(key, out result))
                return null;
            return result;
        }

        /// <summary>
        /// Rebuilds the cache from the top level of scenariosFolder, without subfolders, keeping
        /// only .hdr and .msg files read as UTF-8; a folder that is missing or not set leaves the
        /// cache empty.
        /// </summary>
        private void LoadFileCache()
        {
            filesCache.Clear();

            if (string.IsNullOrWhiteSpace(scenariosFolder))
            {
                log.Warning("Папка с сценариями не задана.");
                return;
            }

            if (!Directory.Exists(scenariosFolder))
            {
                log.Warning(string.Format("Папка с сценариями не найдена: {0}.", scenariosFolder));
                return;
            }

            foreach (var fileFullName in Directory.GetFiles(scenariosFolder))
            {
                try
                {
                    var fileName = Path.GetFileName(fileFullName);
                    if (string.IsNullOrWhiteSpace(fileName) || (!fileName.EndsWith(".hdr", StringComparison.InvariantCultureIgnoreCase) && !fileName.EndsWith(".msg", StringComparison.InvariantCultureIgnoreCase)))
                        continue;

                    using (var sr = new StreamReader(fileFullName, Encoding.UTF8))
                    {
                        var fileText = sr.ReadToEnd();
                        // Add throws on a key that is already present, such as "a.hdr" and "A.HDR"
                        // on a case-sensitive file system; the catch logs the error and the first
                        // file stays.
                        filesCache.Add(fileName.ToUpperInvariant(), fileText);
                    }
                    log.Info(string.Format("Загружен файл: {0}", fileName));
                }
                catch (Exception e)
                {
                    log.Error(e);
                }
            }
        }

        /// <summary>
        /// Обработать файл от ИТК ОС.
        /// </summary>
        /// <param name="destAbonent">Получатель сообщения.</param>
        /// <param name="sourceAbonent">Источник сообщения.</param>
        /// <param name="data">Данные, полученные от ИТК ОС.</param>
        /// <param name="e">Аргументы события чтения данных.</param>
        private bool ProcessFile(int destAbonent, int sourceAbonent, byte[] data, SnapDataGotEventArgs e)
        {
            // Skips a file header of variable size and passes the remainder to ProcessMessage as
            // if it were a message packet.
            int offset = 0;

            if (data.Length < 6)
                return false;

            // Byte 4 bits: bits 0-1 select the control block size (2, 4, 8 or 16 bytes), bits 2-3
            // the length field size (1, 2, 4 or 8 bytes), and bits 6-7 the identifier type.
            // Example: 0x45 gives a 4-byte control block, a 2-byte length field and type 1.
            byte id = data[4];
            int lengthControl = id & 0x03;
            int dataTypeLength = (id & 0x0C) >> 2;
            int dataType = (id & 0xC0) >> 6;

            // Byte 5 bits: bits 0-1 are the checksum control, and bit 2 marks a part, after which
            // a total length field of the same size follows.
            byte control = data[5];
            int checkSumControl = control & 0x03;
            int messagePart = (control & 0x04) >> 2;

            offset = 6;

            int controlLength = 0;
            switch (lengthControl)
            {
                case 0x00:
                    controlLength = 2;
                    break;
                case 0x01:
                    controlLength = 4;
                    break;
                case 0x02:
                    controlLength = 8;
                    break;
                case 0x03:
                    controlLength = 16;
                    break;
            }
            offset += controlLength;

            // длина данных
            int length = 0;
            switch (dataTypeLength)
            {
                case 0x00:
                    length = 1;
                    break;
                case 0x01:
                    length = 2;
                    break;
                case 0x02:
                    length = 4;
                    break;
                case 0x03:
                    length = 8;
                    break;
            }

            // The length field must fit in the data before it is read.
            if (data.Length < offset + length)
                return false;

            // Reads the length field bytes starting from the last one.
            long dataLength = 0;
            for (int i = length; i > 0; i--)
                dataLength += (dataLength << 8) + data[offset + i - 1];

            offset += length;

            // общая длина данных
            if (messagePart == 1)
                offset += length;

            // смещение данных
            if (dataLength == 0)
            {
                // When the length is 0, the code also skips an 8-byte offset, a 2-byte header
                // length and an identifier of 4 bytes (type 1) or 16 bytes (type 2). Example: 0x45
                // with length 0 and no part flag gives 6 + 4 + 2 + 8 + 2 + 4 = 26.
                offset += 8;

                // длина шапки
                offset += 2;

                // идентификатор
                switch (dataType)
                {
                    case 0x01:
                        offset += 4;
                        break;
                    case 0x02:
                        offset += 16;
                        break;
                }
            }

            if (data.Length < offset) return false;

            log.Debug(String.Format("Получен файл для абонента {0} | {1}", destAbonent.ToString(CultureInfo.InvariantCulture), data.ToHexString()));

            // Only checksum control 1 with a live destination is forwarded, and the remainder must
            // still be at least 14 bytes long for ProcessMessage to emit anything.
            if (CheckAbonentAlive(destAbonent) && (checkSumControl == 0x01))
            {
                byte[] messageData = new byte[data.Length - offset];
                Array.Copy(data, offset, messageData, 0, messageData.Length);
                return ProcessMessage(destAbonent, sourceAbonent, messageData, e);
            }
            else
                return false;
        }

        /// <summary>
        /// Обработать сообщение от ИТК ОС.
        /// </summary>
        /// <param name="e">Аргументы события чтения данных.</param>
        private bool ProcessMessage(int destAbonent, int sourceAbonent, byte[] data, SnapDataGotEventArgs e)
        {
            // Message packets: bytes 4-8 are the command, byte 9 the kind, and the text starts at
            // byte 14. A 0x31 in byte 9 gives field "1", anything else "4". The method returns
            // false, so no ticket follows.
            if (data.Length < 14)
                return false;

            if (!CheckAbonentAlive(destAbonent))
                return false;

            string message = encoding.GetString(data, 14, data.Length - 14);
            string command = ByteArrayToString(data, 4, 5);
            string isAlert = data[9] == 0x31 ? "1" : "4";
            message = string.Format("#80{0}{1};{2};{3};{4}{0}.{0}", System.Environment.NewLine, command, isAlert, "0",
                                    PrepareToCsv(message));

            SendToObservers(message, destAbonent, e);

            return false;
        }

        /// <summary>
        /// Answers a connectivity check with a ticket only when the destination passes
        /// CheckAbonentAlive.
        /// </summary>
        private void parser_SnapRequestGot(object sender, SnapDataGotEventArgs e)
        {
            log.Debug(String.Format("Проверка связи ИТК ОС с моб. терминалом  {0} | {1}", e.DestAbonent, e.Data.ToHexString()));

            if (bridgeAbonentType == ItkOsBridgeSourceType.ItkOsAbonents)
                bridgeAbonentFromItkOs = e.DestAbonent;

            if (CheckAbonentAlive(e.DestAbonent))
            {
                // отправляем квитанцию подтверждения
                SendTicketToServer(e);
            }
        }

        /// <summary>
        /// Turns text into one quoted CSV field: it removes the listed control characters, trims,
        /// replaces each line break with "&lt;br&gt;", escapes quotes as \" and wraps the result in
        /// quotes. Example: a, CR LF, b "x" becomes "a&lt;br&gt;b \"x\"" inside quotes. Blank input
        /// returns an empty string without quotes.
        /// </summary>
        private static string PrepareToCsv(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
                return string.Empty;

            HashSet<char> except = new HashSet<char> { (char)0x01, (char)0x02, (char)0x03, (char)0x09, (char)0x0F, (char)0x0E, (char)0x10 };
            StringBuilder stringValue = new StringBuilder();
            foreach (char c in text)
                if (!except.Contains(c))
                    stringValue.Append(c);

            string result = stringValue.ToString();

            result = result.Trim();
            // "\r\r\n" is replaced before "\r\n" and the single characters, so each such break
            // yields one "<br>" rather than two or three.
            result = result.Replace("\r\r\n", "<br>");
            result = result.Replace("\r\n", "<br>");
            result = result.Replace("\n", "<br>");
            result = result.Replace("\r", "<br>");
            result = result.Replace("\"", "\\\"");
            result = string.Format("{0}{1}{0}", "\"", result);
            return result;
        }

        /// <summary>
        /// An abonent counts as alive when it equals the configured or learned bridge number, or
        /// when the statistic service holds a "Connected" event with Body "1" and a Date less than
        /// 3 minutes old. Example: a Date 2 minutes ago returns true; one 4 minutes ago returns
        /// false.
        /// </summary>
        private bool CheckAbonentAlive(int abonentId)
        {
            if ((bridgeAbonent != null) && (bridgeAbonent.Value == abonentId))
                return true;

            if ((bridgeAbonentFromItkOs != null) && (bridgeAbonentFromItkOs.Value == abonentId))
                return true;

            // Needs Start to have set statistic.
            XDocument document = statistic.GetEvent("Abonent", abonentId.ToString(CultureInfo.InvariantCulture), "Connected");
            if ((document == null) || ((document.Root == null)))
                return false;

            XAttribute attributeFlag = document.Root.Attribute("Body");
            if (attributeFlag == null)
                return false;

            if (attributeFlag.Value == "1")
            {
                XAttribute attributeDate = document.Root.Attribute("Date");
                DateTime date;
                // The Date is parsed with the current culture; a date that cannot be parsed counts
                // as not alive.
                if ((attributeDate != null) && (DateTime.TryParse(attributeDate.Value, out date)))
                    return (DateTime.Now.Subtract(date).TotalMinutes < 3);
            }

            return false;
        }

        /// <summary>
        /// Observers receive a tuple of the command text, the abonent number and the original event
        /// arguments.
        /// </summary>
        private void SendToObservers(string command, int abonentId, SnapDataGotEventArgs e)
        {
            log.Debug(String.Format("Отправка данных слушателям {0}: {1}", abonentId, command));

            NotifyObservers(new Tuple<string, int, SnapDataGotEventArgs>(command, abonentId, e));
        }

        /// <summary>
        /// Writes the echo supplied by the parser back to the connection that delivered the packet;
        /// e.Key is the TcpClient that ReadCallback passed to GotData. A missing client or echo
        /// means no ticket is sent, and write errors are logged, not rethrown.
        /// </summary>
        private void SendTicketToServer(SnapDataGotEventArgs e)
        {
            var client = e.Key as TcpClient;
            if (client == null || e.Echo == null) return;

            try
            {
                client.GetStream().Write(e.Echo, 0, e.Echo.Length);
                log.Debug(String.Format("Отправка квитанции на ИТК ОС от абонента {0} | {1}", e.DestAbonent.ToString(CultureInfo.InvariantCulture), e.Echo.ToHexString()));
            }
            catch (Exception error)
            {
                log.Error(error);
            }
        }
        #endregion

        #region private static methods

        /// <summary>
        /// Produces upper-case hex, two digits per byte. index must lie inside the array even when
        /// count is 0.
        /// </summary>
        private string ByteArrayToString(byte[] source, int index, int count)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            if (index < 0 || index >= source.Length)
                throw new System.ArgumentOutOfRangeException("index");
            if (count < 0 || index + count > source.Length)
                throw new System.ArgumentOutOfRangeException("count");

            StringBuilder stringBuilder = new StringBuilder();
            for (int i = index; i < index + count; i++)
                stringBuilder.Append(source[i].ToString("X2"));
            return stringBuilder.ToString();
        }
        #endregion

        #region tcp functions
        /// <summary>
        /// One round: makes sure the listener runs, then starts one asynchronous accept.
        /// NewWorkEvent is reset before the accept and WaitTimeout is set to -1, so the next round
        /// is tied to DoAcceptTcpClientCallback setting that event.
        /// </summary>
        private void DoAcceptClientsWork(AsynchronousSealedWorker worker)
        {
            StartListener();

            // When the listener failed to start, the worker retries after 3000 ms.
            if (isError)
            {
                worker.WaitTimeout = 3000;
                return;
            }

            try
            {
                worker.NewWorkEvent.Reset();
                listener.BeginAcceptTcpClient(DoAcceptTcpClientCallback, listener);
                worker.WaitTimeout = -1;
            }
            catch (ThreadAbortException) { throw; }
            catch (SocketException error)
            {
                log.Error("Ошибка в сокете ожидания подключения.", error);
                // A failure to begin accepting drops the listener and all clients, so the next
                // round, 10 ms later, starts a new listener.
                StopListener();
                worker.WaitTimeout = 10;
            }
            catch (ObjectDisposedException error)
            {
                log.Error("Ошибка. Сокет был закрыт.", error);
                StopListener();
                worker.WaitTimeout = 10;
            }
            catch (Exception error)
            {
                log.Error("Ошибка в начале ожидания подключения.", error);
                StopListener();
                worker.WaitTimeout = 10;
            }
        }

        /// <summary>
        /// Closes connections that have been idle for more than 300 seconds and whose remote side
        /// has closed, which Poll shows as readable with no bytes available. An idle socket that is
        /// still open is kept. Runs every 10000 ms.
        /// </summary>
        private void DoCheckConnectionsWork(AsynchronousSealedWorker worker)
        {
            if (isError)
            {
                worker.WaitTimeout = 5000;
                return;
            }

            try
            {
                // Candidates are collected under the lock but polled outside it, because each Poll
                // can block for up to 1 ms and CloseTcpClient takes the lock itself.
                List<TcpClient> deadConnections = new List<TcpClient>();

                lock (connectionsLock)
                {
                    DateTime now = DateTime.Now;
                    foreach (TcpConnectionInfo connection in connections.Values)
                        if (now.Subtract(connection.LastActivityTime).TotalSeconds > 300)
                            deadConnections.Add(connection.Client);
                }

                if (deadConnections.Count > 0)
                    foreach (TcpClient client in deadConnections)
                        if (client.Client.Poll(1000, SelectMode.SelectRead) &&
                            (client.Client.Available == 0)) // the remote side has closed the connection
                            CloseTcpClient(client);
            }
            catch (ThreadAbortException) { throw; }
            catch (Exception error)
            {
                log.Error("Ошибка в потоке провери соединения", error);
            }

            worker.WaitTimeout = 10000;
        }

        /// <summary>
        /// One send round: take a snapshot of the connected clients, replay parked messages if a
        /// number is now known, drain the queue and write every packet to every client.
        /// </summary>
        private void DoSendToServerWork(AsynchronousSealedWorker worker)
        {
            try
            {
                IList<TcpClient> clients;
                lock (connectionsLock)
                    clients =
                        connections.Keys.Where(q => q.Connected).ToList();
                // Without a connected client the queue stays untouched for a later round.
                if (clients.Count == 0)
                    return;

                List<byte[]> sendingMessages = new List<byte[]>();

                // Replaying calls SendMessageToServer, which appends to messagesToSend; that list
                // is drained just below in the same round.
                if (bridgeAbonentType == ItkOsBridgeSourceType.ItkOsAbonents && bridgeAbonentFromItkOs.HasValue)
                    lock (messagesToSend2SyncObject)
                    {
                        foreach (Tuple<int, string, bool, string, byte?> item in messagesToSend2)
                            SendMessageToServer(item.Item1, item.Item2, item.Item3, item.Item4, item.Item5);
                        messagesToSend2.Clear();
                    }

                // Swapping the queue out under the lock keeps the lock off the network writes.
                lock (messagesToSendSyncObject)
                {
                    sendingMessages.AddRange(messagesToSend);
                    messagesToSend.Clear();
                }

                foreach (byte[] data in sendingMessages)
                {
                    log.Debug(String.Format("Отправка данных на ИТК ОС: {0}", data.ToHexString()));

                    // A client that fails is logged and closed, and the other clients still
                    // receive the packet.
                    foreach (TcpClient client in clients)
                        try { client.GetStream().Write(data, 0, data.Length); }
                        catch (Exception error)
                        {
                            log.Error(error);
                            CloseTcpClient(client);
                        }
                }

                // The next round comes after 1000 ms when nothing was sent, after 10 ms when
                // something was.
                if (sendingMessages.Count == 0)
                    worker.WaitTimeout = 1000;
                else
                    worker.WaitTimeout = 10;

                sendingMessages.Clear();
            }
            catch (ThreadAbortException) { throw; }
            catch (Exception error)
            {
                log.Error("Ошибка.", error);
                worker.WaitTimeout = 10;
            }
        }
        #region server

        /// <summary>
        /// Creates the listener only when none exists or the last attempt failed, under
        /// connectionsLock. An address that cannot be parsed falls back to IPAddress.Any.
        /// </summary>
        private void StartListener()
        {
            lock (connectionsLock)
            {
                if (listener != null && !isError)
                    return;

                StopListener();

                try
                {
                    IPAddress ipAddress = IPAddress.Any;
                    if (!string.IsNullOrWhiteSpace(address))
                    {
                        try
                        {
                            ipAddress = IPAddress.Parse(address);
                        }
                        catch (ThreadAbortException) { throw; }
                        catch (Exception)
                        {
                            ipAddress = IPAddress.Any;
                        }
                    }
                    listener = new TcpListener(ipAddress, port);
                    listener.Start();
                    isError = false;
                }
                catch (ThreadAbortException) { throw; }
                catch (Exception error)
                {
                    isError = true;
                    log.Error("Ошибка запуска слушателя подключений.", error);
                }
            }
        }

        /// <summary>
        /// Stops the listener and closes every client. The keys are copied first because
        /// CloseTcpClient removes entries during the loop; Monitor locks are reentrant, so
        /// CloseTcpClient taking connectionsLock inside this lock does not deadlock.
        /// </summary>
        private void StopListener()
        {
            if (listener == null)
                return;

            listener.Stop();

            lock (connectionsLock)
            {
                foreach (TcpClient client in connections.Keys.ToList())
                    try { CloseTcpClient(client); }
                    catch { }
            }

            listener = null;
        }

        /// <summary>
        /// Completes an accept, registers the client and starts its first read. The finally block
        /// sets NewWorkEvent on every path, so the accept worker starts the next accept.
        /// </summary>
        private void DoAcceptTcpClientCallback(IAsyncResult asyncResult)
        {
            // After disposal the worker field is null, so late callbacks do nothing.
            if (acceptClientsWorker == null)
                return;

            TcpListener localListener = (TcpListener)asyncResult.AsyncState;

            try
            {
                TcpClient client = localListener.EndAcceptTcpClient(asyncResult);
                if (!asyncResult.IsCompleted) return;

                log.Debug("Установлено соединение с ИТК ОС");

                TcpConnectionInfo info = new TcpConnectionInfo(client);
                lock (connectionsLock)
                    connections.Add(client, info);

                client.GetStream().BeginRead(info.Buffer, 0, info.Buffer.Length, ReadCallback, client);
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (ObjectDisposedException)
            {
                // Stopping the listener ends the pending accept with this exception, which is
                // ignored.
                return;
            }
            catch (Exception error)
            {
                log.Error("Ошибка принятия подключения с ИТК ОС", error);
            }
            finally
            {
                if ((acceptClientsWorker != null) && (acceptClientsWorker.NewWorkEvent != null)) acceptClientsWorker.NewWorkEvent.Set();
            }
        }

        /// <summary>
        /// Read loop for one client: each completion copies the bytes, feeds the parser and starts
        /// the next read on the same buffer.
        /// </summary>
        private void ReadCallback(IAsyncResult asyncResult)
        {
            TcpClient client = null;
            try
            {
                client = asyncResult.AsyncState as TcpClient;
                if (client == null) return;

                TcpConnectionInfo connection = null;
                lock (connectionsLock)
                {
                    if (connections.ContainsKey(client))
                        connection = connections[client];
                }

                // A client missing from the dictionary has already been closed elsewhere; it is
                // closed again and its read loop ends.
                if (connection == null)
                {
                    if (client.Connected)
                        log.Error("Искомое клиентское соединение не найдено в списке обслуживаемых соединений.");
                    CloseTcpClient(client);
                    return;
                }

                int bytesRead = client.GetStream().EndRead(asyncResult);
                // Zero bytes means the remote side closed the stream.
                if (bytesRead <= 0 || !client.Connected)
                {
                    CloseTcpClient(client);
                    return;
                }

                // The bytes are copied out because the next BeginRead reuses the same buffer.
                byte[] data = new byte[bytesRead];
                Array.Copy(connection.Buffer, data, bytesRead);

                log.Debug(String.Format("Получены данные от ИТК ОС | {0}", data.ToHexString()));

                // DoCheckConnectionsWork uses this time for its 300-second idle test.
                connection.LastActivityTime = DateTime.Now;

                // The client becomes the key that SendTicketToServer later casts back, so the
                // ticket goes out on this connection.
                parser.GotData(data, connection.Client);

                if (client.Connected) client.GetStream().BeginRead(connection.Buffer, 0, connection.Buffer.Length, ReadCallback, client);
            }
            catch (ThreadAbortException) { throw; }
            catch (Exception error)
            {
                log.Error("Ошибка чтения данных из потока.", error);
                CloseTcpClient(client);
            }
        }

        /// <summary>
        /// Closes the stream and the client in separate try blocks so that a failure in one does
        /// not skip the other, then removes the client from connections; a second call finds
        /// nothing to remove.
        /// </summary>
        private void CloseTcpClient(TcpClient client)
        {
            if (client == null)
                return;
            try
            {
                if (client.Connected)
                {
                    log.Debug("Закрытие соединения с ИТК ОС");
                    client.GetStream().Close();
                }
            }
            catch (ThreadAbortException) { throw; }
            catch (Exception error)
            {
    	        log.Error("Ошибка закрытия потока клиентского соединения.", error);
            }
            try
            {
                client.Close();
            }
            catch (ThreadAbortException) { throw; }
            catch (Exception error)
            {
    	        log.Error("Ошибка закрытия клиентского соединения.", error);
            }
            lock (connectionsLock)
            {
                if (connections.ContainsKey(client))
                    connections.Remove(client);
            }
        }
        #endregion
        #endregion
    }
}
