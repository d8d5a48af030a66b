/*
 * Runs a GSM modem on a serial port as a linking channel. Outgoing messages are taken from the
 * read branch of the message service and delivered by dialing the phone number stored for the
 * destination abonent. Data received during a call is decoded by a SnapParser, and its events put
 * incoming messages into the write branch and tickets into the reply branch. Three threads share
 * the state: a one-second timer (TimerTick), the BackgroundWorker loop (WorkerSend_DoWork) and the
 * modem's answer callback (DataRead). They share QueueToPort, sendMessages, the session counters,
 * LastTimeDataGot and the ModemState state machine. InitializeService must run before
 * StartService, which resolves services, opens the port and starts the timer and worker.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

using Priravo.Common.Linking.Interfaces;
using Priravo.Server.Linking.Interfaces;
using Priravo.Server.Linking.Model;
using Torsalin.Common.Data;
using Torsalin.Common.Logging;
using Torsalin.Server;
using Torsalin.Server.Services.Queue;
using Torsalin.Snap;
using Torsalin.ReferenceCollector;
using Priravo.Server.Linking.Services;

using Data.Galretia.Model.Old;

namespace Priravo.Server.Linking.Channels.GsmChannel
{
    /// <summary>
    /// Outgoing bytes never go straight from callers to the port: AT commands and packets are
    /// queued in QueueToPort and written one chunk at a time, when the serial pins, IsAnswerGot or
    /// the timer allow it.
    /// </summary>
    public class SnapGSMDirectChannel : ServiceBasis, ILinkingChannel, IDisposable
    {
        #region Public Members


        /// <summary>
        /// Messages decoded from the line are put into this branch, and BranchForInData exposes it.
        /// </summary>
        public string BranchToWriteData { get; set; }
        /// <summary>
        /// Outgoing messages are read from this branch. Their success or failure answers go to
        /// "REPLY/" followed by this branch name.
        /// </summary>
        public string BranchToReadData { get; set; }

        /// <summary>
        /// While the service is started, assigning a different port name closes the modem and
        /// rebuilds the port and modem at once. Assigning the same name does nothing. When the
        /// service is not started, the name is only stored for the next InitPortAndModem.
        /// </summary>
        public string ComPort
        {
            get
            {
                return comPort;
            }
            set
            {
                if (State == ServiceState.Started)
                {
                    if (comPort != value)
                    {
                        comPort = value;

                        CloseModem();
                        InitPortAndModem();
                    }
                }
                else comPort = value;
            }
        }
        public int LineId { get; set; }

        /// <summary>
        /// Milliseconds allowed for ATD or ATA to produce a result. TimerTick compares it with
        /// ATAorATDDateStart while the state is Calling or IncomingCallHandle.
        /// </summary>
        int ConnectTimeOut = 45000; //45 секунд
        /// <summary>
        /// Milliseconds of silence allowed while connected before TimerTick hangs up. The same
        /// limit applies to a stalled command queue in the Ready state.
        /// </summary>
        int WaitDataTimeOut = 10000;
        /// <summary>
        /// Pause in milliseconds inserted before replies and data sends, and before switching to
        /// Ready.
        /// </summary>
        int BeforeSendDataWait = 300;
        /// <summary>
        /// Milliseconds allowed for the Initing state before TimerTick retries the initialisation
        /// or gives up.
        /// </summary>
        int InitTimeout = 17000;
        /// <summary>
        /// Compared with TotalSeconds in ParseCSQ, so this is 300 seconds of an unchanged signal
        /// reading.
        /// </summary>
        int DetectHangUpByCSQValue = 300;

        /// <summary>
        /// Resolved in StartService. It stays null before that, so the parser handlers and the
        /// worker must not run earlier.
        /// </summary>
        IMService MServ = null;

        /// <summary>
        /// The two flags become true on the first CTS or CD pin event after InitModem. They change
        /// how answers are sent and parsed, for example ParseConnect uses the CD level once
        /// CDChanging is set.
        /// </summary>
        bool CTSChanging = false, CDChanging = false; int ChannelStatusCount = 0;
        /// <summary>
        /// Caller number cut from the RING answer, between its first two quotes.
        /// Parser_SnapSessionInfo stores it as the calling abonent's channel info.
        /// </summary>
        public string LastInTelephoneCallNumber = null;
        /// <summary>
        /// Source abonent taken from the last session info. FinishCommunication reports this
        /// abonent offline.
        /// </summary>
        int lastCalledAbonentNumber = 0;
        string LastDialTelephoneNumber = null;

        int LastSourceNumber = 0, LastDestNumber = 0;

        /// <summary>
        /// A value of -1 means no session info has been received. sessionTotalCount and
        /// sessionTotalGot track messages coming in, and sessionTotalOut and sessionOutSent track
        /// messages going out and acknowledged by tickets.
        /// </summary>
        int sessionTotalCount = -1, sessionTotalGot = -1; int sessionTotalOut = -1, sessionOutSent = -1;

        /// <summary>
        /// Set by RefreshChannelInfo. The worker clears it and reinitialises the modem once it
        /// finds the modem Ready with nothing to send.
        /// </summary>
        bool waitRefreshStatus = false;

        Modem modem = null;
        SerialPort port = null;
        private ModemState _State = ModemState.Closed;
        /// <summary>
        /// Every state change goes through this setter under setstatelock. Leaving the call group
        /// (Connected, Calling, ConnectedKeep) flushes the queue, returns to Session mode, turns
        /// answer trimming back on and, unless the new state is ComError, finishes the
        /// communication. Each target state then gets its own side effects. Rebooting stores itself
        /// early and returns.
        /// </summary>
        public ModemState ModemState
        {
            get
            {
                return _State;
            }
            set
            {
                lock (setstatelock)
                {

                    // The cleanup runs only on a move from the call group to a state outside it.
                    // For example, Calling to Connected skips it and Connected to Ready runs it.
                    if ((_State == ModemState.Connected || _State == ModemState.Calling || _State == ModemState.ConnectedKeep) &&
                        value != ModemState.Connected && value != ModemState.Calling && value != ModemState.ConnectedKeep)
                    {
                        //Flush queue
                        if (exchangeMode == ModemDataExchangeMode.KeepOnLineByOtherSide) exchangeMode = ModemDataExchangeMode.Session;

                        lock (((ICollection)QueueToPort).SyncRoot)
                        {
                            if (QueueToPort.Count > 0) QueueToPort.Clear();
                        }

                        // Trimming is turned back on so DataRead again strips the caret-prefixed
                        // lines from command answers.
                        modem.TrimAnswers = true;
                        // For ComError the DTR hang-up in FinishCommunication is skipped, and the
                        // port is disposed further down instead.
                        if (value != ModemState.ComError)
                        {
                            lock (((ICollection)QueueToPort).SyncRoot)
                            {
                                FinishCommunication();
                            }
                        }
                        
                    }
                    if (value == ModemState.Initing)
                    {
                        // TimerTick measures InitTimeout from this moment.
                        InitDateStart = DateTime.Now;
                    }
                    else if (value == ModemState.IncomingCallHandle)
                    {
                        // The counters are reset so session info from the new call starts fresh.
                        // The two timestamps restart both the 80-second worker guard and the
                        // 45-second answer timeout.
                        sessionTotalCount = sessionTotalGot = -1;
                        LastTimeDataGot = DateTime.Now;
                        ATAorATDDateStart = DateTime.Now;
                    }
                    else if (value == ModemState.Calling)
                    {
                        // A new dial must not be mistaken for a hang-up that failed, which
                        // TimerTick would escalate to ComError.
                        athPending = false;
                        sessionTotalCount = sessionTotalGot = -1;
                        ATAorATDDateStart = DateTime.Now;
                    }
                    else if (value == ModemState.Ready)
                    {
                        modem.TrimAnswers = true;
                    }
                    else if (value == ModemState.Connected)
                    {
                        // While connected, payload bytes must reach the parser untouched, so caret
                        // stripping is off. Leftover commands are dropped and the text cache is
                        // emptied.
                        modem.TrimAnswers = false;
                        lock (((ICollection)QueueToPort).SyncRoot)
                        {
                            QueueToPort.Clear();
                        }
                        SnapAllCache.Length = 0;
                    }
                    else if (value == ModemState.ComError)
                    {
                        // The zero signal reading is recorded only when the last reading was not
                        // already "0".
                        if (lastCSQ != "0")
                        {
                            RC.Get<Torsalin.Interfaces.Statistic.IStatistic>().RegisterEvent("GSMChannel", ChannelId.ToString(), "CSQ", "0,0");
                        }

                        // The port is disposed on a pool thread while this thread sleeps 1 s
                        // holding setstatelock. The next TimerTick sees ComError and calls
                        // InitPortAndModem, which builds a new SerialPort.
                        ThreadPool.QueueUserWorkItem(o =>
                        {
                            try { port.Dispose(); }
                            catch (Exception ex) { RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex); }

                        });

                        Thread.Sleep(1000);
                    }
                    else if (value == ModemState.ConnectedKeep) { }
                    else if (value == ModemState.Rebooting)
                    {
                        // The state is stored before the pool work starts, and the return below
                        // skips the shared assignment and the console line.
                        _State = value;




                        ThreadPool.QueueUserWorkItem(a =>
                        {
                            // AT+COPS=2 deregisters from the network and AT+COPS=0 restores
                            // automatic registration. While Rebooting, TimerTick writes one queued
                            // chunk per tick without any pin checks, and InitModem then takes
                            // over.
                            Cmd("AT+COPS=2"); Thread.Sleep(5000);
                            Cmd("AT+COPS=0"); Thread.Sleep(10000);

                            InitModem();
                        });
                        return;


                    }

                    _State = value;


                    Console.WriteLine("Modem status: " + value.ToString());
                }
            }
        }

        /// <summary>
        /// FIFO of raw chunks, either AT command text ending in "\r" or encoded packets, waiting to
        /// be written. It is locked through its ICollection.SyncRoot everywhere, and callers of
        /// FinishCommunication hold that lock too.
        /// </summary>
        private System.Collections.Generic.Queue<byte[]> QueueToPort = new System.Collections.Generic.Queue<byte[]>();

        /// <summary>
        /// Runs TimerTick every second. It is disposed and recreated by InitPortAndModem and
        /// disposed by CloseModem and StopService.
        /// </summary>
        private System.Threading.Timer tmrTick = null;
        /// <summary>
        /// Reset by every write and set when DataRead finishes an answer or when the modem closes.
        /// </summary>
        private AutoResetEvent waitAnswer = new AutoResetEvent(false);
        /// <summary>
        /// Cleared by each write and set after DataRead handles the next answer. The CTS paths in
        /// EnqueByte and port_PinChanged send only when it is set, which keeps one command per
        /// answer.
        /// </summary>
        Boolean IsAnswerGot = true;

        /// <summary>
        /// Text of the last written chunk, including its "\r". DataRead uses it to tell which
        /// command an answer belongs to.
        /// </summary>
        string LastCmd = null;
        /// <summary>
        /// Any answer DataRead processes overwrites this, so TimerTick can see whether the
        /// "IS:Initing modem" marker it wrote has survived.
        /// </summary>
        string LastAnswer = null;
        /// <summary>
        /// Operator field saved from an AT+COPS? answer longer than two characters. It is used to
        /// reselect the operator when the mode field reads "0".
        /// </summary>
        string COPS = null;
        public int ChannelId
        {
            get;
            set;
        }



        /// <summary>
        /// This instance is replaced in StartService.
        /// </summary>
        BackgroundWorker WorkerSend = new BackgroundWorker();

        private DateTime _LastTimeDataGot = DateTime.MinValue;
        /// <summary>
        /// The setter also moves lastCSQSetTime, so traffic on the line restarts the CSQ-based
        /// reboot clock. Code that writes _LastTimeDataGot directly refreshes only the idle timer.
        /// </summary>
        private DateTime LastTimeDataGot
        {
            get
            {
                return _LastTimeDataGot;
            }
            set
            {
                _LastTimeDataGot = value; lastCSQSetTime = value;
            }
        }

        /// <summary>
        /// Its events are wired in the constructor. DataRead feeds it the connected data.
        /// </summary>
        SnapParser snap = new SnapParser();

        /// <summary>
        /// Keys are command substrings. When LastCmd contains a key, DataRead stores the answer in
        /// CommandAnswerTexts, sets the event and removes the key.
        /// </summary>
        Dictionary<string, AutoResetEvent> CommandAnswerWaits = new Dictionary<string, AutoResetEvent>();
        Dictionary<string, string> CommandAnswerTexts = new Dictionary<string, string>();

        DateTime InitDateStart = DateTime.MinValue;
        DateTime ATAorATDDateStart = DateTime.MinValue;
        /// <summary>
        /// ParseCSQ compares this with NoCarrier before it asks for a reboot.
        /// </summary>
        ModemCommandAnswer LastATDResult = ModemCommandAnswer.Ok;

        /// <summary>
        /// Starts at MaxValue, so the elapsed time is negative and harmless until the first
        /// EnqueByte stamps it.
        /// </summary>
        DateTime LastPortCmdQueue = DateTime.MaxValue;

        /// <summary>
        /// Maps each message of the current call to msgNotSent or msgSentAndReplied.
        /// FinishCommunication fails every entry not marked replied and then empties the map.
        /// </summary>
        Dictionary<TorsalinRawMessage, int> sendMessages = new Dictionary<TorsalinRawMessage, int>();

        private const int msgNotSent = 0;
        private const int msgSendButNotReplied = 1;
        private const int msgSentAndReplied = 2;

        /// <summary>
        /// Collects the connected data text. It is emptied on each move to Connected.
        /// </summary>
        StringBuilder SnapAllCache = new StringBuilder();

        /// <summary>
        /// Session mode ends the call once the exchange is complete. Leaving a connection resets
        /// KeepOnLineByOtherSide back to Session.
        /// </summary>
        private ModemDataExchangeMode exchangeMode = ModemDataExchangeMode.Session;

        object lockFinish = new object();

        #endregion
        
        /// <summary>
        /// Connects the parser's data, ticket, session and ping events to the handlers below.
        /// </summary>
        public SnapGSMDirectChannel()
        {
            snap.SnapDataGot += new EventHandler<SnapDataGotEventArgs>(Parser_SnapDataGot);
            snap.SnapGotTicket += new EventHandler<DataSendTicketEventArgs>(Parser_SnapGotTicket);
            snap.SnapNeedSendTicket += new EventHandler<NeedSendSnapEventArgs>(Parser_SnapNeedSendTicket);

            snap.SnapNeedSessionInfo += new EventHandler<SessionInfoEventArgs>(Parser_SnapNeedSessionInfo);
            snap.SnapSessionInfo += new EventHandler<SessionInfoEventArgs>(Parser_SnapSessionInfo);

            snap.SnapGotPing += new EventHandler<PingInfoEventArgs>(Parser_SnapGotPing);
            snap.SnapGotPingAnswer += new EventHandler<PingInfoEventArgs>(Parser_SnapGotPingAnswer);
        }

        string comPort;
        Torsalin.Common.Logging.Logger log;

        Torsalin.Interfaces.Statistic.IStatistic stat;

        /// <summary>
        /// Rebuilds the port and modem from scratch. It stops the timer, closes the old port with
        /// 2-second pauses, creates a new SerialPort wrapped by a Modem that calls DataRead for
        /// each answer, opens it and queues the init sequence. Last, it restarts the one-second
        /// timer.
        /// </summary>
        public void InitPortAndModem()
        {
            lock (reconfigureLock)
            {
                // Reentrant callers, such as the ComPort setter, TimerTick in ComError or
                // StartService, return at once while a rebuild is in progress.
                if (ReconfigInProgress) return;
                ReconfigInProgress = true;
            }

            if (tmrTick != null)
            {
                try
                {
                    // Change(-1, -1) stops further callbacks before the timer is disposed.
                    tmrTick.Change(-1, -1);
                    tmrTick.Dispose();
                }
                catch (Exception ex) { log.Error(ex); }
                tmrTick = null;
            }




            string baundrate = "115200";

            try
            {
                if (port != null)
                {
                    Thread.Sleep(2000);
                    port.Close();
                    if (port != null) port.Dispose();

                    Thread.Sleep(2000);
                }
            }
            catch (Exception ex) { log.Error(ex); }
            
            // The port field is replaced here, so all later pin checks and writes use the new
            // SerialPort.
            modem = new Modem(port = new SerialPort(), new Modem.SetCallback(DataRead));

            modem.PortNumber = ComPort;
            modem.PortBoudrate = baundrate;
            



            // Hardware RTS/CTS flow control, which the CtsHolding checks throughout the class rely
            // on.
            port.Handshake = Handshake.RequestToSend;


            port.WriteTimeout = 10000;

            // Pin events drive CTSChanging and CDChanging and can release queued chunks.
            port.PinChanged += new SerialPinChangedEventHandler(port_PinChanged);

            try
            {
                // Without a port name nothing is opened and the state becomes Closed.
                if (ComPort != null)
                {
                    modem.OpenModem();
                    InitModem();
                }
                else
                {
                    log.Warning(string.Format("ComPort is: {0}", ComPort));
                    ModemState = ModemState.Closed;
                }
            }
            catch (IOException ex)
            {
                // Only the first IOException is logged and moves the state to ComError. Repeat
                // failures while already in ComError stay quiet.
                if (ModemState != ModemState.ComError)
                {
                    log.Error(ex);
                    ModemState = ModemState.ComError;
                }
            }
            catch (Exception ex) { log.Error(ex); }


            // The timer starts whatever the open result was, so a ComError is retried from
            // TimerTick.
            tmrTick = new Timer(TimerTick, null, 1000, 1000);

            ReconfigInProgress = false;

        }

        void Parser_SnapGotPingAnswer(object sender, PingInfoEventArgs e)
        {
            // A ping answer counts as traffic and restarts the idle timer.
            LastTimeDataGot = DateTime.Now;
        }

        void Parser_SnapGotPing(object sender, PingInfoEventArgs e)
        {
            // A ping refreshes the idle timer only when the state is ConnectedKeep.
            if (ModemState == ModemState.ConnectedKeep) LastTimeDataGot = DateTime.Now;

            if ((exchangeMode == ModemDataExchangeMode.KeepOnLineByOtherSide || exchangeMode == ModemDataExchangeMode.OnLine)
                && string.IsNullOrEmpty(LastDialTelephoneNumber))
            {
                if (ModemState == ModemState.ConnectedKeep)
                {
                    if (QueueToPort.Count == 0)
                    {                        
                        if (ChannelStatusCount % 3 == 0)
                        {
                            if (LastSourceNumber != 0 && LastDestNumber != 0)
                            {
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Ticket replies are written only during a connection. If CTS events have been seen, the
        /// reply goes out at once when CTS is held and is queued otherwise. If no CTS event was
        /// seen, it waits BeforeSendDataWait and writes directly, bypassing the queue.
        /// </summary>
        void Parser_SnapNeedSendTicket(object sender, NeedSendSnapEventArgs e)
        {
            if (ModemState == ModemState.Connected || ModemState == ModemState.ConnectedKeep)
            {

                if (CTSChanging)
                {
                    if (port.CtsHolding) WriteToPortDirect(e.Data);
                    else EnqueByte(e.Data);

                }
                else
                {
                    System.Threading.Thread.Sleep(BeforeSendDataWait);

                    WriteToPortDirect(e.Data);
                }
            }
        }

        /// <summary>
        /// Handles a ticket from the remote side for one outgoing message. It marks the message
        /// replied, reports success on the reply branch and counts the ticket. The call ends once
        /// all outgoing messages are acknowledged and the incoming side is complete or was never
        /// announced.
        /// </summary>
        void Parser_SnapGotTicket(object sender, DataSendTicketEventArgs e)
        {


            lock (((ICollection)sendMessages).SyncRoot)
            {
                sendMessages[e.Key as TorsalinRawMessage] = msgSentAndReplied;
            }

            MServ.Put("REPLY/" + BranchToReadData, (e.Key as TorsalinRawMessage).GetAnswer(TorsalinRawTicketResult.Success, TorsalinRawTicketResultFull.Success));

            sessionOutSent++;

            // Example: with sessionTotalOut 3 and sessionTotalCount -1, the third ticket brings
            // sessionOutSent from 2 to 3, which passes the test, so the call is finished.
            if (sessionTotalOut > 0 && sessionTotalOut <= sessionOutSent
                && (sessionTotalCount <= 0 || sessionTotalCount <= sessionTotalGot))
            {
                log.Info(string.Format("Передали все сообщения {0} из {1}", sessionOutSent, sessionTotalOut));

                lock (((ICollection)QueueToPort).SyncRoot)
                {
                    FinishCommunication();
                }
            }

        }

        /// <summary>
        /// The remote side announced how many messages it will send. Counting restarts at zero so
        /// TimerTick and Parser_SnapDataGot can detect completion.
        /// </summary>
        void Parser_SnapSessionInfo(object sender, SessionInfoEventArgs e)
        {
            LastTimeDataGot = DateTime.Now;

            sessionTotalCount = e.MsgCount;
            sessionTotalGot = 0;

            lastCalledAbonentNumber = e.SourceAbonent;

            // The stored number is non-empty only after an incoming call. It records which phone
            // number reaches this abonent on this channel, and MakeRemoteConnection later dials
            // it.
            if (!string.IsNullOrEmpty(LastInTelephoneCallNumber))
            {
                RC.Get<IAbonentChannelManager>()
                    .SetAbonentChannelInfo(e.SourceAbonent, ChannelId, LastInTelephoneCallNumber);
            }

        }

        /// <summary>
        /// Answers the remote side's session request. It marks the abonent online, then looks for
        /// queued outgoing messages addressed to that abonent. If there are any, it answers "NOT"
        /// with their count, marks the request handled and replaces sendMessages with them as not
        /// sent, so the worker's connected branch sends them on this call.
        /// </summary>
        void Parser_SnapNeedSessionInfo(object sender, SessionInfoEventArgs e)
        {
            // These defaults stay when nothing is queued: no request string, a count of zero and
            // Handled left unchanged.
            e.RequestString = null;
            e.MsgCount = 0;

            RC.Get<ServerAbonentStateManager>().AbonentOnline(e.SourceAbonent, ChannelId);

            IList<Torsalin.Common.Querying.Message> list = MServ.Get(BranchToReadData, x =>
            {

                TorsalinRawMessage msg = x.Data as TorsalinRawMessage;
                if (msg != null) return msg.TotalDestintaion == e.SourceAbonent;
                return false;
            });
            if (list != null && list.Count > 0)
            {
                e.RequestString = "NOT";
                e.MsgCount = list.Count;
                e.Handled = true;

                sessionTotalOut = e.MsgCount;
                sessionOutSent = 0;

                sendMessages.Clear();
                sendMessages =
                    list.ToDictionary(x => x.Data as TorsalinRawMessage, x => msgNotSent);
                
            }
        }

        /// <summary>
        /// Wraps each received payload in a new message tagged with this channel, its source and
        /// destination abonents and a fresh key, and puts it into the write branch.
        /// </summary>
        void Parser_SnapDataGot(object sender, SnapDataGotEventArgs e)
        {
            LastTimeDataGot = DateTime.Now;


            TorsalinRawMessage msg = new TorsalinRawMessage();
            msg.Channel = this;
            msg.DataObject = e.Data;
            msg.NeedTicketAnswer = TransmittingTickets;
            msg.RoutedBy = msg.OriginalSource = e.SourceAbonent;
            msg.TotalDestintaion = e.DestAbonent;
            msg.Key = cGuid.Guid();

            MServ.Put(BranchToWriteData, msg);

            // The test runs before the increment. With an announced count of 2 it passes only when
            // a packet arrives while sessionTotalGot is already 3. The check in TimerTick (count
            // <= got) fires earlier, at 2.
            if (sessionTotalGot > sessionTotalCount)
            {
                if (exchangeMode == ModemDataExchangeMode.Session)
                {
                    log.Info(string.Format("Получили все сообщения {0} из {1}", sessionTotalGot, sessionTotalCount));

                    System.Threading.Thread.Sleep(BeforeSendDataWait);
                    lock (((ICollection)QueueToPort).SyncRoot)
                    {
                        FinishCommunication();
                    }
                }
            }
            

            // Counting happens only after session info has set sessionTotalGot to 0. Without
            // session info it stays -1.
            if (sessionTotalGot >= 0) sessionTotalGot++;
        }



        void WorkerSend_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }

        /// <summary>
        /// The sending loop runs until cancelled. When the modem is Ready with nothing pending, it
        /// takes one message, dials its destination and batches more messages for the same
        /// destination while dialing. After a connect it feeds handshake and data packets into
        /// QueueToPort, keeping only a few in flight. During calls it ends the call after 80
        /// seconds without data.
        /// </summary>
        void WorkerSend_DoWork(object sender, DoWorkEventArgs e)
        {

            // Largest number of messages batched into one call, counting the first. This keeps the
            // byte count in the handshake at 201 or less.
            int Max = 200;

            Queue<byte[]> qq = new Queue<byte[]>();

            // Size of the send window. The first MaxInSession - 1 = 2 data packets are queued
            // together, and later packets are added only while QueueToPort holds fewer than 3
            // chunks.
            int MaxInSession = 3, MaxInSessionCurrent = 0;
            // Sequence number stamped into each data packet, restarting at 0 for each session.
            byte PacketNoInSession = 0;

            // Index into toSend of the next packet to queue. The connected branch keeps running
            // while it is below sendMessages.Count.
            int PacketsSend = 0;

            TorsalinRawMessage[] toSend=null;


            while (!(sender as BackgroundWorker).CancellationPending)
            {
                try
                {
                    // A new call starts only when no earlier batch is pending and the modem is
                    // idle.
                    if (sendMessages.Count == 0 && ModemState == ModemState.Ready)
                    {
                        PacketsSend = 0;

                        Torsalin.Common.Querying.Message msg = MServ.Get(BranchToReadData);
                        if (msg != null)
                        {
                            // Calling is set before the dial. This resets the session counters and
                            // the answer timeout and keeps this branch from being re-entered.
                            ModemState = ModemState.Calling;

                            Thread.Sleep(1500);

                            TorsalinRawMessage msgParsed = msg.Data as TorsalinRawMessage;
                            List<Torsalin.Common.Querying.Message> gotList = new List<Torsalin.Common.Querying.Message>() { msg };
                            List<Torsalin.Common.Querying.Message> pushBackList = new List<Torsalin.Common.Querying.Message>();                            
                            try
                            {
                                // The variable holds the destination abonent number, and batching
                                // matches other messages against it.
                                int Telephone = msgParsed.TotalDestintaion; int got = 1;

                                // The field is written directly, so the 80-second guard restarts
                                // without moving the CSQ clock.
                                _LastTimeDataGot = DateTime.Now;
                                // The dial is asynchronous: ATD2 pulses DTR, sets Calling and
                                // queues ATD. This loop then collects messages until DataRead or
                                // TimerTick moves the state on.
                                MakeRemoteConnection(msgParsed.OriginalSource, msgParsed.TotalDestintaion, true);

                                while (ModemState == ModemState.Calling)
                                {
                                    Thread.Sleep(50);

                                    if (got < Max)
                                    {
                                        msg = MServ.Get(BranchToReadData);
                                        if (msg != null)
                                        {
                                            if ((msg.Data as TorsalinRawMessage).TotalDestintaion == Telephone)
                                            {
                                                got++;
                                                gotList.Add(msg);
                                            }
                                            else
                                            {
                                                pushBackList.Add(msg);
                                            }
                                        }
                                    }

                                }

                                // Messages for other destinations go back into the read branch for
                                // a later call.
                                foreach (var item in pushBackList) MServ.Put(BranchToReadData, item);

                                TorsalinRawMessage firstMsg = gotList.First().Data as TorsalinRawMessage;

                                // qq is null after an earlier failure, so it is rebuilt here.
                                if (qq == null) qq = new Queue<byte[]>();
                                lock (((ICollection)sendMessages).SyncRoot)
                                {
                                    sendMessages.Clear();
                                    gotList.ForEach(x =>
                                    {
                                        sendMessages[x.Data as TorsalinRawMessage] = msgNotSent;
                                    });

                                    // The handshake announces sendMessages.Count + 1 as its packet
                                    // count. For 4 batched messages the count byte is 5.
                                    byte[] HandshakePacket = snap.SnapRequestPacket(this,
                                            firstMsg.OriginalSource,
                                            firstMsg.TotalDestintaion, (byte)(sendMessages.Count + 1), (byte)0,
                                            Encoding.Default.GetBytes("  \" ALL") //Get all msg from destination telephone
                                        );

                                    qq.Enqueue(HandshakePacket);
                                }

                                PacketNoInSession = 0;
                                // The snapshot fixes the send order to the dictionary's
                                // enumeration order. Packet numbers follow that order.
                                toSend = sendMessages.Keys.ToArray();
                                // Only toSend[0] and toSend[1] are prepared here. The rest are fed
                                // once connected.
                                for (int i = 0; i < MaxInSession - 1 && i < toSend.Length; i++)
                                {
                                    TorsalinRawMessage cmsg = toSend[i];
                                    qq.Enqueue(snap.SnapSendPacket(cmsg, cmsg.OriginalSource, cmsg.TotalDestintaion, (byte)(sendMessages.Count), PacketNoInSession++, 0, cmsg.DataObject as byte[]));
                                }
                                MaxInSessionCurrent = MaxInSession;

                                // Blocks until the call either connects or fails. Any state other
                                // than Connected turns into a CouldNotToConnectToRemoteAbonent
                                // exception.
                                PacketsSend = 0; while (ModemState == ModemState.Calling) Thread.Sleep(100); //WAIT CALL FINISH             
                                if (ModemState != ModemState.Connected) throw new LinkingTransferException(TorsalinRawTicketResultFull.CouldNotToConnectToRemoteAbonent);
                            }
                            catch (Exception ex)
                            {
                                log.Error(ex);

                                // Every collected message is put back into sendMessages, so
                                // FinishCommunication sends a failure answer for each of them.
                                lock (((ICollection)sendMessages).SyncRoot)
                                {
                                    foreach (var item in gotList)
                                    {
                                        TorsalinRawMessage m = item.Data as TorsalinRawMessage;
                                        if (m != null && !sendMessages.ContainsKey(m)) sendMessages[m] = msgNotSent;
                                    }
                                }

                                // qq is set to null, which drops any prepared packets.
                                qq = null; PacketsSend = 0;
                                lock (((ICollection)QueueToPort).SyncRoot)
                                {
                                    FinishCommunication();
                                }

                                // If the failure happened while still dialing, the modem is
                                // reinitialised so it leaves Calling.
                                if (ModemState == ModemState.Calling) InitModem();
                            }


                        }
                        else
                        {
                            // A requested status refresh runs only when the channel is idle and
                            // has nothing to send.
                            if (waitRefreshStatus)
                            {
                                log.Info("Начинается обновление статуса канала");
                                waitRefreshStatus = false;
                                InitModem();
                            }

                            Thread.Sleep(200);
                        }
                    }
                    else
                    {
                        // Runs after a connect while packets remain. This covers both the dialed
                        // case and an incoming call where Parser_SnapNeedSessionInfo filled
                        // sendMessages.
                        if (ModemState == ModemState.Connected && PacketsSend < sendMessages.Count)
                        {
                            try
                            {
                                

                                // First pass on a connection. Packets prepared by the dialing
                                // branch are kept, and otherwise the first two are built here.
                                // PacketsSend becomes min(2, toSend.Length), so a single message
                                // is complete at once.
                                if (PacketsSend == 0 && sendMessages != null && sendMessages.Count > 0)
                                {
                                    if (qq == null || qq.Count == 0)
                                    {
                                        PacketNoInSession = 0;
                                        toSend = sendMessages.Keys.ToArray();
                                        if (qq == null) qq = new Queue<byte[]>();
                                        for (int i = 0; i < MaxInSession - 1 && i < toSend.Length; i++)
                                        {
                                            TorsalinRawMessage cmsg = toSend[i];
                                            qq.Enqueue(snap.SnapSendPacket(cmsg, cmsg.OriginalSource, cmsg.TotalDestintaion, (byte)(sendMessages.Count), PacketNoInSession++, 0, cmsg.DataObject as byte[]));
                                        }
                                    }
                                    MaxInSessionCurrent = MaxInSession - 1;
                                    PacketsSend = Math.Min(MaxInSession - 1, toSend.Length);
                                }

                                while (qq.Count > 0) EnqueByte(qq.Dequeue());



                                // Queuing a batch counts as activity for the idle checks.
                                _LastTimeDataGot = DateTime.Now;

                                // Outgoing ticket accounting restarts for this batch.
                                // Parser_SnapGotTicket and TimerTick compare sessionOutSent with
                                // sessionTotalOut.
                                sessionOutSent = 0;
                                sessionTotalOut = sendMessages.Count(x => true);

                                // Only a batch longer than one message needs the feeding loop.
                                if (toSend.Length > MaxInSession - 2)
                                {
                                    // Example with 5 messages: indices 0 and 1 are already queued
                                    // and PacketsSend is 2. The loop then queues 2, 3 and 4 one at
                                    // a time, each when QueueToPort holds fewer than 3 chunks,
                                    // polling every 20 ms until the batch ends or the connection
                                    // drops.
                                    PacketsSend = MaxInSessionCurrent;

                                    while (ModemState == ModemState.Connected && PacketsSend < toSend.Length)
                                    {
                                        if (QueueToPort.Count < MaxInSession)
                                        {
                                            TorsalinRawMessage cmsg = toSend[PacketsSend++];
                                            byte[] b = snap.SnapSendPacket(cmsg, cmsg.OriginalSource, cmsg.TotalDestintaion, (byte)(sendMessages.Count), PacketNoInSession++, 0, cmsg.DataObject as byte[]);
                                            EnqueByte(b);
                                        }

                                        Thread.Sleep(20);
                                    }
                                }

                            }
                            catch (Exception ex)
                            {
                                // Any send failure drops the prepared packets and ends the call.
                                // FinishCommunication fails the unreplied messages.
                                log.Error(ex);

                                qq = null; PacketsSend = 0;
                                lock (((ICollection)QueueToPort).SyncRoot)
                                {
                                    FinishCommunication();
                                }

                                if (ModemState == ModemState.Calling) InitModem();
                            }


                        }
                        else if (ModemState == ModemState.Connected || ModemState == ModemState.Calling || ModemState == ModemState.IncomingCallHandle)
                        {
                            // A call, dial or incoming answer with no traffic for 80 seconds is
                            // ended.
                            if (DateTime.Now.Subtract(LastTimeDataGot).TotalSeconds > 80) //40*2 = 80
                            {
                                log.Info(string.Format("Слишком долго идет передача."));

                                lock (((ICollection)QueueToPort).SyncRoot)
                                {
                                    FinishCommunication();
                                }

                            }

                            Thread.Sleep(1000);
                        }
                        else
                        {
                            // In Initing, ComError, Closed and similar states the loop only waits.
                            Thread.Sleep(100);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // An unexpected error also ends the current communication before the loop
                    // continues.
                    log.Error(ex);

                    lock (((ICollection)QueueToPort).SyncRoot)
                    {
                        FinishCommunication();
                    }

                    Thread.Sleep(200);
                }
            }
        }

        /// <summary>
        /// Looks up the phone number recorded for the destination abonent on this channel, then
        /// dials it. With async false it also blocks until the dial leaves Calling or
        /// ConnectTimeOut expires.
        /// </summary>
        private void MakeRemoteConnection(int source, int dest, bool async)
        {

            string remote = null;

            int realDest = RC.Get<IRoutingInfoProvider>().GetAbonentRetranslator(source, dest);
            
            remote = RC.Get<IAbonentChannelManager>().GetAbonentChannelInfo(dest, ChannelId);
        
            log.Info(string.Format("Открываем подключение Source:{0} Dest:{1} IP:{2} (realDest={3}, channelId={4})",
                source, dest, remote, realDest, ChannelId));

            // An abonent that never called in on this channel has no stored number, so sending to
            // it fails as not configured.
            if (string.IsNullOrEmpty(remote))
                throw new LinkingTransferException(TorsalinRawTicketResultFull.ChannelIsNotConfigured);

            DateTime begin = ATD2(remote);
            if (!async) WaitATDFinish(begin, ConnectTimeOut);
        }

        /// <summary>
        /// Ends the current call and its bookkeeping. It records the event, reports the last
        /// abonent offline and pulses DTR low for 3.5 seconds, setting athPending. It then sends
        /// failure answers for every message not yet replied and clears the batch. Callers
        /// generally hold the QueueToPort lock.
        /// </summary>
        private void FinishCommunication()
        {
            
            stat.RegisterEvent(this.GetType().Name, "this", "Finish communication", "");

            RC.Get<ServerAbonentStateManager>().AbonentOffline(lastCalledAbonentNumber, ChannelId);

            lock (lockFinish)
            {

                // Restarting the idle clock here gives the hang-up a full WaitDataTimeOut. If the
                // line is still connected after that with athPending set, TimerTick escalates to
                // ComError.
                LastTimeDataGot = DateTime.Now;

                port.DtrEnable = false; Thread.Sleep(3500);
                port.DtrEnable = true; athPending = true;

                try
                {
                    log.Info(string.Format("CDHolding: {0} ({1}) CtsHolding: {2} ({3})", port.CDHolding, CDChanging, port.CtsHolding, CTSChanging));
                }
                catch (Exception ex) { log.Error(ex); }
            }


            lock (((ICollection)sendMessages).SyncRoot)
            {
                var gotList = sendMessages.Where(x => x.Value != msgSentAndReplied).ToList();
                foreach (var item in gotList)
                {
                    MServ.Put("REPLY/" + BranchToReadData, item.Key.GetAnswer(TorsalinRawTicketResult.Fail,
                            TorsalinRawTicketResultFull.CouldNotToConnectToRemoteAbonent));
                }

                sendMessages.Clear();


                // In Initing the queue is kept, so the init commands are not lost.
                if (ModemState != ModemState.Initing)
                {
                    lock (((ICollection)QueueToPort).SyncRoot)
                    {
                        QueueToPort.Clear();
                    }
                }
            }
        }

        /// <summary>
        /// Pulses DTR low for 2 seconds, enters Calling and queues ATD with the trimmed number. It
        /// returns the dial start time for WaitATDFinish.
        /// </summary>
        private DateTime ATD2(string Telephone)
        {
            try
            {
                port.DtrEnable = false; Thread.Sleep(2000);
                port.DtrEnable = true;
            }
            catch (Exception) { throw; }

            ModemState = ModemState.Calling;

            DateTime beginATD = DateTime.Now;
            Cmd("ATD" + Telephone.Trim());

            return beginATD;
        }
        /// <summary>
        /// Polls every 100 ms. On timeout it only returns, and the state is left for TimerTick's
        /// ConnectTimeOut check.
        /// </summary>
        private void WaitATDFinish(DateTime beginATD, int timeOut)
        {

            while (ModemState == ModemState.Calling)
            {
                if (Convert.ToInt32(DateTime.Now.Subtract(beginATD).TotalMilliseconds) > timeOut) return;
                Thread.Sleep(100);
            }

        }

        /// <summary>
        /// Together with TimerTickBusy this stops a new tick from starting while a slow tick, which
        /// may sleep for seconds, is still running.
        /// </summary>
        object timertickLock = new object();
        bool TimerTickBusy = false;

        /// <summary>
        /// Set when FinishCommunication drops DTR. It is cleared when a new dial starts or when
        /// ParseConnect sees NO CARRIER or a lost CD.
        /// </summary>
        bool athPending = false;

        /// <summary>
        /// Runs every second. It recovers from ComError, hangs up idle connections and then acts on
        /// the current state: writing one queued chunk, polling the signal, timing out dials and
        /// init, or reopening the port.
        /// </summary>
        private void TimerTick(object o)
        {
            lock (timertickLock)
            {
                if (TimerTickBusy) return;
                TimerTickBusy = true;
            }

            try
            {
                if (ModemState != ModemState.ComError)
                {
                    if (port.IsOpen)
                    {
                    }
                }
                else
                {
                    // A state that was already ComError when the tick began is handled by a full
                    // rebuild and an early return. The switch's ComError case therefore runs only
                    // when this tick itself set ComError.
                    if (State == ServiceState.Started)
                        InitPortAndModem();

                    TimerTickBusy = false;

                    return;
                }
            }
            catch
            {
                ModemState = ModemState.ComError;
            }

            // Idle watchdog for connections. Example: no data for more than 10 s means a DTR
            // hang-up. If the state is still connected and silent 10 s later with athPending still
            // set, the modem goes to ComError.
            if (LastTimeDataGot != DateTime.MinValue
                && (ModemState == ModemState.Connected || ModemState == ModemState.ConnectedKeep))
            {
                TimeSpan tm = DateTime.Now.Subtract(LastTimeDataGot);

                if (Convert.ToInt32(tm.TotalMilliseconds) > WaitDataTimeOut)
                {
                    if (!athPending)
                    {
                        log.Info(string.Format("Разрыв соединения, время простоя в канале: {0}", tm.TotalMilliseconds));
                        lock (((ICollection)QueueToPort).SyncRoot)
                        {
                            FinishCommunication();
                        }
                    }
                    else
                    {
                        athPending = false;
                        log.Info(string.Format("Разрыв соединения не удался. Закрываем модем."));
                        ModemState = ModemState.ComError;
                    }
                }
            }

            if (exchangeMode == ModemDataExchangeMode.OnLine || exchangeMode == ModemDataExchangeMode.KeepOnLineByOtherSide)
            {
            }

            try
            {

                switch (ModemState)
                {
                    case ModemState.Connected:
                    case ModemState.ConnectedKeep:


                        ModemState __newState = ModemState;


                        lock (((ICollection)QueueToPort).SyncRoot)
                        {

                            // One chunk per tick is written once DSR and CTS are both held, or CD
                            // is held. The pause and the idle-clock refresh come before each
                            // write.
                            if (port.DsrHolding && port.CtsHolding && QueueToPort.Count > 0)
                            {
                                Thread.Sleep(100);
                                _LastTimeDataGot = DateTime.Now;
                                WriteToPortDirect(QueueToPort.Dequeue());
                            }
                            else if (port.CDHolding && QueueToPort.Count > 0)
                            {
                                Thread.Sleep(100);
                                _LastTimeDataGot = DateTime.Now;
                                WriteToPortDirect(QueueToPort.Dequeue());
                            }
                            else if (QueueToPort.Count == 0)
                            {
                                // The incoming side is complete once the announced count has been
                                // received, for example 2 of 2. ConnectedKeep stays open.
                                // Otherwise the modem returns to Ready, immediately if no CTS
                                // event was seen, or only while CTS is held if one was.
                                if (sessionTotalCount != -1 && sessionTotalCount <= sessionTotalGot) //Session finished
                                {
                                    log.Info(string.Format("Получили все сообщения {0} из {1}", sessionTotalGot, sessionTotalCount));

                                    if (ModemState != ModemState.ConnectedKeep)
                                    {
                                        if (CTSChanging)
                                        {
                                            if (port.CtsHolding) __newState = ModemState.Ready;

                                        }
                                        else
                                        {
                                            Thread.Sleep(BeforeSendDataWait);

                                            __newState = ModemState.Ready;
                                        }
                                    }
                                }

                                // In Session mode the outgoing side is complete once every
                                // expected ticket has arrived.
                                if (ModemState != ModemState.ConnectedKeep && exchangeMode == ModemDataExchangeMode.Session)
                                {
                                    if (sessionTotalOut > 0 && sessionOutSent >= sessionTotalOut)
                                    {
                                        log.Info(string.Format("Передали все сообщения {0} из {1}", sessionOutSent, sessionTotalOut));
                                        __newState |= ModemState.Ready;
                                    }
                                    else __newState |= ModemState.Connected;
                                }
                            }
                        }

                        // Only a change away from Connected is applied, through the setter, which
                        // then finishes the call.
                        if (__newState != ModemState && __newState != ModemState.Connected)
                        {
                            ModemState = __newState;
                        }

                        break;
                    case ModemState.Closed: break;
                    case ModemState.Ready:

                        lock (((ICollection)QueueToPort).SyncRoot)
                        {
                            // Idle polling writes one queued chunk when CTS is held. It queues
                            // "at+csq" while fewer than 3 chunks wait, and Cmd turns that into
                            // "AT+CSQ\r" for DataRead's switch.
                            if (port.CtsHolding && QueueToPort.Count > 0) WriteToPortDirect(QueueToPort.Dequeue());
                            if (QueueToPort.Count < 3) Cmd("at+csq");
                        }

                        // Each CSQ enqueue restamps LastPortCmdQueue, so this fires only when 3 or
                        // more chunks have stayed queued, with nothing added, for over 10 s.
                        if (Convert.ToInt32(DateTime.Now.Subtract(LastPortCmdQueue).TotalMilliseconds) > WaitDataTimeOut)
                        {
                            ModemState = ModemState.ComError;
                        }

                        break;
                    case ModemState.ComError:

                        try
                        {


                            // A closed port is reopened after a 15-second pause, then the init
                            // sequence is queued again.
                            if (!port.IsOpen)
                            {
                                try
                                {
                                }
                                catch
                                {
                                }

                                Thread.Sleep(15000);
                                port.Open();

                            }

                            InitModem();
                        }
                        catch (Exception ex) { log.Error(ex); }

                        break;
                    case ModemState.IncomingCallHandle:
                    case ModemState.Calling:

                        // A dial or incoming answer still unresolved after 45 s is abandoned. The
                        // queue is cleared and the modem reinitialised.
                        if (Convert.ToInt32(DateTime.Now.Subtract(ATAorATDDateStart).TotalMilliseconds) > ConnectTimeOut)
                        {
                            lock (((ICollection)QueueToPort).SyncRoot)
                            {
                                QueueToPort.Clear();
                            }

                            InitModem();

                        }

                        break;
                    case ModemState.Initing:
                        lock (((ICollection)QueueToPort).SyncRoot)
                        {
                            // During init one command is written per tick while CTS is held,
                            // because InitModem cleared IsAnswerGot.
                            if (port.CtsHolding && QueueToPort.Count > 0) WriteToPortDirect(QueueToPort.Dequeue());
                        }


                        if (Convert.ToInt32(DateTime.Now.Subtract(InitDateStart).TotalMilliseconds) > InitTimeout)
                        {
                            // Outside a balance request, the first init timeout leaves the marker
                            // in LastAnswer and restarts init. If no answer replaces the marker
                            // before the next timeout, the modem goes to ComError.
                            if (LastCmd == null || !LastCmd.Contains("AT+CUSD"))
                            {

                                lock (((ICollection)QueueToPort).SyncRoot)
                                {
                                    QueueToPort.Clear();
                                }

                                if (LastAnswer == "IS:Initing modem")
                                {
                                    ModemState = ModemState.ComError;
                                }
                                else
                                {
                                    LastAnswer = "IS:Initing modem";
                                    InitModem();
                                }
                            }
                            else
                            {
                                // A balance request that timed out is logged as failed, and the
                                // modem is treated as ready anyway.
                                Console.WriteLine("Проверка баланса не удалась (по таймауту)");
                                RC.Get<Torsalin.Interfaces.Statistic.IStatistic>()
                                    .RegisterEvent("GSMChannel", ChannelId.ToString(), "Balance",
                                        "Проверка баланса не удалась");

                                ModemState = ModemState.Ready;
                            }

                        }

                        break;
                    case ModemState.Rebooting:

                        lock (((ICollection)QueueToPort).SyncRoot)
                        {
                            // While rebooting, queued chunks are written one per tick without pin
                            // checks.
                            if (QueueToPort.Count > 0) WriteToPortDirect(QueueToPort.Dequeue());
                        }

                        break;
                }
            }
            catch (Exception ex)
            {
                log.Error(ex);
                ModemState = ModemState.ComError;
            }

            TimerTickBusy = false;
        }


        /// <summary>
        /// Records which control pins have changed at least once. A CD change with CD held sends
        /// one queued chunk, and any pin change with CTS held sends one more if the last command
        /// has been answered.
        /// </summary>
        private void port_PinChanged(object sender, SerialPinChangedEventArgs e)
        {
            try
            {
                switch (e.EventType)
                {
                    case SerialPinChange.CtsChanged:
                        CTSChanging = true;
                        break;
                    case SerialPinChange.CDChanged:
                        CDChanging = true;

                        lock (((ICollection)QueueToPort).SyncRoot)
                        {
                            if (port.CDHolding && QueueToPort.Count > 0)
                            {
                                byte[] bts = QueueToPort.Dequeue();
                                WriteToPortDirect(bts);
                            }
                        }

                        break;
                    case SerialPinChange.DsrChanged:
                        break;

                }
                // The queue is tested once without the lock and again under it, so a chunk is
                // dequeued only if it is still there.
                if (port.CtsHolding)
                {
                    if (IsAnswerGot && QueueToPort.Count > 0)
                    {
                        lock (((ICollection)QueueToPort).SyncRoot)
                        {
                            if (IsAnswerGot && QueueToPort.Count > 0)
                            {
                                byte[] bts = QueueToPort.Dequeue();
                                WriteToPortDirect(bts);
                            }
                        }
                    }
                }
                else if (port.CtsHolding)
                {
                    if (port.DsrHolding)
                    {
                        if (QueueToPort.Count > 0)
                        {
                            lock (((ICollection)QueueToPort).SyncRoot)
                            {
                                if (IsAnswerGot && QueueToPort.Count > 0)
                                {
                                    byte[] bts = QueueToPort.Dequeue();
                                    WriteToPortDirect(bts);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error(ex);
                ModemState = ModemState.ComError;
            }
        }




        /// <summary>
        /// Called by the Modem for each answer. It strips caret-prefixed lines when trimming,
        /// completes any registered waits, then handles the answer by state: init and command
        /// replies in Ready or Initing, call results while dialing or answering, and payload while
        /// connected. Last, it sends the next queued chunk unless connected.
        /// </summary>
        private void DataRead(Modem modem)
        {
            if (string.IsNullOrEmpty(modem.ModemAnswer)) return;

            string data = modem.ModemAnswer;

            Console.WriteLine("RECV:  " + data);

            //Убираем bell + abort reply ответы
            if (modem.TrimAnswers)
            {
                StringBuilder data2 = new StringBuilder(data.Length);
                bool fl = false;
                // Each '^' starts a skipped run that ends with, and drops, the next '\n'. For
                // example "A^xyz\nB" becomes "AB".
                foreach (var item in data)
                {
                    if (item == '^') fl = true;
                    else
                    {
                        if (fl)
                        {
                            if (item == '\n') fl = false;
                        }
                        else
                        {
                            data2.Append(item);
                        }
                    }
                }
                data = data2.ToString();
            }

            LastAnswer = CacheContextManager.Check(data);

            lock (CommandAnswerWaits)
            {
                if (CommandAnswerWaits.Count > 0)
                {
                    string cmdAnswer = null;
                    // The search repeats until no key matches LastCmd, so several waits matching
                    // the same command are all released. Removing each key stops the loop.
                    do
                    {
                        cmdAnswer = null;
                        foreach (var item in CommandAnswerWaits.Keys)
                        {
                            if (LastCmd.Contains(item)) { cmdAnswer = item; break; }
                        }

                        if (cmdAnswer != null)
                        {
                            CommandAnswerTexts[cmdAnswer] = LastAnswer; CommandAnswerWaits[cmdAnswer].Set();
                            CommandAnswerWaits.Remove(cmdAnswer);
                        }
                    }
                    while (cmdAnswer != null);
                }

            }

            switch (ModemState)
            {
                case ModemState.Ready:
                case ModemState.Initing:
                    // The cases compare the whole last command, uppercased with its "\r", as Cmd
                    // produces it.
                    switch (LastCmd)
                    {
                        case "AT+":
                            break;
                        // Without a READY SIM the rest of the queued init sequence is dropped.
                        case "AT+CPIN?\r":
                            if (data.Contains("READY"))
                            {
                            }
                            else
                            {
                                lock (((ICollection)QueueToPort).SyncRoot)
                                {
                                    QueueToPort.Clear();
                                }
                            }
                            break;
                        case "AT+COPS?\r":

                            // A failed operator query also drops the rest of the queued init
                            // commands.
                            if (data.Contains("ERROR"))
                            {
                                lock (((ICollection)QueueToPort).SyncRoot)
                                {
                                    QueueToPort.Clear();
                                }
                            }
                            else
                            {
                                string Operator = null;
                                try
                                {
                                    // The operator field starts 6 characters after "COPS",
                                    // skipping "COPS: ", and ends at the first "\r\n". For "+COPS:
                                    // 0,0,\"NET\"\r\nOK" that gives 0,0,"NET".
                                    int BOperator = data.IndexOf("COPS");
                                    int EOperator = data.IndexOf("\r\n");
                                    Operator = data.Substring(BOperator + 6, EOperator - BOperator - 6);
                                    
                                    //CSDKeeper fix (0 - combo,1 - 56,2 - GPRS)
                                    
                                    if (Operator.Length > 2) COPS = Operator;
                                    else
                                    {
                                        // A bare mode of "0" leads to CFUN=1,0 and reselection of
                                        // the saved operator. A bare "2" (deregistered) leads to
                                        // automatic registration. Both return before balance
                                        // detection.
                                        if (Operator == "0")
                                        {
                                            Cmd("AT+CFUN=1,0");
                                            if (!string.IsNullOrEmpty(COPS)) Cmd("AT+COPS=" + COPS);
                                            return;
                                        }
                                        else if (Operator == "2")
                                        {
                                            Cmd("AT+COPS=0");
                                            return;
                                        }

                                    }

                                }
                                catch (Exception ex) { log.Error(ex); }

                                bool is3G = false;
                                if (Operator != null)
                                {
                                    // With more than three fields the third one is reused for a
                                    // manual selection. For example 0,0,"NET",2 queues
                                    // AT+COPS=1,0,"NET",0.
                                    string[] SplitOps = Operator.Split(',');
                                    if (SplitOps.Length > 3)
                                    {
                                        Cmd(string.Format(@"AT+COPS=1,0,{2},0", SplitOps));
                                    }
                                }

                                //Determine operator
                                if (LastAnswer.Contains("MTS"))
                                {
                                    if (!is3G)
                                        Cmd("AT+CUSD=1,\"#100#\",15");
                                    else
                                        Cmd("AT+CUSD=1,\"AA184C3602\",15");
                                }
                                else if (LastAnswer.ToUpper().Contains("BEELINE") || LastAnswer.ToLower().Contains("bee line"))
                                {
                                    if (!is3G)
                                        Cmd("AT+CUSD=1,\"#102#\",15");
                                    else
                                        Cmd("AT+CUSD=1,\"AA180C3602\",15");
                                }
                                else if (LastAnswer.ToUpper().Contains("35") || LastAnswer.ToUpper().Contains("MOTIV"))
                                {
                                    if (!is3G)
                                        Cmd("AT+CUSD=1,\"#102#\",15");
                                    else
                                        Cmd("AT+CUSD=1,\"AA180C3602\",15");
                                }
                                else
                                {
                                    // Otherwise the quoted name is read as hex UTF-16: each 4 hex
                                    // digits are swapped into a little-endian byte pair. For
                                    // example "0041" gives bytes 0x41, 0x00, which is "A".
                                    int indE = LastAnswer.IndexOf('"');
                                    int indL = LastAnswer.LastIndexOf('"');

                                    try
                                    {
                                        string oper = LastAnswer.Substring(indE + 1, indL - indE - 1);

                                        System.Collections.ArrayList bts = new System.Collections.ArrayList();

                                        for (int i = 0; i < oper.Length; i = i + 4)
                                        {
                                            bts.Add(byte.Parse(oper.Substring(i + 2, 2), System.Globalization.NumberStyles.HexNumber));
                                            bts.Add(byte.Parse(oper.Substring(i, 2), System.Globalization.NumberStyles.HexNumber));
                                        }

                                        byte[] aa = (byte[])bts.ToArray(typeof(byte));

                                        oper = Encoding.Unicode.GetString(aa).ToUpper();

                                        Console.WriteLine("0Perator: " + oper);

                                        if (oper.Contains("MTS"))
                                        {
                                            if (!is3G)
                                                Cmd("AT+CUSD=1,\"#100#\",15");
                                            else
                                                Cmd("AT+CUSD=1,\"AA184C3602\",15");
                                        }
                                        else if (oper.Contains("BEELINE") || oper.Contains("BEE LINE"))
                                        {
                                            if (!is3G)
                                                Cmd("AT+CUSD=1,\"#102#\",15");
                                            else
                                                Cmd("AT+CUSD=1,\"AA180C3602\",15");
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // If the name cannot be decoded, balance detection is
                                        // skipped and the modem goes straight to Ready.
                                        Console.WriteLine("Operator detect fail " + ex.Message);
                                        ModemState = ModemState.Ready;
                                    }
                                }

                            }
                            break;
                        case "AT+CSQ\r":
                            ParseCSQ(data);
                            break;
                    }

                    // Handles the reply to a USSD balance request. A CUSD answer is completed
                    // through CacheContextManager.Wait, and a null result returns to wait for more
                    // text. The quoted text is decoded, logged as a Balance statistic, and the
                    // modem returns to Ready. A plain OK keeps waiting, and any other reply counts
                    // as a failed check.
                    if (LastCmd.Contains("AT+CUSD"))
                    {
                        if (LastAnswer.Contains("CUSD"))
                        {
                            LastAnswer = CacheContextManager.Wait(LastAnswer, "\",");
                            if (LastAnswer == null) return;

                            int indE = LastAnswer.IndexOf('"');
                            int indL = LastAnswer.LastIndexOf('"');

                            string balance = LastAnswer.Substring(indE + 1, indL - indE - 1);

                            // Answers containing ",72" are decoded as UTF-16. Hex text uses
                            // swapped 4-digit groups. Otherwise the character codes themselves are
                            // taken in swapped pairs.
                            if (LastAnswer.Contains(",72"))
                            {
                                byte b = 0;
                                ArrayList bts = new ArrayList();
                                if (byte.TryParse(balance.Substring(2, 2), System.Globalization.NumberStyles.HexNumber, null, out b))
                                {

                                    for (int i = 0; i < balance.Length; i = i + 4)
                                    {
                                        bts.Add(byte.Parse(balance.Substring(i + 2, 2), System.Globalization.NumberStyles.HexNumber));
                                        bts.Add(byte.Parse(balance.Substring(i, 2), System.Globalization.NumberStyles.HexNumber));
                                    }
                                }
                                else
                                {
                                    for (int i = 0; i < balance.Length; i = i + 2)
                                    {
                                        try
                                        {

                                            bts.Add(Convert.ToByte(balance[i + 1]));
                                            bts.Add(Convert.ToByte(balance[i]));
                                        }
                                        catch (Exception ex) { log.Error(ex); }
                                    }
                                }

                                byte[] aa = (byte[])bts.ToArray(typeof(byte));

                                balance = Encoding.Unicode.GetString(aa);

                            }

                            // Picks the first run of digits, '.', ',' and '-'. For example
                            // "Balance 12.50 units" gives "12.50".
                            bool flaggot = false;
                            string budragot = null;

                            foreach (var item in balance)
                            {
                                if (char.IsNumber(item) || item == '.' || item == ',' || item == '-')
                                {
                                    flaggot = true; budragot += item.ToString();
                                }
                                else
                                {
                                    if (flaggot) break;
                                }
                            }

                            Console.WriteLine(balance);
                            RC.Get<Torsalin.Interfaces.Statistic.IStatistic>()
                                .RegisterEvent("GSMChannel", ChannelId.ToString(), "Balance", balance);

                            ModemState = ModemState.Ready;
                        }
                        else if (!LastAnswer.Contains("OK"))
                        {
                            Console.WriteLine("Проверка баланса не удалась");
                            RC.Get<Torsalin.Interfaces.Statistic.IStatistic>().RegisterEvent("GSMChannel", ChannelId.ToString(), "Balance", "Проверка баланса не удалась");

                            ModemState = ModemState.Ready;
                        }
                    }

                    // An incoming call is answered only when idle. The queue is cleared, ATA is
                    // queued and the caller ID quoted in the answer (enabled by AT+CLIP=1 in
                    // InitModem) is stored. In other states, except Initing, ATH is written
                    // directly to reject the call.
                    if (data.Contains("RING"))
                    {
                        if (ModemState == ModemState.Ready)
                        {
                            ModemState = ModemState.IncomingCallHandle;

                            lock (((ICollection)QueueToPort).SyncRoot)
                            {
                                QueueToPort.Clear();
                            }

                            Cmd("ATA");

                            try
                            {
                                int begin = data.IndexOf('"');
                                int end = data.IndexOf('"', begin + 1);
                                LastInTelephoneCallNumber = data.Substring(begin + 1, end - begin - 1);
                                LastDialTelephoneNumber = null;
                            }
                            catch
                            {
                                LastInTelephoneCallNumber = null;
                            }
                        }
                        else if (ModemState != ModemState.Initing)
                        {
                            //Busy
                            WriteToPortDirect("ATH\r");
                        }
                    }
                    break;
                case ModemState.IncomingCallHandle:
                case ModemState.Calling:
                    // While dialing or answering, unrecognised text counts as Ok so the wait goes
                    // on. CONNECT moves to Connected, BUSY, NO CARRIER and similar results return
                    // to Ready, and OK after ATH also returns to Ready.
                    ModemCommandAnswer connectResult = ParseConnect(LastAnswer, ModemCommandAnswer.Ok, ModemCommandAnswer.Ok);
                    
                    if (connectResult == ModemCommandAnswer.Connect)
                    {
                        LastTimeDataGot = DateTime.Now;
                        ModemState = ModemState.Connected;
                    }
                    else if (connectResult != ModemCommandAnswer.Ok)
                    {
                        ModemState = ModemState.Ready;
                    }
                    else if (connectResult == ModemCommandAnswer.Ok)
                    {
                        if (LastCmd.Contains("ATH")) ModemState = ModemState.Ready;
                    }

                    break;
                case ModemState.Connected:
                case ModemState.ConnectedKeep:
                    // While connected, unrecognised text counts as Connect, meaning payload. A
                    // parse failure counts as Error and a hang-up result counts as that result,
                    // and either drops the modem to Ready.
                    ModemCommandAnswer connectResult2 = ParseConnect(LastAnswer, ModemCommandAnswer.Error, ModemCommandAnswer.Connect);
                    if (connectResult2 == ModemCommandAnswer.Connect)
                    {
                        // Text that follows an ATH is not payload, so it is kept away from the
                        // parser.
                        if (!LastCmd.StartsWith("ATH"))
                        {
                            
                            _LastTimeDataGot = DateTime.Now;
                            snap.GotData(Encoding.Default.GetBytes(data), modem);

                            Thread.Sleep(BeforeSendDataWait);

                            SnapAllCache.Append(data);

                        }

                        //LastTimeDataGot - set in parser
                        //sessionTotalGot - set in parser


                    }
                    else
                    {
                        log.Info(string.Format("ParseConnect дал результат {0}", connectResult2));
                        ModemState = ModemState.Ready;
                    }

                    break;
            }

            // The answer releases the next command. While connected, queued chunks are left to
            // TimerTick and the pin handler.
            IsAnswerGot = true;
            waitAnswer.Set();

            lock (((ICollection)QueueToPort).SyncRoot)
            {
                if (QueueToPort.Count > 0)
                {
                    if (port.CtsHolding && ModemState != ModemState.Connected)
                    {
                        WriteToPortDirect(QueueToPort.Dequeue());
                    }
                }
            }


        }

        /// <summary>
        /// Queues the full init sequence and enters Initing. With IsAnswerGot false, EnqueByte does
        /// not send it immediately, and TimerTick writes one command per tick while CTS is held.
        /// The pending batch is dropped without failure answers.
        /// </summary>
        private void InitModem()
        {
            sendMessages.Clear();

            ModemState = ModemState.Initing;

            port.DtrEnable = true;

            // With the clock at MinValue, ParseCSQ cannot ask for a reboot until a new reading or
            // traffic sets the clock again.
            lastCSQSetTime = DateTime.MinValue; //reset

            CDChanging = CTSChanging = false;

            IsAnswerGot = false;

            lock (((ICollection)QueueToPort).SyncRoot)
            {
                QueueToPort.Clear();
            }

            //Allow device to apply config > 1000ms - подготовка после ресета
            Thread.Sleep(2000);
            

            // Blank commands send a bare "\r". The "+++" escape sits between them to return an
            // online modem to command mode.
            Cmd("");

            Cmd("+++");
            Cmd("");


            Cmd("AT");
            Cmd("");

            Cmd("AT+CFUN=1");
            Cmd("ate0");
            Cmd("");
            Cmd("ATH");
            Cmd("ATH0");

            Cmd("AT^SYSCFG=13,1,3FFFFFFF,2,4");

            
            

            // The SIM check, long alphanumeric operator format and operator query feed DataRead's
            // CPIN and COPS cases, which may clear the rest of the queue or queue a balance
            // request. AT+CLIP=1 enables caller ID for RING handling.
            Cmd("AT+CPIN?");
            Cmd("AT+COPS=3,0");
            Cmd("AT+COPS?");

            Cmd("AT+CLIP=1");
        }

        /// <summary>
        /// Every outgoing chunk is queued here and LastPortCmdQueue is stamped. Then at most one
        /// chunk is written at once: when CTS is held and the last command was answered, when CD is
        /// held after a CD event, or when connected with both CD and CTS low. Otherwise the chunk
        /// waits for TimerTick or a pin event.
        /// </summary>
        private void EnqueByte(byte[] bts)
        {
            lock (((ICollection)QueueToPort).SyncRoot)
            {
                QueueToPort.Enqueue(bts);

                LastPortCmdQueue = DateTime.Now; //reset
                Console.WriteLine("QueueToPort: " + QueueToPort.Count.ToString());
            }

            try
            {
                port.DtrEnable = true;

                lock (((ICollection)QueueToPort).SyncRoot)
                {
                    if (port.CtsHolding && IsAnswerGot && QueueToPort.Count > 0)
                    {
                        WriteToPortDirect(QueueToPort.Dequeue());
                    }
                    else if (port.CDHolding && CDChanging && QueueToPort.Count > 0)
                    {
                        WriteToPortDirect(QueueToPort.Dequeue());
                    }
                    else if (ModemState == ModemState.Connected && !port.CDHolding && !port.CtsHolding && QueueToPort.Count > 0)
                    {
                        WriteToPortDirect(QueueToPort.Dequeue());
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error(ex);
                ModemState = ModemState.ComError;
            }
        }

        /// <summary>
        /// Uppercases the text and appends "\r". That is why DataRead compares LastCmd with strings
        /// such as "AT+CSQ\r".
        /// </summary>
        private void Cmd(string cmd)
        {
            EnqueByte(Encoding.Default.GetBytes(cmd.ToUpper() + "\r"));
        }

        /// <summary>
        /// Every actual port write goes through here. It marks the command unanswered, records it
        /// as LastCmd (binary packets too) and refreshes the idle clock when connected. A failed
        /// write, including the 10-second write timeout, moves the state to ComError.
        /// </summary>
        private void WriteToPortDirect(byte[] cmd)
        {
            IsAnswerGot = false;
            waitAnswer.Reset();

            port.DtrEnable = true;

            LastCmd = Encoding.Default.GetString(cmd);

            try
            {

                if (ModemState == ModemState.Connected) LastTimeDataGot = DateTime.Now;
                port.Write(cmd, 0, cmd.Length);
                Console.WriteLine("SEND:  " + LastCmd);
            }
            catch (Exception ex)
            {
                ModemState = ModemState.ComError;
                log.Error(ex);
            }
        }
        /// <summary>
        /// Used for the direct ATH reject, which skips the queue.
        /// </summary>
        private void WriteToPortDirect(string cmd)
        {
            WriteToPortDirect(Encoding.Default.GetBytes(cmd));
        }



        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Closes the modem, then disposes the worker and the answer event.
        /// </summary>
        protected virtual void Dispose(bool isdisposing)
        {
            CloseModem();

            if (WorkerSend != null) { WorkerSend.Dispose(); }
            if (waitAnswer != null) { waitAnswer.Dispose(); }
        }

        /// <summary>
        /// Setting Closed from a call state finishes the communication through the setter. The
        /// timer is then stopped, and waitAnswer is set to release anyone waiting for an answer.
        /// </summary>
        private void CloseModem()
        {
            ModemState = ModemState.Closed;

            modem.CloseModem();

            if (tmrTick != null)
            {
                tmrTick.Dispose();
                tmrTick = null;
            }

            waitAnswer.Set();
        }

        #endregion IDisposable Members

        object setstatelock = new object();

        /// <summary>
        /// Last signal text and the time it last changed. Together they detect a modem whose
        /// reading has stayed frozen after a failed call.
        /// </summary>
        private string lastCSQ = null;
        private DateTime lastCSQSetTime = DateTime.MinValue;

        /// <summary>
        /// Extracts the reading after "CSQ:". For "\r\n+CSQ: 17,99\r\n" the start is 3 (moved to 6)
        /// and the comma is at 10, so Substring(8, 5) gives "17,99". A new value is recorded as a
        /// statistic. An unchanged value after a NoCarrier dial, with no change or traffic for over
        /// 300 s, moves the modem to Rebooting.
        /// </summary>
        private void ParseCSQ(string cmd)
        {
            if (cmd != null && cmd.Contains("\r") && cmd.Contains("CSQ"))
            {
                int begin = cmd.IndexOf("CSQ:"), end = cmd.IndexOf(',');
                // "CSQ:" must come after at least one character and before the first comma.
                if (end > begin && begin > 0)
                {
                    begin = begin + 3;
                    try
                    {
                        string newCSQ = cmd.Substring(begin + 2, end - begin + 1).Replace("\r", ""); 

                        if (newCSQ != lastCSQ)
                        {
                            lastCSQ = newCSQ; lastCSQSetTime = DateTime.Now; //reset
                            RC.Get<Torsalin.Interfaces.Statistic.IStatistic>().RegisterEvent("GSMChannel", ChannelId.ToString(), "CSQ", newCSQ);
                        }
                        else
                        {
                            if (LastATDResult == ModemCommandAnswer.NoCarrier && lastCSQSetTime != DateTime.MinValue &&
                               DateTime.Now.Subtract(lastCSQSetTime).TotalSeconds > DetectHangUpByCSQValue)
                            {
                                lastCSQ = null;
                                
                                ModemState = ModemState.Rebooting;
                            }
                        }
                    }
                    catch (Exception ex) { log.Error(ex); }
                }
            }

        }

        /// <summary>
        /// Classifies an answer. Until a CD pin event has been seen, keywords are checked in a
        /// fixed order, with CONNECT winning over every other keyword, and valueIfUnknown is
        /// returned when none match. After a CD event only the CD level counts. NO CARRIER or a
        /// lost CD clears athPending. Any exception, such as a null answer, gives valueIfError.
        /// </summary>
        private ModemCommandAnswer ParseConnect(string cmd, ModemCommandAnswer valueIfError, ModemCommandAnswer valueIfUnknown)
        {
            try
            {
                if (!CDChanging)
                {
                    cmd = cmd.ToUpper();
                    if (cmd.Contains("CONNECT")) 
                    {
                        Thread.Sleep(50);
                        return ModemCommandAnswer.Connect;
                    }
                    else if (cmd.Contains("BUSY")) { return ModemCommandAnswer.Busy; }
                    else if (cmd.Contains("NO CARRIER")) { athPending = false; return ModemCommandAnswer.NoCarrier; }
                    else if (cmd.Contains("NO ANSWER")) { return ModemCommandAnswer.NoAnswer; }
                    else if (cmd.Contains("ERROR")) { return ModemCommandAnswer.Error; }
                    else if (cmd.Contains("NO DIALTONE")) { return ModemCommandAnswer.NoDialtone; }
                    
                    return valueIfUnknown;
                }
                else
                {
                    if (port.CDHolding) return ModemCommandAnswer.Connect;
                    else
                    {
                        athPending = false;
                        return ModemCommandAnswer.NoCarrier;
                    }
                }
            }
            catch { return valueIfError; }
        }
        #region ServiceBasis Members

        /// <summary>
        /// The logger must exist before InitPortAndModem or any handler logs.
        /// </summary>
        protected override void InitializeService()
        {
            log = new Torsalin.Common.Logging.Logger(this.GetType().Name);
        }

        object reconfigureLock = new object();
        /// <summary>
        /// Set under reconfigureLock and cleared at the end of InitPortAndModem.
        /// </summary>
        private bool ReconfigInProgress = false;



        /// <summary>
        /// The order matters. Services are resolved and the channel registered before the port
        /// opens and the timer starts, because ticks and handlers use MServ and stat. The worker
        /// starts last, on a fresh BackgroundWorker.
        /// </summary>
        protected override void StartService()
        {
            MServ = RC.Get<IMService>();
            stat = RC.Get<Torsalin.Interfaces.Statistic.IStatistic>();
            RC.Get<IChannelManager>().RegisterChannel(this);

            InitPortAndModem();

            WorkerSend = new BackgroundWorker();
            WorkerSend.DoWork += new DoWorkEventHandler(WorkerSend_DoWork);
            WorkerSend.RunWorkerCompleted += new RunWorkerCompletedEventHandler(WorkerSend_RunWorkerCompleted);

            WorkerSend.WorkerSupportsCancellation = true;
            WorkerSend.RunWorkerAsync();
        }

        /// <summary>
        /// Cancellation is only a request. The worker loop sees it at its next iteration, after any
        /// sleep or dial wait in progress.
        /// </summary>
        protected override void StopService()
        {
            if (tmrTick != null)
            {
                tmrTick.Dispose();
                tmrTick = null;
            }

            CloseModem();

            WorkerSend.CancelAsync();
            WorkerSend.Dispose();
        }

        protected override void UnInitializeService()
        {
        }

        #endregion ServiceBasis Members

        #region ILinkingChannel Members
        public string BranchForOutData
        {
            get { return BranchToReadData; }
        }

        public string BranchForInData
        {
            get { return BranchToWriteData; }
        }

        public char TorsalinChannelClass
        {
            get { return '9'; }
        }

        public int AverageSpeed
        {
            get { return 9600; }
        }

        public bool SupportPassiveSend
        {
            get { return false; }
        }

        public List<Type> SupportedSerializers
        {
            get
            {
                List<Type> retList = new List<Type>();
                retList.Add(typeof(Priravo.Server.Linking.ParsersAndMaterializers.DumperMaterializer));
                return retList;
            }
        }

        public bool IsDeprecated
        {
            get { return false; }
        }

        #endregion

        /// <summary>
        /// Only a flag is set here. The worker reinitialises the modem the next time it is Ready
        /// with nothing to send.
        /// </summary>
        public void RefreshChannelInfo()
        {
            waitRefreshStatus = true;
            log.Info("Ожидание обновления статуса канала");
        }

        /// <summary>
        /// Incoming messages are created with NeedTicketAnswer set from this value.
        /// </summary>
        public bool TransmittingTickets
        {
            get { return false; }
        }
    }
}
