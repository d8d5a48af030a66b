/*
 * Carries queued linking messages over a GSM data-modem call opened through TAPI, framing them
 * with a SNAP parser. The main worker either dials or answers a call. To dial, it takes a batch of
 * up to 30 same-destination messages from the message service and queues a SNAP request packet;
 * otherwise it answers an offering inbound call. Once TAPI reports the call connected,
 * communicateThread_DoWork writes packets from outQueue and feeds read bytes to the parser, whose
 * events post received messages, record tickets and drop the call when a session is done.
 * FinishCommunication ends any call, answers every unticketed message with a failure and clears
 * sendMessages and outQueue.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading;
using Priravo.Common.Linking.Interfaces;
using Priravo.Server.Linking.Interfaces;
using Priravo.Server.Linking.Model;
using Priravo.Server.Linking.ParsersAndMaterializers;
using Data.Linking.Model.Old;
using Torsalin.Common.Logging;
using Torsalin.Common.Querying;
using Message = Torsalin.Common.Querying.Message;
using Torsalin.Interfaces.Statistic;
using Torsalin.Periphery.Com.Modem;
using Torsalin.Server.Services.Queue;
using Torsalin.Snap;

namespace Priravo.Server.Linking.Channels.GsmChannel
{
    public enum ModemCommandAnswer
    {
        Ok,
        Busy,
        Error,
        Connect,
        NoCarrier,
        NoAnswer,
        NoDialtone
    }

    public enum ModemState
    {
        Closed,
        Rebooting,
        Initing,
        Ready,
        IncomingCallHandle,
        WaitingInternalCommand,
        Calling,
        Connected, 
        ConnectedKeep,
        Error,
        ComError
    }

    public enum ModemInitStatus
    {
        None,
        Ok,
        PinFail,
        OPSFail,
        BalanceFail
    }

    /// <summary>
    /// Only Session is acted on in this class: snap_SnapDataGot drops the call after the announced
    /// count of received messages only in that mode.
    /// </summary>
    public enum ModemDataExchangeMode
    {
        Session,
        OnLine,
        KeepOnLineByOtherSide,
   }

    /// <summary>
    /// Registers itself with IChannelManager at start. Received data goes to BranchToWriteData,
    /// outgoing messages are read from BranchToReadData, and replies are posted to "REPLY/" plus
    /// that branch name.
    /// </summary>
    public class SnapGSMTapiChannel:Torsalin.Server.ServiceBasis, ILinkingChannel, IDisposable
    {
        #region Fields

        /// <summary>
        /// TAPI permanent id of the line to open, starting at -1; InitTapi looks the line up by
        /// this value.
        /// </summary>
        protected int lineId = -1;

        private IMService MServ = null;

        /// <summary>
        /// The main worker runs for the whole service lifetime.
        /// </summary>
        private BackgroundWorker thread = null;
        /// <summary>
        /// Started once per connected call by line_CallStateChanged and stopped by cancellation or
        /// by callStream becoming null.
        /// </summary>
        private BackgroundWorker communicateThread = null;
        /// <summary>
        /// currentCall is the active call; while it is non-null the main worker starts no new
        /// batch.
        /// </summary>
        private Torsalin.Periphery.Com.Modem.TapiCall currentCall = null;
        /// <summary>
        /// Comm stream of the connected call; setting it to null is what ends the communication
        /// loop.
        /// </summary>
        private System.IO.FileStream callStream = null;

        private Torsalin.Snap.SnapParser snap = new Torsalin.Snap.SnapParser();

        /// <summary>
        /// Session counters, each -1 while unknown. sessionTotalCount and sessionTotalGot compare
        /// inbound data with the count the peer announced.
        /// </summary>
        private int sessionTotalCount = -1;
        private int sessionTotalGot = -1;
        /// <summary>
        /// sessionTotalOut and sessionOutSent compare received tickets with the number of messages
        /// the call was dialled for.
        /// </summary>
        private int sessionTotalOut = -1;
        private int sessionOutSent = -1;

        private ModemDataExchangeMode exchangeMode = ModemDataExchangeMode.Session;

        /// <summary>
        /// Holds the current outbound batch, each message keyed to one of the three states below.
        /// It is locked through ICollection.SyncRoot, and wherever both locks are held, this one is
        /// taken before the outQueue lock.
        /// </summary>
        private Dictionary<TorsalinRawMessage, int> sendMessages = new Dictionary<TorsalinRawMessage, int>();

        /// <summary>
        /// Raw packets waiting to be written to the call stream, in order. EnqueByte adds to it,
        /// and the communication loop takes one per finished write.
        /// </summary>
        private Queue<byte[]> outQueue = new Queue<byte[]>();
        /// <summary>
        /// Start time for the 5-second idle gap before the next batch and for the 80-second call
        /// timeout. Its MinValue start lets the first batch begin at once.
        /// </summary>
        private DateTime dateStartSend = DateTime.MinValue;

        /// <summary>
        /// Per-message states: 0 queued, 1 written and waiting for a SNAP ticket, 2 ticket
        /// received. FinishCommunication sends a failure reply for every message not in state 2.
        /// </summary>
        private const int msgNotSent = 0;
        private const int msgSendButNotReplied = 1;
        private const int msgSentAndReplied = 2;


        private Torsalin.Common.Logging.Logger log=null;

        private Torsalin.Periphery.Com.Modem.TapiManager manager = null;
        private Torsalin.Periphery.Com.Modem.TapiLine line = null;

        private Torsalin.Interfaces.Statistic.IStatistic stat = null;

        /// <summary>
        /// Holds the string forms of calls already answered, so a call still listed as offering is
        /// not answered twice.
        /// </summary>
        private List<string> handledCalls = new List<string>();
        #endregion

        #region Overrides

        /// <summary>
        /// Инициализация объекта сервиса.
        /// </summary>
        protected override void InitializeService()
        {
            log = new Logger(GetType().Name);

            stat = Torsalin.ReferenceCollector.RC.Get<IStatistic>();

            // Parser events drive the session: received data goes to the message service, tickets
            // go to reply handling, and ticket bytes go back into outQueue.
            snap.SnapDataGot += new EventHandler<SnapDataGotEventArgs>(snap_SnapDataGot);
            snap.SnapGotPing += new EventHandler<PingInfoEventArgs>(snap_SnapGotPing);
            snap.SnapGotTicket += new EventHandler<DataSendTicketEventArgs>(snap_SnapGotTicket);
            snap.SnapNeedSendTicket += new EventHandler<NeedSendSnapEventArgs>(snap_SnapNeedSendTicket);
            snap.SnapSessionInfo += new EventHandler<SessionInfoEventArgs>(snap_SnapSessionInfo);
        }

        /// <summary>
        /// When TAPI asks for reinitialisation, the existing manager is initialised again in place
        /// rather than replaced as in InitTapi.
        /// </summary>
        void manager_ReinitRequired(object sender, EventArgs e)
        {
            manager.Initialize();
        }

        void line_Ringing(object sender, RingEventArgs e)
        {
        }

        void line_Changed(object sender, LineInfoChangeEventArgs e)
        {
        }

        void line_NewCall(object sender, NewCallEventArgs e)
        {
        }

        void line_CallInfoChanged(object sender, CallInfoChangeEventArgs e)
        {
        }

        /// <summary>
        /// Idle or Disconnected ends the session. Connected stores the call, opens its comm stream
        /// and starts the communication worker unless it already runs, so a repeated Connected
        /// event starts no second loop.
        /// </summary>
        void line_CallStateChanged(object sender, CallStateEventArgs e)
        {
            System.Console.WriteLine(e.CallState.ToString());
            if ((e.CallState == CallState.Idle) || (e.CallState == CallState.Disconnected))
            {
                FinishCommunication();
            }
            else if (e.CallState == CallState.Connected)
            {
                currentCall = e.Call;
                callStream = e.Call.GetCommStream();
                if (!communicateThread.IsBusy)
                    communicateThread.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Answers an inbound call only once. The counters are reset to -1, so received data is not
        /// counted until the peer sends session info, and dateStartSend makes the 80-second timeout
        /// count from the answer. On failure currentCall is cleared so the main loop can take new
        /// work.
        /// </summary>
        private void AnswerCall(TapiCall call)
        {
            try
            {
                lock (handledCalls)
                {
                    if (!handledCalls.Contains(call.ToString()))
                    {
                        stat.RegisterEvent(GetType().Name, "this", "Answer call", string.Format("Call id {0}", call));
                        handledCalls.Add(call.ToString());
                        dateStartSend = DateTime.Now;
                        sessionTotalGot = -1;
                        sessionTotalCount = -1;
                        currentCall = call;
                        call.Answer();
                    }
                    else
                    {
                        stat.RegisterEvent(GetType().Name, "this", "Answer call", string.Format("Call already was handled! id {0}", call));
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error(ex);
                currentCall = null;
            }
        }

        /// <summary>
        /// Moves bytes for one connected call until callStream is cleared or cancellation is
        /// requested. On each pass with no write in flight, it turns the next unsent message into a
        /// SNAP packet and starts writing one queued packet. Reads start when the call is inbound
        /// or nothing remains to send, so an outbound call reads only after its last packet.
        /// BeginWrite and BeginRead are issued on a pool thread while this loop sleeps in 50 ms
        /// steps until the matching start flag is set.
        /// </summary>
        private void communicateThread_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                byte[] buf = new byte[1024];
                if (callStream != null)
                {
                    int readed = 1;
                    // Sequence number stamped on each data packet; as a byte it wraps from 255
                    // back to 0.
                    byte PacketCounter = 0;
                    IAsyncResult readResult = null;
                    IAsyncResult writeResult = null;

                    bool readStarted = false;
                    bool writeStarted = false;

                    // Becomes true once no message is left in the not-sent state. It is recomputed
                    // under the lock each time a message is taken.
                    bool bNoWork = sendMessages.Count == 0;

                    while ((callStream != null) && !communicateThread.CancellationPending)
                    {
                        // Writing happens when an outbound call still has unsent messages, or when
                        // anything is queued at all, such as ticket bytes on an inbound call.
                        if ((((currentCall.CallOrigin == CallOrigins.Outbound) && !bNoWork) || (outQueue.Count > 0)))
                        {
                            if (writeResult == null)
                            {
                                if (sendMessages.Count > 0)
                                {
                                    TorsalinRawMessage msg = null;
                                    lock (((System.Collections.ICollection)sendMessages).SyncRoot)
                                    {
                                        // The message is marked as written before its packet is
                                        // even queued, so the next pass picks the following one.
                                        // The batch size, at most 30, fits the byte cast passed to
                                        // the packet.
                                        msg = sendMessages.FirstOrDefault(x => (x.Value == msgNotSent)).Key;
                                        if (msg != null) sendMessages[msg] = msgSendButNotReplied;
                                        bNoWork = sendMessages.Count(x => (x.Value == msgNotSent))==0;
                                    }
                                    if (msg != null)
                                        EnqueByte(snap.SnapSendPacket(
                                            msg,     
                                            msg.OriginalSource, 
                                            msg.TotalDestintaion, 
                                            (byte)sendMessages.Count,
                                            PacketCounter++, 0, msg.DataObject as byte[]));
                                }

                                if (outQueue.Count > 0)
                                {
                                    lock (((System.Collections.ICollection)outQueue).SyncRoot)
                                    {
                                        // The count is checked again under the lock, since
                                        // FinishCommunication can clear the queue in between.
                                        if (outQueue.Count > 0)
                                        {
                                            byte[] sendData = outQueue.Dequeue();
                                            dateStartSend = DateTime.Now;
                                            stat.RegisterEvent(GetType().Name, "this", "BeginWrite", sendData);

                                            readStarted = false;
                                            ThreadPool.QueueUserWorkItem((a) =>
                                            {
                                                try
                                                {
                                                    writeStarted = true;
                                                    writeResult = callStream.BeginWrite(sendData, 0, sendData.Length, null, null);
                                                }
                                                catch
                                                {
                                                    writeResult = null;
                                                }
                                            });
                                            // Waits until the pool thread has started the write;
                                            // currentCall becoming null also ends the wait.
                                            while (!writeStarted && (currentCall != null))
                                                Thread.Sleep(50);
                                        }
                                    }
                                }
                            }
                            else if (writeResult.IsCompleted)
                            {
                                // A finished write only clears the handle, which lets the next
                                // packet go out on the following pass.
                                writeResult = null;
                                stat.RegisterEvent(GetType().Name, "this", "EndWrite", "");
                            }
                        }
                        System.Console.WriteLine("{0} {1}",this.line.Status.Locked, this.line.Status.MessageWaitingLampState);
                        if (((currentCall.CallOrigin == CallOrigins.Inbound) || ((bNoWork && (outQueue.Count == 0)))))
                        {
                            if (readResult == null)
                            {
                                readStarted = false;
                                ThreadPool.QueueUserWorkItem((a) =>
                                {
                                    try
                                    {
                                        readStarted = true;
                                        readResult = callStream.BeginRead(buf, 0, buf.Length, null, null);
                                    }
                                    catch
                                    {
                                        readResult = null;
                                    }
                                });
                                while (!readStarted && (currentCall != null))
                                    Thread.Sleep(50);
                                stat.RegisterEvent(GetType().Name, "this", "BeginRead", "");
                            }
                            else if (readResult.IsCompleted)
                            {
                                // EndRead returns the byte count. Only that many bytes are copied
                                // out of the shared 1024-byte buffer before they go to the parser,
                                // which may raise the SNAP events handled below.
                                readed = callStream.EndRead(readResult);
                                if (readed > 0)
                                {
                                    byte[] data = new byte[readed];
                                    Array.Copy(buf, data, readed);
                                    stat.RegisterEvent(GetType().Name, "this", "EndRead", data);
                                    snap.GotData(data, this);
                                }
                                readResult = null;
                            }
                        }
                        // The 50 ms pause on each pass keeps the loop from spinning.
                        Thread.Sleep(50);
                    }
                }
            }
            catch (Exception ex)
            {
                // FinishCommunication also answers every unticketed message with a failure reply.
                log.Error(ex);
                // роняем соединение совсем при ошибках
                FinishCommunication();
            }
        }

        /// <summary>
        /// запуск сервиса
        /// </summary>
        protected override void StartService()
        {
            try
            {
                // Registration and the MServ lookup come before the workers start, since
                // thread_DoWork reads from MServ.
                Torsalin.ReferenceCollector.RC.Get<IChannelManager>().RegisterChannel(this);
                MServ = Torsalin.ReferenceCollector.RC.Get<IMService>();

                thread = new BackgroundWorker();
                thread.DoWork += new DoWorkEventHandler(thread_DoWork);
                thread.WorkerSupportsCancellation = true;
                thread.RunWorkerAsync();


                // Created but not started here; line_CallStateChanged starts it when a call
                // connects.
                communicateThread = new BackgroundWorker();
                communicateThread.WorkerSupportsCancellation = true;
                communicateThread.DoWork += new DoWorkEventHandler(communicateThread_DoWork);


                InitTapi();


                // Logs each line's permanent id and name; LineId must match one of these ids.
                if (manager != null)
                {
                    StringBuilder bl = new StringBuilder();
                    bl.Append("Доступные линии: \n");
                    foreach (var itm in manager.Lines)
                    {
                        bl.Append(itm.PermanentId);
                        bl.Append(" - ");
                        bl.Append(itm.Name);
                        bl.AppendLine();
                    }
                    log.Info(bl.ToString());
                }
            }
            catch (Exception ex)
            {
                log.Error(ex);
            }
        }

        /// <summary>
        /// Осуществление проверки линии
        /// </summary>
        private void CheckLine()
        {
            // Rebuilds TAPI when the line is missing, closed or invalid, so the dial that follows
            // uses an open line.
            if (!((line != null) && line.IsOpen && line.IsValid))
            {
                InitTapi();
            }
        }

        /// <summary>
        /// инициализация диспетчера  линий tapi
        /// </summary>
        private void InitTapi()
        {
            try
            {
                // Any previous manager and line are released first, so repeated calls rebuild from
                // scratch.
                DeinitTapi();
                manager = new TapiManager("Torsalin.Snap.SnapGSMChannel");
                manager.Initialize();
                // If no line has that id, or the line reports no status, setup stops without
                // attaching handlers or opening it. thread_DoWork then retries InitTapi every 5
                // seconds.
                line = manager.Lines.FirstOrDefault(x=>x.PermanentId==LineId);
                if (line == null) return;
                if (line.Status == null) return;
                line.CallStateChanged += new EventHandler<CallStateEventArgs>(line_CallStateChanged);
                line.CallInfoChanged += new EventHandler<CallInfoChangeEventArgs>(line_CallInfoChanged);
                line.NewCall += new EventHandler<NewCallEventArgs>(line_NewCall);
                line.Changed += new EventHandler<LineInfoChangeEventArgs>(line_Changed);
                line.Ringing += new EventHandler<RingEventArgs>(line_Ringing);

                manager.ReinitRequired += new EventHandler(manager_ReinitRequired);

                try
                {
                    // Closes any earlier open of the line by this instance before the data-modem
                    // open below.
                    while (line.IsOpen && (line.Status.OpenCount > 0))
                        line.Close();
                }
                catch (Exception ex)
                {
                    log.Error(ex);
                }
                // Makes up to five open attempts. Each attempt is recorded in the statistics
                // before it runs, and its errors are swallowed.
                for (int i = 0; i < 5; i++)
                {
                    try
                    {
                        stat.RegisterEvent(GetType().Name, "this", "InitTapi", String.Format("Try number {0}", i));
                        line.Open(MediaModes.DataModem);
                        stat.RegisterEvent(GetType().Name, "this", "InitTapi", String.Format("Opened after try {0}", i));
                        break;
                    }
                    catch
                    {
                    }
                }

                line.GetCalls();
            }
            catch (Exception ex)
            {
                log.Error(ex);
            }
        }

        /// <summary>
        /// освобождение диспетчера линий tapi
        /// </summary>
        private void DeinitTapi()
        {
            try
            {
                if (line!=null)
                {
                    line.Close();
                    stat.RegisterEvent(GetType().Name, "this", "DeInitTapi", "");
                }
                // Both fields are cleared, so CheckLine sees no line and initialises again.
                if (manager != null) manager.Dispose();
                manager=null;
                line=null;
            }
            catch (Exception ex)
            {
                log.Error(ex);
            }
        }

        /// <summary>
        /// Остановка сервиса
        /// </summary>
        protected override void StopService()
        {
            // The main worker is asked to cancel, which its loop checks once per pass, and is then
            // disposed without waiting.
            if (thread != null)
            {
                if (thread.IsBusy)
                    thread.CancelAsync();
                thread.Dispose();
                thread = null;
            }

            if (communicateThread != null)
            {
                communicateThread.Dispose();
            }
            DeinitTapi();
        }

        /// <summary>
        /// Рассеивание объекта сервиса
        /// </summary>
        protected override void UnInitializeService()
        {
        }

        /// <summary>
        /// Основной цикл задачи
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void thread_DoWork(object sender, DoWorkEventArgs e)
        {
            // minCount caps a batch, so at most 30 messages go into one call.
            byte minCount = 30;
            byte pauseCounter = 20;
            int cntr = 0;
            var bw = sender as BackgroundWorker;
            while (!bw.CancellationPending)
            {
                try
                {
                    // New work starts only when no batch is pending, no call is active and at
                    // least 5 seconds have passed since dateStartSend.
                    if ((sendMessages.Count == 0) && (currentCall == null) && (DateTime.Now.Subtract(dateStartSend).TotalSeconds >= 5))
                    {
                        Message mMsg = MServ.Get(BranchToReadData);
                        if (mMsg != null)
                        {
                            Thread.Sleep(1500);
                            TorsalinRawMessage firstMessage = mMsg.Data as TorsalinRawMessage;

                            int destAbons = firstMessage.TotalDestintaion;

                            int added = 1;

                            List<Message> messages = new List<Message>() { mMsg };
                            List<Message> returnMessages = new List<Message>();

                            // Collects messages while the queue keeps returning them, up to 30.
                            // Example: if the queue holds A (dest 5), B (dest 7) and C (dest 5)
                            // and A was taken first, the batch becomes [A, C] and B is set aside;
                            // the first empty Get ends the loop.
                            while ((added < minCount) && (mMsg != null))
                            {
                                Thread.Sleep(50);
                                mMsg = MServ.Get(BranchToReadData);
                                if (mMsg != null)
                                {
                                    if ((mMsg.Data as TorsalinRawMessage).TotalDestintaion == destAbons)
                                    {
                                        added++;
                                        messages.Add(mMsg);
                                    }
                                    else
                                    {
                                        returnMessages.Add(mMsg);
                                    }
                                }
                            }

                            // Messages for other destinations are put back for a later batch.
                            foreach (var item in returnMessages)
                                MServ.Put(BranchToReadData, item);

                            TorsalinRawMessage recievedMessage = messages.First().Data as TorsalinRawMessage;

                            lock (((System.Collections.ICollection)sendMessages).SyncRoot)
                            {
                                // добавляем пакеты в очередь на отправку
                                sendMessages.Clear();
                                messages.ForEach(x => {
                                    sendMessages[x.Data as TorsalinRawMessage] = msgNotSent;
                                });

                                // The request packet is queued now, ahead of all data packets,
                                // which the communication loop queues only after the call
                                // connects.
                                var startSnapPacket = snap.SnapRequestPacket(this,
                                    recievedMessage.OriginalSource,
                                    recievedMessage.TotalDestintaion,
                                    (byte)sendMessages.Count,
                                    0,
                                    Encoding.Default.GetBytes("  \" ALL"));

                                EnqueByte(startSnapPacket);
                            }

                            // открываем сессию по модемному каналу

                            try
                            {

                                // Order of steps: check the line, dial, then start the 80-second
                                // clock and the ticket counters. Because sessionTotalOut equals
                                // the batch size, the last ticket drops the call.
                                CheckLine();
                                MakeRemoteConnection(recievedMessage.OriginalSource, recievedMessage.TotalDestintaion);
                                dateStartSend = DateTime.Now;
                                sessionOutSent = 0;
                                sessionTotalOut = sendMessages.Count();
                            }
                            catch (Exception ex)
                            {
                                // An error whose message contains 0x80000005 also rebuilds TAPI.
                                // Every failure then fails the whole batch through
                                // FinishCommunication.
                                if (ex.Message.Contains("0x80000005"))
                                {
                                    DeinitTapi();
                                    InitTapi();
                                }
                                FinishCommunication();
                            }
                        }
                        else
                        {
                            Thread.Sleep(200);
                            if ((line != null) && (line.Status != null) && line.Status.InService)
                            {

                                // Inbound calls are answered only while no communication loop is
                                // running, and only the first offering call on each pass.
                                if (!communicateThread.IsBusy)
                                {
                                    if (line.GetCalls().Length > 0)
                                    {
                                        var HandlingCalls = line.GetCalls().Where(x => ((x).CallState == CallState.Offering)).ToList();
                                        if (HandlingCalls.Count > 0)
                                        {
                                            // отвечаем на вызов
                                            AnswerCall(HandlingCalls[0]);
                                        }
                                    }
                                }
                                cntr++;
                                if ((cntr % pauseCounter == 0))
                                {
                                    cntr = 0;
                                }
                            }
                            else
                            {
                                // If the line is missing or out of service, TAPI is rebuilt and
                                // the loop waits 5 seconds before checking again.
                                InitTapi();
                                Thread.Sleep(5000);

                            }
                        }
                    }
                    else
                    {
                        if (currentCall != null)
                        {
                            // A call is dropped once 80 seconds pass since dateStartSend, which is
                            // set at dialling, at answering and at each packet write.
                            if (DateTime.Now.Subtract(dateStartSend).TotalSeconds > 80)
                            {
                                // кладем линию по таймауту
                                FinishCommunication();
                            }
                        }
                        System.Threading.Thread.Sleep(1000);
                    }
                }
                catch (Exception ex)
                {
                    log.Error(ex);
                    // A short pause after an error keeps a repeating failure from spinning the
                    // loop.
                    Thread.Sleep(200);
                }
            }
        }

        /// <summary>
        /// записать массив байтов в очередь на передачу
        /// </summary>
        /// <param name="bytes">последовательность байт для передачи</param>
        private void EnqueByte(byte[] bytes)
        {
            // Uses the same lock as the dequeue in the communication loop and the clear in
            // FinishCommunication.
            lock (((System.Collections.ICollection)outQueue).SyncRoot)
            {
                outQueue.Enqueue(bytes);
            }
        }

        /// <summary>
        /// Прекращаем текущую сессию связи
        /// </summary>
        private void FinishCommunication()
        {
            stat.RegisterEvent(GetType().Name, "this", "Finish communication", "");
            
            lock (((System.Collections.ICollection)sendMessages).SyncRoot)
            {
                // The teardown runs under the sendMessages lock, which snap_SnapGotTicket also
                // takes, so a ticket is recorded either before or after it, not in the middle.
                if (communicateThread.IsBusy)
                    communicateThread.CancelAsync();
                // Messages in state 0 or 1 get a failure reply. Example: a batch of 3 with one
                // ticket received gives 2 failure replies.
                var notReplyed = sendMessages.Where(x => x.Value != msgSentAndReplied).ToList();
                foreach (var item in notReplyed)
                {
                    MServ.Put("REPLY/" + BranchToReadData, item.Key.GetAnswer(TorsalinRawTicketResult.Fail, TorsalinRawTicketResultFull.CouldNotToConnectToRemoteAbonent));
                }
                sendMessages.Clear();
                lock(((System.Collections.ICollection)outQueue).SyncRoot)
                {
                    outQueue.Clear();
                }
                if (currentCall != null)
                {
                    try
                    {
                        // Errors from Drop are ignored and the call is forgotten either way;
                        // clearing callStream next ends the communication loop.
                        currentCall.Drop();
                    }
                    catch { }
                    finally
                    {
                        currentCall = null;
                    }
                }
                callStream = null;
            }
        }

        /// <summary>
        /// установить модемное соединение с удаленным абонентом
        /// </summary>
        /// <param name="source">абонент-отправитель</param>
        /// <param name="dest">абонент-получатель</param>
        private void MakeRemoteConnection(int source, int dest)
        {
            // The phone number is that of the abonent relaying between source and dest, looked up
            // for this ChannelId. An empty result throws, and thread_DoWork turns that into
            // failure replies.
            string destPhone = Torsalin.ReferenceCollector.RC.Get<IAbonentChannelManager>().GetAbonentChannelInfo(Torsalin.ReferenceCollector.RC.Get<IRoutingInfoProvider>().GetAbonentRetranslator(source, dest), ChannelId);
            if (String.IsNullOrEmpty(destPhone))
                throw new LinkingTransferException(TorsalinRawTicketResultFull.ChannelIsNotConfigured);
            var transNumber = line.TranslateNumber(destPhone, TranslationOptions.ForceLocal);
            // Dials a voice bearer carrying data-modem media with a 2000 ms dial pause; the
            // outcome arrives later through line_CallStateChanged.
            line.MakeCall(transNumber.DialableNumber, transNumber.DestinationCountry, new MakeCallParams()
            {
                BearerMode = BearerModes.Voice,
                MediaMode = MediaModes.DataModem,
                DialPause = 2000
            });
        }

        #endregion

        #region Event Handlers (SNAP)

        void snap_SnapSessionInfo(object sender, SessionInfoEventArgs e)
        {
            // The peer has announced how many messages it will send; setting the received count to
            // 0 starts counting in snap_SnapDataGot.
            sessionTotalCount = e.MsgCount;
            sessionTotalGot = 0;
        }

        private void snap_SnapNeedSendTicket(object sender, NeedSendSnapEventArgs e)
        {
            // Ticket bytes are queued only while a call stream exists.
            if (callStream != null)
            {
                try
                {
                    EnqueByte(e.Data);
                }
                catch (Exception ex)
                {
                    log.Error(ex);
                }
            }
        }

        private void snap_SnapGotTicket(object sender, DataSendTicketEventArgs e)
        {
            lock (((System.Collections.ICollection)sendMessages).SyncRoot)
            {
                // Recording the ticket keeps FinishCommunication from sending a failure for this
                // message.
                sendMessages[e.Key as TorsalinRawMessage] = msgSentAndReplied;
            }

            sessionOutSent++;
            // Example: a batch of 3 sets sessionTotalOut to 3, and the third ticket cancels the
            // worker and drops the call. The success reply is still posted after the drop.
            if ((sessionTotalOut > 0) && (sessionTotalOut <= sessionOutSent))
            {
                if (communicateThread.IsBusy)
                    communicateThread.CancelAsync();
                currentCall.Drop();
            }

            MServ.Put("REPLY/" + BranchToReadData, (e.Key as TorsalinRawMessage).GetAnswer(TorsalinRawTicketResult.Success, TorsalinRawTicketResultFull.Success));
        }

        private void snap_SnapGotPing(object sender, PingInfoEventArgs e)
        {
        }

        private void snap_SnapDataGot(object sender, SnapDataGotEventArgs e)
        {
            // Each received payload becomes a new message with a fresh key. Both RoutedBy and
            // OriginalSource are set to the sending abonent, and no ticket answer is requested.
            TorsalinRawMessage msg = new TorsalinRawMessage();
            msg.Channel = this;
            msg.DataObject = e.Data;
            msg.NeedTicketAnswer = false;
            msg.RoutedBy = msg.OriginalSource = e.SourceAbonent;
            msg.TotalDestintaion = e.DestAbonent;
            msg.Key = Torsalin.Common.Data.cGuid.Guid();
            MServ.Put(BranchToWriteData, msg);
            // Counting happens only after session info has arrived. Example: with MsgCount 2 the
            // counter goes 1, 2, then 3 on a third payload, and only then does it exceed the count
            // and drop the call in Session mode.
            if (sessionTotalGot >= 0)
                sessionTotalGot++;
            if (sessionTotalGot > sessionTotalCount)
            {
                // выключаем ОЛ
                if (exchangeMode== ModemDataExchangeMode.Session)
                {
                    if (communicateThread.IsBusy)
                        communicateThread.CancelAsync();
                    currentCall.Drop();
                }
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Рабочая область очереди сообщений в которую записываются сообщения для
        /// отправки через канал.
        /// </summary>
        public string BranchForOutData { get { return BranchToReadData; } }
        /// <summary>
        /// Branch that received messages are put on, exposed as BranchForInData.
        /// </summary>
        public string BranchToWriteData { get; set; }

        /// <summary>
        /// Рабочая область очереди сообщений в которую записываются сообщения полученные
        /// из канала.
        /// </summary>
        public string BranchForInData { get { return BranchToWriteData; } }
        /// <summary>
        /// Branch the main worker takes outgoing messages from; replies go to "REPLY/" plus this
        /// name.
        /// </summary>
        public string BranchToReadData { get; set; }
        public string BranchToReadData2 { get; set; }

        public string ComPort { get; set; }

        /// <summary>
        /// Selects this channel's entry when looking up the remote abonent's phone number.
        /// </summary>
        public int ChannelId { get; set; }

        public int AverageSpeed { get { return 9600; } }

        public bool SupportPassiveSend { get { return false; } }

        public char TorsalinChannelClass { get { return '9'; } }

        public int LineId
        {
            get
            {
                return lineId;
            }
            set
            {
                // Changing the line while running waits for the worker to stop and reopens TAPI.
                // InitTapi reads LineId, which already returns the new value at this point.
                if (State == Torsalin.Server.ServiceState.Started)
                {
                    if (lineId != value)
                    {
                        if (communicateThread != null)
                        {
                            // Blocks the caller in 100 ms steps until the communication loop
                            // notices the cancellation and exits.
                            if (communicateThread.IsBusy) communicateThread.CancelAsync();
                            while (communicateThread.IsBusy) Thread.Sleep(100);
                        }
                        lineId = value;
                        InitTapi();
                    }
                }
                // When the service is not started, the value is only stored and is used by the
                // next InitTapi.
                lineId = value;
            }
        }

        public List<Type> SupportedSerializers
        {
            get
            {
                // A new list is built on every read and holds only DumperMaterializer.
                List<Type> types = new List<Type>();
                types.Add(typeof(DumperMaterializer));
                return types;
            }
        }
        #endregion



        public bool IsDeprecated
        {
            get { return false; }
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool isdisposing)
        {
            // Releases TAPI first, then disposes both workers.
            DeinitTapi();
            if (communicateThread != null) communicateThread.Dispose();
            if (thread != null) thread.Dispose();
        }

        #endregion

        public void RefreshChannelInfo()
        {
        }

        public bool TransmittingTickets
        {
            get { return true; }
        }
    }
}
