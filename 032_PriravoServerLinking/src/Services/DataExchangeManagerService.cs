/*
 * Moves linking messages between this node's queue branches, its linking database and the delivery
 * statistics, and decides for each one whether this node handles it or forwards it. StartService
 * builds and registers the collaborators, then starts two BackgroundWorker loops. The polling loop
 * reads each channel's inbound branch and its REPLY branch; it passes tickets to HandleTicket,
 * puts data into parseQueue for the parsing loop, and reroutes anything not addressed to a hosted
 * abonent. Outgoing data goes through SendDataToAbonent, which serializes it, may split it,
 * records the attempt in Queue and QueueChannel, and puts it on the channel's out branch. The list
 * of messages still waiting for a ticket (issuedMessages) is shared by both loops and by ticket
 * handling, along with hostedAbonents, parseQueue and messageGotCount; each collection is locked
 * through its SyncRoot. Tickets update attempt status, trigger resends up to RetryNumber, and
 * close the UI sending sessions.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Runtime.CompilerServices;
using Torsalin.Common.Logging;
using Torsalin.Server.Services.Queue;
using Priravo.Server.Linking.Interfaces;
using Torsalin.Server;
using Torsalin.ReferenceCollector;
using Priravo.Server.Linking.Model;
using Torsalin.Server.Services.Processing;
using Torsalin.Snap;
using Priravo.Common.Linking.Model;
using Data.Linking.Model.Old;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using Torsalin.Server.Services.Context;
using Torsalin.Periphery.Com;
using Torsalin.Common.Querying;
using Message = Torsalin.Common.Querying.Message;
using Priravo.Common.Linking.Interfaces;
using Torsalin.Interfaces.Statistic;
using Torsalin.Common.Threading;
using Torsalin.Interfaces;
using Data.Galretia.Model.Old;
using Yasen.Server.Linking.Interfaces;
using Torsalin.Common.DataBase;
using Data.Galretia.Model;
using Torsalin.Common.Extensions;
using System.Security.Cryptography;

namespace Priravo.Server.Linking.Services
{
    /// <summary>
    /// Service that sends outgoing linking data, accepts incoming data and tickets for the abonents
    /// this node hosts, and forwards everything else along the shortest route.
    /// </summary>
    [ServiceAtt("Менеджер обмена данными", "Менеджер обмена данными")]
    public class DataExchangeManagerService : ServiceBasis, Interfaces.IDataExchangeManager, IDisposable
    {
        /// <summary>
        /// The default parse handler. It is created once in the constructor, added in StartService
        /// and removed in StopService, so the same delegate instance is used for both registration
        /// and removal.
        /// </summary>
        Action<TorsalinRawMessage> baseParsingDelegate;
        Logger log;
        /// <summary>
        /// Set in StartService before the polling worker starts, because thread_DoWork reads its
        /// Channels as soon as it runs; HandleTicket also uses it to recover a missing channel by
        /// id.
        /// </summary>
        Interfaces.IChannelManager channelManager;
        /// <summary>
        /// Created fresh on every StartService and disposed in StopService; PauseTimer and
        /// ResumeTimer forward to it, so they only work while the service is started.
        /// </summary>
        DataChangeByTriggerTracker triggerTracker;
        /// <summary>
        /// Used by the parsing loop to find the copies of a received message that must be forwarded
        /// to other abonents.
        /// </summary>
        DataRerouteService rerouteService;

        DataExchangeTriggerCreator dataExchangeTriggerCreator;

        /// <summary>
        /// Name looked up as an IProcessingCenter in StartService; when nothing is found under it,
        /// no DataExchangeTriggerCreator is created or registered.
        /// </summary>
        public string YasenProcessingCenterName { get; set; }
        public string BranchToReadData { get; set; }


        //Очередь сообщений
        protected IMService MServ
        {
            // Assigned in StartService; the polling loop reads inbound and REPLY branches through
            // it and writes SnapRaw answers back.
            get;
            set;
        }

        /// <summary>
        /// Exposed to callers as DataDataContextName.
        /// </summary>
        public string YasenContextName { get; set; }

        /// <summary>
        /// Selects the IContextDataService whose EF factory CreateContext uses; it is also handed
        /// to the trigger tracker, the reroute service and ServerDataOwnerService.
        /// </summary>
        public string LinkingContextName { get; set; }

        /// <summary>
        /// Returns the current list object. RefreshHostedAbonents and SendDataToAbonent replace the
        /// field with a new list, so a reference a caller kept does not see later refreshes.
        /// </summary>
        public IList<Abonent> HostedAbonents
        {
            get { return hostedAbonents; }
        }

        /// <summary>
        /// Replaced with a new object on every StartService.
        /// </summary>
        public object MegaLocker { get; set; }

        /// <summary>
        /// A keyed inbound message received more times than this between two counter clears is
        /// dropped; with 10, the eleventh receipt is the first one discarded.
        /// </summary>
        private int maxGotCountPerPeriod = 10;

        /// <summary>
        /// The polling loop clears messageGotCount once more than three minutes have passed since
        /// this time; it only checks on every twentieth pass.
        /// </summary>
        private DateTime lastTimeMessageCounerCleared = DateTime.Now;

        /// <summary>
        /// Every dequeued message passes through each handler in list order. The parsing worker
        /// iterates over a copy of this list, so handlers added or removed during a pass take
        /// effect on the next message.
        /// </summary>
        List<Action<TorsalinRawMessage>> parseHandlers = new List<Action<TorsalinRawMessage>>();

        /// <summary>
        /// Each construction registers a new SplitterManager as ISplitterManager with RC. The
        /// logger is named after the runtime type, so subclasses log under their own name.
        /// </summary>
        public DataExchangeManagerService()
        {
            baseParsingDelegate = new Action<TorsalinRawMessage>(parseTorsalinObjectData);
            log = new Logger(this.GetType().Name);
            RC.Register<ISplitterManager>(new SplitterManager());            
        }

        /// <summary>
        /// Returns a new LinkingEntities on every call, from the factory of the context service
        /// registered under LinkingContextName. The using blocks in this class dispose each context
        /// after one unit of work.
        /// </summary>
        public LinkingEntities CreateContext()
        {
            LinkingEntities res = RC.Get<IContextDataService>(LinkingContextName).EfContextFactory.GetContext<LinkingEntities>();
            return res;
        }

        protected override void InitializeService()
        {
            
        }

        /// <summary>
        /// Upper bound on sends per attempt row before a failure becomes final. Traced with 3: the
        /// first send sets nSendCount to 1; a Fail ticket finds 1 &lt; 3 and resends, and because
        /// the row is still pending the resend raises the count to 2; the next Fail resends again
        /// and the count becomes 3; the third Fail finds 3 &lt; 3 false and sets nStatus to 2. That
        /// is three sends in all.
        /// </summary>
        public int RetryNumber = 3;
        /// <summary>
        /// In seconds. A ticket gap longer than this starts a new per-destination UI sending
        /// session in SendDataToAbonent, and the polling loop also treats that abonent's unanswered
        /// messages as stuck.
        /// </summary>
        public int SendSessionTime = 120;

        BackgroundWorker thread = null;
        BackgroundWorker parsingThread = null;
        /// <summary>
        /// Filled by the polling loop and by HandleTicket and drained one item per pass by the
        /// parsing worker. Every access locks its SyncRoot, because these run on different threads.
        /// </summary>
        Queue<TorsalinRawMessage> parseQueue = new Queue<TorsalinRawMessage>();

        /// <summary>
        /// The order of the steps matters. Statistics, channelManager and MServ must all exist
        /// before the polling worker starts, because thread_DoWork fetches DataExchangeStatistic
        /// and channelManager.Channels as soon as it runs. The default handler is added before the
        /// parsing worker starts, so the first dequeued message already reaches it.
        /// </summary>
        protected override void StartService()
        {
            // Drops anything left in the queue from a previous run before the workers start again.
            lock (((System.Collections.ICollection)parseQueue).SyncRoot)
            {
                parseQueue.Clear();
            }
                RefreshHostedAbonents();
            // Builds a comma-led list only for the log line. Abonents 00012 and 00034 give
            // ",00012,00034"; with no hosted abonents the value stays null.
            string vips = null;
            hostedAbonents.ForEach(x=>
                    {
                        vips  += "," + x.cVip;
                    });
            log.Info(string.Format("Обслуживаемые абоненты узла:{0} всего :{1} ",vips,hostedAbonents.Count));
            triggerTracker = new DataChangeByTriggerTracker(this,this.LinkingContextName);

            // The processing center is optional; when it is missing, the service still starts but
            // has no trigger creator.
            var yasenManager = RC.Get<IProcessingCenter>(YasenProcessingCenterName);
            if (yasenManager != null)
            {
                dataExchangeTriggerCreator = new DataExchangeTriggerCreator(yasenManager);
                RC.Register<DataExchangeTriggerCreator>(dataExchangeTriggerCreator);
            }

            rerouteService = new DataRerouteService(this,this.LinkingContextName);
            RC.Register<DataRerouteService>(rerouteService);

            RC.Register<ServerDataOwnerService>(new ServerDataOwnerService { LinkingContextName = this.LinkingContextName });
            // Registered before the workers start, so collaborators that look up
            // IDataExchangeManager through RC get this instance.
            RC.Register<Interfaces.IDataExchangeManager>(this);

            RC.Register<ServerAbonentStateManager>(new ServerAbonentStateManager());
            // When an abonent comes online, DataExchangeManager_AbonentStateChanged resends its
            // undelivered outgoing queue rows.
            RC.Get<ServerAbonentStateManager>().AbonentStateChanged += DataExchangeManager_AbonentStateChanged;

            MServ = RC.Get<IMService>();
            RC.Register<DataExchangeStatistic>(new DataExchangeStatistic());          
            
            // Reloads the hosted abonent list once the linking user has authenticated, because the
            // ServerLogin rows it reads may only be complete at that point.
            RC.Get<ILinkingService>().WaitUserAuthenticated(LinkingUserAuthed_Callback);


            channelManager = RC.Get<Interfaces.IChannelManager>();


            MegaLocker = new object();

            // The polling worker stops only when thread_DoWork sees CancellationPending, which
            // StopService sets through CancelAsync.
            thread = new BackgroundWorker();       
            thread.DoWork += new DoWorkEventHandler(thread_DoWork);
            thread.WorkerSupportsCancellation = true;
            thread.RunWorkerAsync();

            AddParsingHandler(baseParsingDelegate);
            // The parsing worker can also be restarted by the polling loop through RunWorkerAsync
            // whenever it is not busy.
            parsingThread = new BackgroundWorker();
            parsingThread.DoWork += new DoWorkEventHandler(parsingThread_DoWork);
            parsingThread.WorkerSupportsCancellation = true;
            parsingThread.RunWorkerAsync();
        }

        /// <summary>
        /// Serializes RefreshHostedAbonents calls only; the reload inside SendDataToAbonent does
        /// not take this lock.
        /// </summary>
        private object refreshHostedLock = new object();

        /// <summary>
        /// The abonents served by this node. A message is handled locally only when its destination
        /// is in this list, otherwise it is rerouted. Entries are matched either by parsing cVip as
        /// an int or by comparing it with a five-digit zero-padded string, so cVip must be numeric.
        /// </summary>
        private List<Abonent> hostedAbonents = new List<Abonent>();

        /// <summary>
        /// Sent messages still waiting for a final ticket, at most one per Key. An entry is removed
        /// on a Success ticket, on a final failure, or by the stuck-message sweep in the polling
        /// loop.
        /// </summary>
        private List<TorsalinRawMessage> issuedMessages = new List<TorsalinRawMessage>();

        /// <summary>
        /// Counts inbound receipts per message Key between clears, to detect messages looping
        /// through this node.
        /// </summary>
        private Dictionary<string, int> messageGotCount = new Dictionary<string, int>();

        /// <summary>
        /// Keeps every abonent that has a ServerLogin row, except those whose cVip ends in "000":
        /// "12000" is left out and "12001" is kept. The whole list is replaced rather than edited.
        /// </summary>
        public void RefreshHostedAbonents()
        {
            lock (refreshHostedLock)
            {
                using (var dc = CreateContext())
                {
                    var abIds = dc.ServerLogin.Select(x => x.cAbonentID).ToList();
                    hostedAbonents = dc.Abonent.Where(x => abIds.Contains(x.id)&&!x.cVip.EndsWith("000")).ToList();
                }
            }
        }

        /// <summary>
        /// Requires a prior StartService, since it uses the workers and tracker created there
        /// without null checks. CancelAsync only requests a stop and does not wait, so a loop pass
        /// already in progress can finish after this method returns.
        /// </summary>
        protected override void StopService()
        {
            RemoveParsingHandler(baseParsingDelegate);

            // Clearing every handler, not only the default one, means that after a restart only
            // handlers added again are called.
            lock (((System.Collections.ICollection)parseHandlers).SyncRoot)
            {
                parseHandlers.Clear();
            }
            parsingThread.CancelAsync();
            thread.CancelAsync();

            triggerTracker.Dispose();
            triggerTracker = null;
        }

        protected override void UnInitializeService()
        {
        }

        /// <summary>
        /// Errors from the reload are logged and swallowed, so a failed refresh keeps the previous
        /// hosted list.
        /// </summary>
        void LinkingUserAuthed_Callback(object sender,LinkingAuthResultEventArgs auth)
        {
            try
            {
                RefreshHostedAbonents();
                
            }
            catch (Exception ex)
            {
                log.Error(ex);
            }
        }

        /// <summary>
        /// The default parse handler. It does nothing when no IDataParserAndNotifier is registered,
        /// and it skips tickets, which reach the parse queue only from HandleTicket.
        /// </summary>
        void parseTorsalinObjectData(TorsalinRawMessage message)
        {
            if (RC.IsRegistered<IDataParserAndNotifier>())
            {
                if (!(message.DataObject is TorsalinRawTicket))
                    RC.Get<IDataParserAndNotifier>().ParseRecievedData(message.DataObject,message);

            }
        }
        
        /// <summary>
        /// Picks a channel, serializes the payload, possibly splits it into several messages,
        /// records each send attempt in the database, updates the statistics and UI, and puts every
        /// resulting message on the chosen channel's out branch. It is called for new data, for
        /// resends from HandleTicket, for reroutes through RerouteData, and for copies found by the
        /// parsing loop.
        /// </summary>
        public void SendDataToAbonent(TorsalinRawMessage originalMsg, ILinkingChannel channelToSend = null)
        {
            var stat = RC.Get<DataExchangeStatistic>();
            var uiManager = RC.Get<IUIDataMessageWorker>();
            ILinkingChannel channelToUse;
            // Starts with the single original message; splitting replaces this array with one
            // message per serialized part.
            TorsalinRawMessage[] msgArray = new TorsalinRawMessage[] { originalMsg };
            try
            {
                // Uses an explicit channel when one is given; otherwise the switcher chooses one
                // by RoutedBy and destination. LinkingTransferException passes through unchanged,
                // and any other error is wrapped as NoChannelForTransmit.
                channelToUse = channelToSend ?? RC.Get<IChannelSwitcher>().FindChannel(originalMsg.RoutedBy, originalMsg.TotalDestintaion);
            }
            catch (LinkingTransferException)
            { throw; }
            catch (Exception ex)
            {
                log.Error(ex.Message);
                throw new LinkingTransferException(TorsalinRawTicketResultFull.NoChannelForTransmit, ex, "Нет каналов для передачи абоненту");
            }

            log.Info(string.Format("Выбран канал для передачи RoutedBy={0} Dest={1} Result Channel={2}", originalMsg.RoutedBy, originalMsg.TotalDestintaion, channelToUse));
            if (channelToUse != null)
            {
                // A ticket is dropped with only a warning when the chosen channel does not carry
                // tickets; nothing is queued, tracked or reported to the UI.
                if (originalMsg.DataObject is TorsalinRawTicket && channelToUse.TransmittingTickets == false)
                {
                    log.Warning(String.Format("Квитанции не передаются по этому каналу! Source={0} Dest={1} DataObject={2} Channel={3}", originalMsg.OriginalSource, originalMsg.TotalDestintaion, originalMsg.DataObject, channelToUse));
                    return;
                }
                else
                {
                    originalMsg.Channel = channelToUse;
                }
                // Only the channel's first supported serializer is used. If the object resolved
                // for that type is not an ILinkingDataSerializer, srlz is null and the message
                // continues without serialization.
                var srlzType = channelToUse.SupportedSerializers.First();
                var srlz = RC.Get(srlzType) as ILinkingDataSerializer;
                // A QueueRawModel is a reference to a table row, so its data is read through the
                // serializer by table name and key instead of being sent as it is.
                QueueRawModel memo = originalMsg.DataObject as QueueRawModel;

                try
                {
                    if (memo != null)
                    {

                        if (srlz != null)
                        {
                            try
                            {
									object[] dataObj;
                                    var tblName = RC.Get<IDataMaterializer>().GetTableNameByName(memo.TableName);
									// Uses the single KeyId when there is no composite key, and
									// the full key value set otherwise.
									if (memo.AllKeyValues == null || memo.AllKeyValues.Count == 0)
										dataObj = srlz.SerializeData(tblName, memo.KeyId);
									else
										dataObj = srlz.SerializeData(tblName, memo.AllKeyValues);
                                
                                // A single part replaces DataObject in place. Several parts go to
                                // the splitter, which returns the messages to send, and sending
                                // continues with those instead of the original.
                                if (dataObj.Length == 1)
                                {
                                    originalMsg.DataObject = dataObj[0];
                                    // For a deletion, the stored ExtraData of the first DataEvent
                                    // row with the same key is attached as ExtraXml, if such a row
                                    // exists.
                                    if (originalMsg.DataObject is TorsalinRawDeletedObject)
                                    {
                                        var deleted = originalMsg.DataObject as TorsalinRawDeletedObject;
                                        using (var dc = CreateContext())
                                        {
                                            var extra = dc.DataEvent.FirstOrDefault(x => x.cKeyID == deleted.KeyId);
                                            if (extra != null)
                                                deleted.ExtraXml = extra.ExtraData;
                                        }
                                    }
                                    else if (originalMsg.DataObject == null)
                                    {
                                        // A null result means the row could not be serialized; the
                                        // exception is caught below, the UI is told of the
                                        // failure, and it is rethrown.
                                        throw new LinkingTransferException(TorsalinRawTicketResultFull.DataNotParsed, null, "Не удалось подготовить данные для передачи.");
                                    }
                                }
                                else
                                {
                                    msgArray = RC.Get<ISplitterManager>().RegisterSplitted(originalMsg, dataObj);
                                }



                            }
                            catch
                            {
                                // Reports the failure for this destination and channel before
                                // passing the error on to the caller.
                                uiManager.SendingFail(originalMsg.TotalDestintaion,channelToUse.ChannelId);
                                throw;
                            }
                        }
                        else
                        {
                            
                            log.Warning("Не удалось получить нужный сериализатор из RC!");
                        }
                    }
                    else
                    {
                        if (srlz != null)
                        {
                            var dataArray = srlz.SerializeData(originalMsg.DataObject);
                            if (dataArray.Length == 1)
                            {
                                originalMsg.DataObject = dataArray[0];
                                if (originalMsg.DataObject is TorsalinRawDeletedObject)
                                {
                                    var deleted = originalMsg.DataObject as TorsalinRawDeletedObject;
                                    using (var dc = CreateContext())
                                    {
                                        var extra = dc.DataEvent.FirstOrDefault(x => x.cKeyID == deleted.KeyId);
                                        if (extra != null)
                                            deleted.ExtraXml = extra.ExtraData;
                                    }
                                }
                            }
                            else
                            {
                                msgArray = RC.Get<ISplitterManager>().RegisterSplitted(originalMsg, dataArray);
                            }
                        }
                        else
                        {
                           
                            log.Warning("Не удалось получить нужный сериализатор из RC!");
                        }
                    }
                }
                catch (LinkingTransferException)
                {
                    // Transfer errors pass through to the caller, which may answer the sender with
                    // a failure ticket.
                    throw;
                }
                catch (Exception ex)
                {
                    // Other errors are logged. They are rethrown only for row references; for any
                    // other object, sending continues with the message as it stood when the error
                    // occurred.
                    RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex);
                    if (memo != null)
                        throw;
                }
                

                // msgArray starts with one element, so it can only be empty when the splitter
                // returns no messages.
                if (msgArray.Count() > 0)
                {
                    foreach (var msg in msgArray)
                    {
                        // Rerouted messages belong to other nodes, so they are not tracked in
                        // issuedMessages and not counted in the UI statistics.
                        if (!msg.IsReroutingData)
                        {
                            lock (((System.Collections.ICollection)issuedMessages).SyncRoot)
                            {
                                // Only the first message with a given Key is kept. A resend from
                                // HandleTicket passes that same stored object back in.
                                var tmp = issuedMessages.FirstOrDefault(x => x.Key == msg.Key);
                                if (tmp == null)
                                {
                                    issuedMessages.Add(msg);
                                }
                            }
                            
                            // A source this node does not list yet causes the hosted list to be
                            // reloaded from ServerLogin joined with Abonent, so later membership
                            // checks can see it.
                            if (hostedAbonents.FirstOrDefault(x => x.cVip==msg.OriginalSource.ToString("00000")) == null)
                            {
                                lock (((System.Collections.ICollection)hostedAbonents).SyncRoot)
                                {
                                    using (var dc = CreateContext())
                                    {
                                        hostedAbonents = dc.ServerLogin.Join(dc.Abonent, sl => sl.cAbonentID, a => a.id, (sl, a) => a).ToList();
                                    }
                                }
                            }
                        }
                        
                        
                        try
                        {
                            using (var dc = CreateContext())
                            {
                                // Attempt tracking only happens when a Queue row with this Key
                                // exists; messages without one are still sent but leave no
                                // QueueChannel trace.
                                var existingRecord = dc.Queue.Include("QueueChannel").FirstOrDefault(y => y.id == msg.Key);

                                if (existingRecord != null)
                                {

                                    // The latest attempt is the one with the newest dDate.
                                    var latestTry = existingRecord.QueueChannel.OrderBy(x => x.dDate).LastOrDefault();
                                    // Attempt numbering works as follows. With no attempts, a new
                                    // row with try 1 is added. If the latest attempt is finished
                                    // (nStatus not 0), a new row with the next try number is
                                    // added; for example, try 4 with status 2 leads to try 5. If
                                    // the latest attempt is still pending, only its nSendCount is
                                    // raised.
                                    byte currNum = (byte)1;
                                    bool hasToRollOver = false;
                                    if (latestTry != null && latestTry.nStatus != 0)
                                    {
                                        var nextNum = latestTry.nTryNumber;
                                        // nTryNumber is a byte. Once the latest try reaches 255,
                                        // the existing row is reset instead of adding a new one,
                                        // because 256 would not fit.
                                        if (nextNum < byte.MaxValue) nextNum++;
                                        else hasToRollOver = true;

                                        currNum = nextNum;
                                    }

                                    if ((latestTry == null) || (latestTry.nStatus != 0))
                                    {
                                        if (hasToRollOver)
                                        {

                                            latestTry.nSendCount = 1;
                                            latestTry.nStatus = 0; // неизвестно
                                            latestTry.dDate = DateTime.Now;

                                        }
                                        else
                                        {
                                            var currTry = new QueueChannel()
                                            {
                                                id = Torsalin.Common.Data.cGuid.Guid(),
                                                nChannelSubID = (byte)msg.Channel.ChannelId,
                                                dDate = DateTime.Now,
                                                nTryNumber = currNum,
                                                nSendCount = 1,
                                                nStatus = 0
                                            }; // неизвестно

                                            existingRecord.QueueChannel.Add(currTry);
                                        }

                                    }
                                    else
                                    {
                                        latestTry.nSendCount++;
                                    }

                                    // Save errors are logged below and do not stop the message
                                    // from being queued.
                                    dc.SaveChanges();
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            log.Error(ex);
                            log.Error(string.Format("Ошибка при регистрации сеанса посылки, объект с id={0}", msg.Key));
                        }

                        if (!msg.IsReroutingData)
                        {
                            // A channel-wide UI session starts when nothing has yet been counted
                            // on this channel.
                            if (stat.GetTotalCount(msg.Channel.ChannelId) == 0)
                                uiManager.SendingBegin(null, msg.Channel.ChannelId);

                            // A per-destination session starts when the destination has no count
                            // yet, or when its last ticket is older than SendSessionTime.
                            if (stat.GetTotalCount(msg.TotalDestintaion,msg.Channel.ChannelId) == 0
                                || stat.GetElaspedSinceLastTicket(msg.TotalDestintaion,msg.Channel.ChannelId).TotalSeconds > this.SendSessionTime)
                                uiManager.SendingBegin(msg.TotalDestintaion, msg.Channel.ChannelId);

                            // The Key must be set before RegisterData, because the statistics
                            // record every message by Key.
                            if (string.IsNullOrEmpty(msg.Key))
                                msg.Key = Guid.NewGuid().ToString();

                            stat.RegisterData(msg.TotalDestintaion, msg.Key, msg.Channel.ChannelId);
                            //это информация для пользовательского интерфейса
                            uiManager.SendProcess(msg.TotalDestintaion, msg.Channel.ChannelId, stat.GetTotalCount(msg.TotalDestintaion,msg.Channel.ChannelId), stat.GetSentCount(msg.TotalDestintaion,msg.Channel.ChannelId));
                        }

                        log.Info("Объект в очереди для устройства");
                        // Every part goes to the out branch of the channel chosen for the original
                        // message.
                        RC.Get<IMService>().Put(channelToUse.BranchForOutData, msg);
                    }
                }
                else
                {
                    // Only reached when the splitter returned an empty array.
                    uiManager.SendingFail(originalMsg.TotalDestintaion);
                    log.Warning("Сообщение не отправлено, так как оно не было подготовлено серализатором!");
                }
            }
            else
            {
                log.Warning("Канал для передачи сообщения не найден!");
                // A missing channel is reported to the UI for this node's own messages. For
                // rerouted data it throws instead, so the caller can send a failure ticket back
                // toward the source.
                if (!originalMsg.IsReroutingData)
                    uiManager.SendingFail(originalMsg.TotalDestintaion, null, "Нет канала для передачи");
                else
                    throw new Priravo.Server.Linking.Model.LinkingTransferException(TorsalinRawTicketResultFull.NoChannelForTransmit, "Канал для передачи не работает!");
            }
        }

        /// <summary>
        /// Passes every hosted abonent number as a possible starting point, so the route may start
        /// from any abonent this node serves.
        /// </summary>
        int getShortestRoutingBy(int dest)
        {
            return RC.Get<IRoutingInfoProvider>().GetShortestRouting(hostedAbonents.Select(x => int.Parse(x.cVip)).ToArray()
                , dest);
        }

        /// <summary>
        /// A status of 0 from the statistics means a message with this key is already queued, so it
        /// is not sent again. Otherwise a message is built with the shortest route from this node's
        /// abonents and sent through the main overload.
        /// </summary>
        public void SendDataToAbonent(int Source, int Abonent, object Obj, string key)
        {
            //проверим нет ли в очереди данных с указанным ключом
            var stat = RC.Get<DataExchangeStatistic>();
            var state = stat.GetMessageStatus(key);
            if (state != 0)
            {
                TorsalinRawMessage message = new TorsalinRawMessage()
                 {
                     DataObject = Obj,
                     OriginalSource = Source,
                     TotalDestintaion = Abonent,
                     Key = key
                 };
                message.RoutedBy = getShortestRoutingBy(Abonent);
                SendDataToAbonent(message);
            }
            else
            {
                log.Info(string.Format("Сообщение с ключом {0} уже стоит в очереди на передачу", key));
            }
        }

        /// <summary>
        /// Recomputes RoutedBy from this node's abonents. It does nothing when source and
        /// destination are the same abonent, and throws NoChannelForTransmit when no route exists
        /// (RoutedBy 0). Marking the data as rerouted keeps it out of issuedMessages and the UI
        /// statistics.
        /// </summary>
        void RerouteData(TorsalinRawMessage data, ILinkingChannel channelToSend = null)
        {
            data.RoutedBy = getShortestRoutingBy(data.TotalDestintaion);
            if (data.TotalDestintaion == data.OriginalSource)
            {
                log.Info(string.Format("!?!?!?!NO NEED REROUTE: OriginalSource={0} Dest={1} RoutedBy={2}", data.OriginalSource, data.TotalDestintaion, data.RoutedBy));
                return;
            }
            if (data.RoutedBy == 0)
                throw new Priravo.Server.Linking.Model.LinkingTransferException(TorsalinRawTicketResultFull.NoChannelForTransmit);
            data.IsReroutingData = true;
            log.Info(string.Format("getShortestRoutingBy TotalSource={0} Dest={1} Result={2}", data.OriginalSource, data.TotalDestintaion, data.RoutedBy));           
            SendDataToAbonent(data, channelToSend);
        }

        /// <summary>
        /// Applies a ticket to the statistics, the UI, the Queue/QueueChannel rows and
        /// issuedMessages. The linkingDC passed in is shared with the caller, so the stuck-message
        /// sweep saves all of its synthetic tickets through one context. Tickets without a Key are
        /// ignored.
        /// </summary>
        void HandleTicket(TorsalinRawMessage msg,LinkingEntities linkingDC)
        {
            if (string.IsNullOrEmpty(msg.Key)) return;
            // The ticket is also queued for parsing, so registered handlers other than the default
            // one can see it.
            lock (((System.Collections.ICollection)parseQueue).SyncRoot) { parseQueue.Enqueue(msg); }
            try
            {
                var stat = RC.Get<DataExchangeStatistic>();
                var resultTicket = msg.DataObject as TorsalinRawTicket;
                var ui = RC.Get<IUIDataMessageWorker>();

                // Only these three short results are mapped to a full result. For any other short
                // result, the Result the sender set is kept.
                if (resultTicket.ShortResult == TorsalinRawTicketResult.Success)
                    resultTicket.Result = TorsalinRawTicketResultFull.Success;

                if (resultTicket.ShortResult == TorsalinRawTicketResult.MiddleSuccess)
                    resultTicket.Result = TorsalinRawTicketResultFull.MiddleSuccess;

                if (resultTicket.ShortResult == TorsalinRawTicketResult.FailParse)
                    resultTicket.Result = TorsalinRawTicketResultFull.DataNotParsed;

                // Without a channel the UI cannot be told. The channel is then recovered from the
                // first statistics element recorded for this Key, because later steps read
                // msg.Channel.ChannelId.
                if (msg.Channel != null)
                {
                    ui.SendResult(msg.OriginalSource, msg.Channel.ChannelId, msg.Key, resultTicket.Result, resultTicket.Message);
                }
                else
                {
                    log.Warning(String.Format("Не удалось уведомить пользователя о результате доставки сообщения, причина: msg.Channel is null"));

                    var data = stat.GetStatElemensForSend(msg.Key);
                    var item = data.FirstOrDefault();
                    if(item != null)
                        msg.Channel = channelManager.GetChannelById(item.ChannelId);
                }
              
                // A Success is counted here with code 1. Failures are counted with code 2 further
                // down, only when they are final.
                if (msg.Key != null)
                {
					if (resultTicket.ShortResult == TorsalinRawTicketResult.Success)
					{
						stat.RegisterData(msg.OriginalSource, msg.Key, msg.Channel.ChannelId, 1);
					}
                }

                var existingRecord = linkingDC.Queue.FirstOrDefault(y => y.id == msg.Key);
                
                // The QueueChannel status is only updated when the ticket matches a Queue row;
                // otherwise only the statistics change.
                if (existingRecord != null)
                {
                    var latestTry = linkingDC.QueueChannel.Where(x=>x.QueueID==msg.Key).OrderByDescending(x => x.dDate).FirstOrDefault();


                    // A Success for a row that was never recorded as sent creates a first attempt
                    // row directly with status 1.
                    if ((latestTry == null) && (resultTicket.ShortResult == TorsalinRawTicketResult.Success))
                    {
                        existingRecord.QueueChannel.Add(new QueueChannel()
                        {
                            id = Torsalin.Common.Data.cGuid.Guid(),
                            nChannelSubID = (byte)msg.Channel.ChannelId,
                            nTryNumber = 1,
                            dDate = DateTime.Now,
                            nStatus = (byte)1,
                        }); // доставлено
                    }
                    else
                    {
                        // Any ticket refreshes the latest attempt's time.
                        if (latestTry != null) 
                            latestTry.dDate = DateTime.Now;

                        TorsalinRawMessage toRemove = null;
                        lock (((System.Collections.ICollection)issuedMessages).SyncRoot)
                        {
                            toRemove = issuedMessages.FirstOrDefault(x => x.Key == msg.Key);
                        }

                        if (toRemove == null)
                            log.Debug("Ответ на неизвестное сообщение!");

                        // On Success the attempt is marked with status 1 and the message stops
                        // being tracked.
                        if (resultTicket.ShortResult == TorsalinRawTicketResult.Success)
                        {
                            if (latestTry != null)
                                latestTry.nStatus = (byte)1; // доставлено

                            if (toRemove != null)
                            {
                                lock (((System.Collections.ICollection)issuedMessages).SyncRoot)
                                {
                                    issuedMessages.Remove(toRemove);
                                }
                            }
                        }
                        else if (resultTicket.ShortResult == TorsalinRawTicketResult.MiddleSuccess)
                        {

                        }
                        else if (resultTicket.ShortResult == TorsalinRawTicketResult.FailParse)
                        {
                            // A parse failure on the receiving side is final: there is no resend,
                            // and the failure is counted.
                            if (latestTry != null)
                            {
                                latestTry.nStatus = (byte)2; // ошибка обработки данных на принимающей стороне

                                if (toRemove != null)
                                {
                                    lock (((System.Collections.ICollection)issuedMessages).SyncRoot)
                                    {
                                        issuedMessages.Remove(toRemove);
                                    }
                                }

                                stat.RegisterData(msg.OriginalSource, msg.Key, msg.Channel.ChannelId, 2);
                            }
                        }
                        else
                        {
                            if (latestTry != null)
                            {
                                // Any other result is retried while the attempt's send count is
                                // below RetryNumber. The resend reuses the stored message, and
                                // since the attempt is still pending, SendDataToAbonent raises its
                                // nSendCount rather than adding a row.
                                if (latestTry.nSendCount < RetryNumber)
                                {
                                    if (toRemove != null)
                                        SendDataToAbonent(toRemove);
                                }
                                else
                                {
                                    latestTry.nStatus = (byte)2; // провал

                                    if (toRemove != null)
                                    {
                                        lock (((System.Collections.ICollection)issuedMessages).SyncRoot)
                                        {
                                            issuedMessages.Remove(toRemove);
                                        }
                                    }

                                    stat.RegisterData(msg.OriginalSource, msg.Key, msg.Channel.ChannelId, 2);
                                }
                            }
                            else
                            {
                                // Without any attempt row there is nothing to retry against, so
                                // the failure is final.
                                if (toRemove != null)
                                {
                                    lock (((System.Collections.ICollection)issuedMessages).SyncRoot)
                                    {
                                        issuedMessages.Remove(toRemove);
                                    }
                                }
                                stat.RegisterData(msg.OriginalSource, msg.Key, msg.Channel.ChannelId, 2);
                            }
                        }
                    }

                    try
                    {
                        linkingDC.SaveChanges();
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex);
                    }
                }
                else
                {
                    // Success is not counted here, because it was already counted above.
                    if (resultTicket.ShortResult != TorsalinRawTicketResult.Success)
                    {
                        stat.RegisterData(msg.OriginalSource, msg.Key, msg.Channel.ChannelId, 2);
                    }
                    log.Debug("Получена квитанция, но запись в Queue не найдена!");
                }

                ui.SendProcess(msg.OriginalSource, msg.Channel.ChannelId, stat.GetTotalCount(msg.OriginalSource,msg.Channel.ChannelId), stat.GetSentCount(msg.OriginalSource,msg.Channel.ChannelId));
                
                // The destination's session ends once every counted message is either sent or
                // failed; for example, total 5, sent 4 and failed 1 gives 5 = 5. Its counters are
                // then cleared.
                if (stat.GetTotalCount(msg.OriginalSource,msg.Channel.ChannelId) == stat.GetSentCount(msg.OriginalSource,msg.Channel.ChannelId) + stat.GetFailCount(msg.OriginalSource,msg.Channel.ChannelId))
                {
                    stat.ClearCount(msg.OriginalSource,msg.Channel.ChannelId);
                    ui.SendingEnd(msg.OriginalSource, msg.Channel.ChannelId);
                }

                // The channel-wide session ends under the same rule. Channel counters are not
                // cleared here.
                if (stat.GetTotalCount(msg.Channel.ChannelId) == stat.GetSentCount(msg.Channel.ChannelId) + stat.GetFailCount(msg.Channel.ChannelId)) 
                    ui.SendingEnd(null, msg.Channel.ChannelId);
            }
            catch (Exception ex)
            {
                log.Error(ex);
            }    
        }

        /// <summary>
        /// Polling loop. On each pass it reads one message from every channel's inbound branch and
        /// one from its REPLY branch. Every twentieth pass it also refreshes the channel list, may
        /// clear the loop counters, and fails stuck messages.
        /// </summary>
        private void thread_DoWork(object sender, DoWorkEventArgs e)
        {
            var stat = RC.Get<DataExchangeStatistic>();
            int threadCounter = 0;

            // A snapshot of the channels, refreshed every twentieth pass, so channels added later
            // are picked up with a delay.
            List<ILinkingChannel> channelConfigs = channelManager.Channels.ToList();

            while (!thread.CancellationPending)
            {
                try
                {
                    bool someActivity = false;
                    Message Msg = null;

                    foreach (var channelCfg in channelConfigs)
                    {
                        // Only channels with an inbound branch name are polled for inbound data.
                        if(!string.IsNullOrEmpty(channelCfg.BranchForInData))
                        Msg = MServ.Get(channelCfg.BranchForInData);
                        else
                        log.Warning("DataExchangeManager. Пустой параметр c.BranchForInData.");

                        if (Msg != null)
                        {
                            #region Обработка IncomiingData

                            if (Msg.Data != null)
                                log.Info("Получили сообщение: " + Convert.ToString(Msg.Data));
                            else 
                                log.Info("Получили сообщение: Msg.Data is null");

                            if (Msg.Data is TorsalinRawMessage)
                            {
                                var data = Msg.Data as TorsalinRawMessage;
                                try
                                {
                                    // Loop guard. The first receipt of a Key sets its count to 1
                                    // and each repeat adds 1; the eleventh receipt gives 11 > 10,
                                    // and the message is dropped. The continue moves on to the
                                    // next channel, so this channel's REPLY branch is skipped on
                                    // that pass.
                                    lock (((System.Collections.ICollection)messageGotCount).SyncRoot)
                                    {
                                        if (data.Key != null)
                                        {
                                            if (!messageGotCount.ContainsKey(data.Key)) { messageGotCount[data.Key] = 1; }
                                            else
                                            {
                                                messageGotCount[data.Key]++;
                                                if (messageGotCount[data.Key] > maxGotCountPerPeriod)
                                                {
                                                    log.Warning("Сообщение было получено более 10 раз! Выбрасывается!");
                                                    continue;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            log.Warning(string.Format("DataExchangeManager. Data.key is null!\n Source: {0} \n Channel: {1} \n TotalDestination: {2} \n DataObject: {3}",
                                                data.OriginalSource, data.Channel, data.TotalDestintaion, data.DataObject
                                                ));
                                            // A ticket without a Key cannot be matched to any sent
                                            // message, so it is dropped; keyless data continues.
                                            if (data.DataObject is TorsalinRawTicket)
                                            {
                                                log.Warning("Квитанция не может передаваться с полем Key=null, выбрасывается!");
                                                continue;
                                            }
                                        }

                                    }

                                }
                                catch (Exception ex)
                                {
                                    log.Error("Ошибка при проверке сообщения на зацикленность!");
                                    log.Error(ex);
                                }

                                TorsalinRawMessage existingData = null;

                                // For a ticket, the original sent message is looked up so that an
                                // answer can be handled here even when its destination is not
                                // hosted.
                                if (data.DataObject is TorsalinRawTicket)
                                {
                                    lock (((System.Collections.ICollection)issuedMessages).SyncRoot)
                                    {
                                        existingData = issuedMessages.FirstOrDefault(x => x.Key == data.Key);
                                    }

                                }

                                // Handled locally when the destination is hosted, or when the
                                // ticket answers a message this node sent; everything else is
                                // rerouted. Accepted messages clear their receipt counter, so only
                                // messages that keep passing through this node build up counts.
                                if (hostedAbonents.Count(x => int.Parse(x.cVip) == data.TotalDestintaion) > 0
                                    || (!string.IsNullOrEmpty(data.Key) && existingData != null))
                                {

                                    RC.GetUnsafe<Torsalin.Interfaces.Statistic.IStatistic>().RegisterEvent("Abonent", data.OriginalSource.ToString(), "Ping", DateTime.Now.ToString());

                                    lock (((System.Collections.ICollection)messageGotCount).SyncRoot)
                                    {
                                        if (data.Key != null && messageGotCount.ContainsKey(data.Key))
                                            messageGotCount.Remove(data.Key);
                                    }

                                    if (data.DataObject is TorsalinRawTicket)
                                    {
                                        // A ticket for one part of a split message goes to the
                                        // splitter, which returns the answer to handle. When it
                                        // returns null, nothing is handled.
                                        if (existingData != null && existingData.SplitSource != null)
                                        {
                                            data = RC.Get<ISplitterManager>().GetAnswerMessageForSplitted(existingData, data);
                                        }

                                        if (data != null)
                                        {
                                            // A new context is created for each ticket and passed
                                            // to HandleTicket.
                                            HandleTicket(data, CreateContext());
                                        }

                                    }
                                    else
                                    {
                                        // Incoming data is queued for the parsing worker, and the
                                        // worker is started again if it has stopped.
                                        lock (((System.Collections.ICollection)parseQueue).SyncRoot)
                                        {
                                            parseQueue.Enqueue(data);
                                        }
                                        try
                                        {
                                            if (!parsingThread.IsBusy)
                                                parsingThread.RunWorkerAsync();
                                        }
                                        catch (Exception ex)
                                        {
                                            log.Error(ex);
                                        }

                                        // The sender gets an immediate MiddleSuccess ticket to
                                        // confirm receipt. The final ticket is sent by the parsing
                                        // worker after the handlers run.
                                        answerForData(data, TorsalinRawTicketResult.MiddleSuccess, TorsalinRawTicketResultFull.Success);
                                    }
                                    data = null;
                                }
                                else
                                {
                                    // A transfer failure while forwarding is answered with a
                                    // failure ticket sent back over the channel the data arrived
                                    // on.
                                    try
                                    {
                                        RerouteData(data);
                                    }
                                    catch (LinkingTransferException ex)
                                    {
                                        var tmp = data.GetAnswer(TorsalinRawTicketResult.Fail, ex.Result, ex.Message);
                                        this.RerouteData(tmp, data.Channel);
                                    }
                                }




                                existingData = null;
                            }
                            else if (Msg.Data is SnapRaw)
                            {
                                // The answer channel is found by comparing the inbound branch with
                                // the message's branch after removing slashes and backslashes.
                                // Only the channel side is upper-cased, so the incoming branch
                                // name must already be upper-case to match.
                                var snapData = Msg.Data as SnapRaw;
                                var channelToAnswer = RC.Get<Interfaces.IChannelManager>().Channels
                                    .FirstOrDefault(x => x.BranchForInData.ToUpper().Replace("\\", "").Replace("/", "") == Msg.Branch.Replace("\\", "").Replace("/", ""));

                                // SnapRaw data is accepted only for hosted destinations; anything
                                // else is dropped, not rerouted.
                                if (hostedAbonents.Count(x => int.Parse(x.cVip) == snapData.Dest) > 0)
                                {
                                    var msg = new TorsalinRawMessage()
                                    {
                                        OriginalSource = snapData.Source,
                                        TotalDestintaion = snapData.Dest,
                                        Channel = channelToAnswer,
                                        DataObject = snapData.Data
                                    };
                                    try
                                    {
                                        lock (((System.Collections.ICollection)parseQueue).SyncRoot) { parseQueue.Enqueue(msg); }
                                        try
                                        {
                                            if (!parsingThread.IsBusy)
                                                parsingThread.RunWorkerAsync();
                                        }
                                        catch (Exception ex)
                                        {
                                            log.Error(ex);
                                        }

                                        // The answer swaps source and destination and goes
                                        // straight to the answer channel's out branch, without
                                        // routing.
                                        if (msg.NeedTicketAnswer)
                                        {
                                            var snapDataAnswer = new SnapRaw()
                                            {
                                                Dest = snapData.Source,
                                                Source = snapData.Dest,
                                                Data = MakeSnapRawTicketAnswer(snapData.Data)
                                            };
                                            MServ.Put(channelToAnswer.BranchForOutData, snapDataAnswer);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        log.Error(ex);
                                    }

                                    Msg.Data = null;
                                }
                            }
                            else
                            {
                                log.Error("Не верный тип данных! В DataExchangeManager");
                            }
                            someActivity = true;
                        }

                        #endregion

                        // Reads results that come back for messages this node put on the channel's
                        // out branch.
                        Msg = MServ.Get("REPLY/" + channelCfg.BranchForOutData);
                        if (Msg != null)
                        {
                              #region Обработка OutputData

                            if (Msg.Data is TorsalinRawMessage)
                            {
                                if (Msg.Data is TorsalinRawMessage)
                                {
                                    var data = Msg.Data as TorsalinRawMessage;
                                    TorsalinRawMessage existingData = null;

                                    lock (((System.Collections.ICollection)issuedMessages).SyncRoot)
                                    {
                                        existingData = issuedMessages.FirstOrDefault(x => x.Key == data.Key);
                                    }

                                    // The same rule as for inbound tickets: handle the ticket
                                    // locally when the destination is hosted or the message was
                                    // issued here, otherwise forward it.
                                    if (hostedAbonents.Count(x => int.Parse(x.cVip) == data.TotalDestintaion) > 0
                                    || (!string.IsNullOrEmpty(data.Key) && existingData != null))
                                    {
                                        HandleTicket(Msg.Data as TorsalinRawMessage, CreateContext());
                                    }
                                    else
                                    {
                                        try
                                        {
                                            log.Info(String.Format("Пересылаем квитанцию! Source={0} Dest={1} Object={2}", data.OriginalSource, data.TotalDestintaion, data.DataObject));
                                            this.RerouteData(data);
                                        }
                                        catch (Exception ex)
                                        {
                                            log.Error(ex);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Plain Message objects on the reply branch are accepted and
                                // ignored.
                                if (Msg.Data is Message)
                                {

                                }
                                else
                                {
                                    log.Error("Не верный тип данных! В DataExchangeManager");
                                }
                            }
                            someActivity = true;
                        }
                        #endregion
                    }

                    #region Выбросить застрявшие кадры в очереди
                    // The counter is reset to 0 here, so it never overflows.
                    if ((++threadCounter) % 20 == 0)
                    {
                        threadCounter = 0;          //каналы   
                        channelConfigs = channelManager.Channels.ToList();

                        if (DateTime.Now.Subtract(lastTimeMessageCounerCleared).TotalMinutes > 3)
                        {
                            lastTimeMessageCounerCleared = DateTime.Now;
                            lock (((System.Collections.ICollection)messageGotCount).SyncRoot)
                            {
                                messageGotCount.Clear();
                            }
                        }

                        //получим данные о незаконченных передачах 
                        var pComSenders = stat.GetUnansweredCounts();

                        if (pComSenders.Count > 0)
                        {

                            using (var linkingDC = CreateContext())
                            {
                                foreach (var unanswered in pComSenders)
                                {
                                    // A pair counts as stuck only when no ticket has arrived for
                                    // longer than SendSessionTime.
                                    if (stat.GetElaspedSinceLastTicket(unanswered.Abonent, unanswered.ChannelId).TotalSeconds > SendSessionTime)
                                    {
                                        //есть застрявшие сообщения!!!! разберемся и удалим!!!! 
                                        log.Warning(String.Format("Найдены застрявшие сообщения! Абонент: {0}  ! Будем удалять!", unanswered.Abonent));

                                        List<String> issuedIds;
                                        lock (((System.Collections.ICollection)issuedMessages).SyncRoot)
                                        {
                                            issuedIds = issuedMessages.Select(x => x.Key).ToList();
                                        }
                                        string dest = unanswered.Abonent.ToString("00000");
                                        // Only Queue rows for this abonent that are still in
                                        // issuedMessages are failed; cAbonent holds the five-digit
                                        // padded number.
                                        var queues = linkingDC.Queue.Include("QueueChannel")
                                            .Where(x => issuedIds.Contains(x.id) && x.cAbonent == dest)
                                            .ToList();

                                        foreach (var item in queues)
                                        {
                                            // Each stuck row gets a synthetic AbonentNotResponding
                                            // ticket that looks as if it came from the abonent.
                                            // HandleTicket then resends it or finalizes it
                                            // according to RetryNumber. The channel comes from the
                                            // first pending attempt, and a row with no attempts
                                            // gets no channel, which leaves HandleTicket to
                                            // recover one from the statistics. The synthetic
                                            // ticket's destination is the first hosted abonent, so
                                            // at least one must exist.
                                            if (item.QueueChannel.Count > 0)
                                            {
                                                this.HandleTicket(new TorsalinRawMessage()
                                                {
                                                    Key = item.id,
                                                    OriginalSource = int.Parse(item.cAbonent),
                                                    RoutedBy = int.Parse(item.cAbonent),
                                                    TotalDestintaion = int.Parse(hostedAbonents.FirstOrDefault().cVip),
                                                    Channel = RC.Get<Interfaces.IChannelManager>().GetChannelById(item.QueueChannel.FirstOrDefault(x => x.nStatus == 0).nChannelSubID),
                                                    DataObject = new TorsalinRawTicket()
                                                    {
                                                        ShortResult = TorsalinRawTicketResult.Fail,
                                                        Result = TorsalinRawTicketResultFull.AbonentNotResponding
                                                    }
                                                },linkingDC);
                                            }
                                            else
                                            {
                                                this.HandleTicket(new TorsalinRawMessage()
                                                {
                                                    Key = item.id,
                                                    OriginalSource = int.Parse(item.cAbonent),
                                                    RoutedBy = int.Parse(item.cAbonent),
                                                    TotalDestintaion = int.Parse(hostedAbonents.FirstOrDefault().cVip),
                                                    Channel = null,
                                                    DataObject = new TorsalinRawTicket()
                                                    {
                                                        ShortResult = TorsalinRawTicketResult.Fail,
                                                        Result = TorsalinRawTicketResultFull.AbonentNotResponding
                                                    }
                                                },linkingDC);
                                            }
                                            //поругаемся пусть дальше передается                            
                                        }
                                        // Tracked messages that have no Queue row at all are
                                        // failed the same way and removed from issuedMessages.
                                        var toRreoteIds = issuedMessages.Where(x => !linkingDC.Queue.Select(q => q.id).Contains(x.Key)).ToList();
                                        foreach (var item in toRreoteIds)
                                        {

                                            this.HandleTicket(new TorsalinRawMessage()
                                            {
                                                Key = item.Key,
                                                OriginalSource = item.TotalDestintaion,
                                                RoutedBy = item.TotalDestintaion,
                                                TotalDestintaion = int.Parse(hostedAbonents.FirstOrDefault().cVip),
                                                Channel = null,
                                                DataObject = new TorsalinRawTicket()
                                                {
                                                    ShortResult = TorsalinRawTicketResult.Fail,
                                                    Result = TorsalinRawTicketResultFull.AbonentNotResponding
                                                }
                                            },linkingDC);
                                            lock (((System.Collections.ICollection)issuedMessages).SyncRoot)
                                            {
                                                issuedMessages.Remove(item);
                                            }
                                            //поругаемся пусть дальше передается                            
                                        }

                                    }
                                }
                            }

                        }
                    }
                    #endregion


                    // Sleeps only when no channel returned a message on this pass, so the loop
                    // drains busy branches without delay.
                    if (!someActivity)
                        System.Threading.Thread.Sleep(100);
                }
                catch (Exception ex)
                {
                    log.Error(ex);
                    // The pause after an error keeps a repeating failure from spinning the loop.
                    System.Threading.Thread.Sleep(200);
                }
            }
        }

        /// <summary>
        /// Sends a ticket back only when the sender asked for one. The answer is rerouted over the
        /// channel the data came in on; RerouteData skips it when the source and destination are
        /// the same abonent.
        /// </summary>
        void answerForData(TorsalinRawMessage data, TorsalinRawTicketResult result = TorsalinRawTicketResult.Success, TorsalinRawTicketResultFull resultFull = TorsalinRawTicketResultFull.Success)
        {
            if (data.NeedTicketAnswer)
            {
                var tmp = data.GetAnswer(result, resultFull);
                log.Info(string.Format("Создаем ответ на сообщение. Source={1} Dest={0}", tmp.TotalDestintaion, tmp.OriginalSource));
                RerouteData(tmp, data.Channel);
            }
            else
            {
                log.Info(String.Format("Ответ на сообщение не требуется!"));
            }
        }

        /// <summary>
        /// Parsing worker. It takes one message per pass, runs every handler on it, sends the final
        /// ticket, and forwards copies when reroute rules apply. When the queue is empty it sleeps
        /// for 50 ms. It exits only on cancellation, and the polling loop restarts it through
        /// RunWorkerAsync when it is not busy.
        /// </summary>
        void parsingThread_DoWork(object sender, DoWorkEventArgs e)
        {
            while (!parsingThread.CancellationPending)
            {

                TorsalinRawMessage data = null;
                try
                {

                    lock (((System.Collections.ICollection)parseQueue).SyncRoot)
                    {
                        if (parseQueue.Count > 0)
                            data = parseQueue.Dequeue();
                    }

                    if (data != null)
                    {

                        // A snapshot of the handlers, so that Add or RemoveParsingHandler on
                        // another thread does not disturb the iteration.
                        var handlers = parseHandlers.ToList();
                        bool failParse = false;
                        
                        foreach (var handler in handlers)
                        {
                            try
                            {
                                log.Info(string.Format("Начинаем разбор сообщение. Обработчиков - {0}", handlers.Count));
                                handler(data);
                            }
                            catch (ParserCriticalException ex)
                            {
                                if(!(data.DataObject is TorsalinRawTicket))
                                {
                                    log.Error(ex);
                                    try
                                    {
                                        storeFailedObject(data.DataObject, ex);
                                    }
                                    catch (Exception ex1)
                                    {
                                        log.Error(ex1);
                                    }

                                    answerForData(data, TorsalinRawTicketResult.FailParse, TorsalinRawTicketResultFull.DataNotParsed);
                                    failParse = true;
                                }
                                break;
                            }
                            catch (Exception ex)
                            {
                                log.Error(ex);
                                try
                                {
                                    storeFailedObject(data.DataObject, ex);
                                }
                                catch (Exception ex1)
                                {
                                    log.Error(ex1);
                                }
                            }

                        }
                        
                        if (!failParse && !(data.DataObject is TorsalinRawTicket))
                        answerForData(data, TorsalinRawTicketResult.Success, TorsalinRawTicketResultFull.Success);

                        using (var dc = CreateContext())
                        {
                            // Reroute checks only run while RecievedDataCopy has rows.
                            if (dc.RecievedDataCopy.Any())
                            {
                                //есть кадры в очереди на необходимость тиражирования - проверим!
                                var res = rerouteService.CheckReroute(data, data.DataObject);
                                if (res != null && res.Count > 0)
                                {
                                    // Drops the first copy addressed back to the sender, so data
                                    // is not echoed to where it came from.
                                    var toRemove = res.FirstOrDefault(x => x.TotalDestintaion == data.OriginalSource);
                                    if (toRemove != null)
                                        res.Remove(toRemove);
                                    log.Info("Сообщение надо тиражировать!");
                                    foreach (var item in res)
                                    {
                                        // Copies go only to abonents reported online. Offline ones
                                        // are not queued here, but their stored queue rows are
                                        // resent when they come online.
                                        if (RC.Get<ServerAbonentStateManager>().IsAbonentOnline(item.TotalDestintaion))
                                            SendDataToAbonent(item);
                                        
                                    }

                                    res.Clear();
                                }




                            }
                        }

                        data = null;
                    }
                    else
                    {
                        System.Threading.Thread.Sleep(50);
                    }

                }
                catch (Exception ex)
                {
                    log.Error(ex);
                    System.Threading.Thread.Sleep(50);
                }
            }
            log.Info(String.Format("DataExchangeManager.parsingThread_DoWork exit, parsingThread.CancelationPending={0}", parsingThread != null ? parsingThread.CancellationPending.ToString() : "NULL"));
        }

        /// <summary>
        /// Writes the failed object, serialized as a data contract, into an UnparsedData folder
        /// next to the executing assembly, with the exception text in a sibling file whose name
        /// ends in "_error". Names follow "yyyy_MM_dd HH_mm_ss_fff". When a name is already taken,
        /// "_0" is tried, then "_1", and so on.
        /// </summary>
        void storeFailedObject(object failedData, Exception ex)
        {
            // Known types are added only when the failed object is itself a TorsalinRawMessage.
            // Any other type is serialized with its own contract alone.
            Type[] knownTypes = null;
            if (failedData is TorsalinRawMessage)
                knownTypes = RC.Get<IRawMessageKnownTypeHelper>().GetKnownTypes().ToArray();

            DataContractSerializer ser = new DataContractSerializer(failedData.GetType(), knownTypes);
            using (var ms = new System.IO.MemoryStream())
            {
                ser.WriteObject(ms, failedData);
                var dirName = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "UnparsedData");
                if (!Directory.Exists(dirName))
                    Directory.CreateDirectory(dirName);
                var thisTimeFile = Path.Combine(dirName, DateTime.Now.ToString("yyyy_MM_dd HH_mm_ss_fff"));
                var filename = thisTimeFile;
                for (int i = 0; System.IO.File.Exists(filename); i++)
                    filename = thisTimeFile + "_" + i.ToString();
                System.IO.File.WriteAllBytes(filename, ms.ToArray());
                System.IO.File.WriteAllText(filename + "_error", ex.ToString());
            }
            
        }

        /// <summary>
        /// Builds the SnapRaw ticket answer: eleven fixed bytes followed by the 16-byte MD5 hash of
        /// the received payload, 27 bytes in all.
        /// </summary>
        byte[] MakeSnapRawTicketAnswer(byte[] data)
        {
            List<byte> rslt = new List<byte>();
            rslt.AddRange(new byte[] { 0x20, 0x20, 0x23, 0x01 });
            rslt.AddRange(new byte[] { 0x00, 0x01, 0x00, 0x01, 0x00, 0x07 });
            rslt.Add(0x01);
            using (MD5 md5 = MD5.Create())
            {
                rslt.AddRange(md5.ComputeHash(data));
            }

            return rslt.ToArray();

        }

        /// <summary>
        /// Only online transitions matter. For each outgoing Queue row addressed to that abonent
        /// that has a server login and no attempt with status 1, the linking service is asked to
        /// send it again.
        /// </summary>
        void DataExchangeManager_AbonentStateChanged(object sender, AbonentStateRecordEventArgs e)
        {
            if (e.State.State)
            {
                using (var dc = CreateContext())
                {
                    var destination = e.State.AbonentNumber.ToString("00000");
                    var toRemove = dc.Queue.Where(x => x.bIncoming == false && x.cAbonent == destination && x.cServerLogin != null && !x.QueueChannel.Any(y => y.nStatus == 1)).ToList();

                    foreach (var item in toRemove)
                    {                        
                        RC.Get<ILinkingService>().SendDataByQueueId(item.id);
                    }
                }
            }
        }

        public string LinkingDataContextName
        {
            get { return LinkingContextName; }
        }

        public string DataDataContextName
        {
            get { return YasenContextName; }
        }

        /// <summary>
        /// The known types for raw messages live in IRawMessageKnownTypeHelper, so these three
        /// methods only forward to it; storeFailedObject reads the same list.
        /// </summary>
        public void AddKnownTypes(IEnumerable<Type> types)
        {
            RC.Get<IRawMessageKnownTypeHelper>().AddKnownTypes(types);
        }

        public void AddKnownType(Type type)
        {
            RC.Get<IRawMessageKnownTypeHelper>().AddKnownTypes(new Type[]{type});
        }

        public IEnumerable<Type> GetKnownTypes()
        {
            return RC.Get<IRawMessageKnownTypeHelper>().GetKnownTypes();
        }


        /// <summary>
        /// Standard dispose pattern: the work is done in Dispose(bool), and finalization is
        /// suppressed afterwards.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases both workers, the logger and the trigger tracker, setting the fields to null so
        /// a second call skips the workers and the tracker.
        /// </summary>
        protected virtual void Dispose(bool isdisposing)
        {
            if (thread != null)
            {
                thread.Dispose();
                thread = null;
            }
            if (parsingThread != null)
            {
                parsingThread.Dispose();
                parsingThread = null;
            }

            log.Dispose();
            if (triggerTracker != null)
            {
                triggerTracker.Dispose();
                triggerTracker = null;
            }
        }

        /// <summary>
        /// Duplicates are ignored, using delegate equality, so each handler runs at most once per
        /// message.
        /// </summary>
        public void AddParsingHandler(Action<TorsalinRawMessage> handler)
        {
            lock (((System.Collections.ICollection)parseHandlers).SyncRoot)
            {
                if (!parseHandlers.Contains(handler))
                    parseHandlers.Add(handler);
            }
        }

        public void RemoveParsingHandler(Action<TorsalinRawMessage> handler)
        {
            lock (((System.Collections.ICollection)parseHandlers).SyncRoot)
            {
                if (parseHandlers.Contains(handler))
                    parseHandlers.Remove(handler);
            }
        }

        /// <summary>
        /// Both timer methods forward to the trigger tracker and therefore need the service to be
        /// started.
        /// </summary>
        public void PauseTimer()
        {
            triggerTracker.PauseTimer();
        }

        public void ResumeTimer()
        {
            triggerTracker.ResumeTimer();
        }
    }
}
