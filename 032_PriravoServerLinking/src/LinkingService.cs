/*
 * Exposes the server side of linking as a single WCF service instance that authenticates users
 * against ServerLogin records, keeps each login's channel and abonent lists in step with the
 * database, and queues outgoing messages for delivery. SendDataByQueueId puts QueueRawModel
 * entries on sendQ under its SyncRoot lock and starts a BackgroundWorker; the worker drains the
 * queue, resolves key values through the IDataMaterializer and hands each entry to
 * IDataExchangeManager, and RunWorkerCompleted restarts it for entries that arrive late. A
 * 30-second timer pushes abonent states and new GSM balance and signal events to the UI worker,
 * measured against lastTimeNotify, which each successful authentication resets so the next tick
 * reports everything. The constructor registers the materializer, channel manager and switcher in
 * RC and Dispose unregisters them. Authenticate and ForceAuthenticateAs share getAbonentsForLogin
 * and addSLAs to build the ordered abonent list stored for a login.
 */
namespace Priravo.Server.Linking
{
    using Priravo.Common.Linking.Interfaces;
    using Priravo.Common.Linking.Model;
    using Priravo.Server.Linking.Channels;
    using Priravo.Server.Linking.Channels.WcfTcpChannel;
    using Priravo.Server.Linking.Channels.WcfTcpChannel.Reference;
    using Priravo.Server.Linking.Interfaces;
    using Priravo.Server.Linking.Model;
    using Priravo.Server.Linking.ParsersAndMaterializers;
    using Priravo.Server.Linking.Services;
    using Data.Linking.Model.Old;
    using Data.Galretia.Model.Old;
    using Torsalin.Common.Data;
    using Torsalin.Common.DataBase;
    using Torsalin.Common.Logging;
    using Torsalin.Common.Querying;
    using Torsalin.Common.Serialization;
    using Torsalin.Exceptions;
    using Torsalin.Interfaces.Statistic;
    using Torsalin.ReferenceCollector;
    using Torsalin.Server.Services.Context;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data.Entity;
    using System.Linq;
    using System.Reflection;
    using System.ServiceModel;
    using System.Text;
    using Yasen.Server.Linking.Interfaces;

    /// <summary>
    /// With InstanceContextMode.Single one object serves every client session, so all fields below
    /// are shared between WCF calls, the background send worker and the timer thread; the locks on
    /// SyncRoot exist for that reason.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    [ServiceKnownType("GetKnownTypes")]
    public class LinkingService : ILinkingService, IDisposable
    {
        #region ================ Private Consts ====================================

        #endregion

        #region ================ Private Fileds ====================================

        /// <summary>
        /// Same instance that the constructor registers in RC as IDataMaterializer; the send worker
        /// resolves it again from RC rather than reading this field.
        /// </summary>
        private IDataMaterializer materializer;
        private Logger log;
        /// <summary>
        /// Names passed to RC.Get&lt;IContextDataService&gt; to pick a data service; the linking
        /// one backs every LinkingEntities context created here, the yasen one only feeds the
        /// materializer.
        /// </summary>
        private string yasenContextDataServiceName;
        private string linkingContextDataServiceName;
        /// <summary>
        /// Single worker that drains sendQ; it is started from SendDataByQueueId and restarted from
        /// its own completion handler, never run twice at once because every start checks IsBusy
        /// under the queue lock.
        /// </summary>
        private BackgroundWorker sendThread = new BackgroundWorker();
        /// <summary>
        /// Pending send requests; Enqueue and Dequeue are done under the collection's SyncRoot, the
        /// same lock that guards starting the worker.
        /// </summary>
        private Queue<QueueRawModel> sendQ = new Queue<QueueRawModel>();
        /// <summary>
        /// Subscribers added by WaitUserAuthenticated and invoked by RaiseUserAuthenticated; both
        /// take the list's SyncRoot lock.
        /// </summary>
        private List<EventHandler<LinkingAuthResultEventArgs>> userAuthenticatedCallback = null;
        /// <summary>
        /// Maps the WCF session id of an authenticated call to the ServerLogin entity it logged in
        /// as; a later login from the same session overwrites the entry.
        /// </summary>
        private Dictionary<String, ServerLogin> currentConnections = new Dictionary<string, ServerLogin>();
        private System.Timers.Timer notifyTimer;
        /// <summary>
        /// Lower bound for GSM event dates the timer reports; advanced to now after each tick and
        /// set to DateTime.MinValue after an authentication so the next tick sends every channel's
        /// events.
        /// </summary>
        private DateTime lastTimeNotify = DateTime.Now;

        #endregion

        #region =============== Public Methods (services) ========================

        /// <summary>
        /// linkingDC and yasenDC name the two registered context data services. Registration in RC
        /// happens here, so only one instance at a time should be alive; Dispose removes the three
        /// registrations.
        /// </summary>
        public LinkingService(string linkingDC, string yasenDC)
        {
            userAuthenticatedCallback = new List<EventHandler<LinkingAuthResultEventArgs>>();
            log = new Logger(this.GetType().ToString());

            yasenContextDataServiceName = yasenDC;
            linkingContextDataServiceName = linkingDC;
            materializer = new ServerDataMaterializer(yasenContextDataServiceName);
            RC.Register<IDataMaterializer>(materializer);
            RC.Register<IChannelManager>(new ChannelManager(linkingContextDataServiceName));
            RC.Register<IChannelSwitcher>(new ChannelSwitcher());

            // Handlers are attached before any RunWorkerAsync call, and cancellation support is
            // enabled although DoWork does not check CancellationPending.
            sendThread.DoWork += new DoWorkEventHandler(sendThread_DoWork);
            sendThread.RunWorkerCompleted += new RunWorkerCompletedEventHandler(sendThread_RunWorkerCompleted);
            sendThread.WorkerSupportsCancellation = true;

            notifyTimer = new System.Timers.Timer(30000);       // Отправлять обновление пользователем каждые 30 секунд
            // The timer starts at once and AutoReset is left at its default, so
            // notifyTimer_Elapsed runs every 30 seconds on a thread-pool thread until Dispose;
            // each tick resolves IStatistic and IUIDataMessageWorker from RC, which must be
            // registered by then.
            notifyTimer.Elapsed += new System.Timers.ElapsedEventHandler(notifyTimer_Elapsed);
            notifyTimer.Start();
        }

        /// <summary>
        /// Runs on the timer thread. It first asks ServerAbonentStateManager, when registered, to
        /// post all states, then reads the GSMChannel statistics XML and, for each channel with a
        /// Balance or CSQ event newer than lastTimeNotify, sends the channel id, signal value and
        /// balance text to IUIDataMessageWorker.ChannelStatus.
        /// </summary>
        private void notifyTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Опрашиваем АСОИЗИ и если создавление инит записи произошло, то обновляем всем сведения о состоянии (баланс)
            if (RC.IsRegistered<ServerAbonentStateManager>())
                RC.Get<ServerAbonentStateManager>().PostAllStates(false); // делаем не единичный запрос отправки
            // Шлем обращение к линии связи
            var xmlLines = RC.Get<IStatistic>().GetEvents("GSMChannel");
            // The XML is expected as root/GSMChannel elements with an ID attribute; entries whose
            // ID is "0" are skipped, and every remaining element must carry an ID that parses as
            // an int for the call below.
            var channelList = xmlLines.Element("root").Elements("GSMChannel").Where(x => x.Attribute("ID").Value != "0");
            foreach (var xChannel in channelList)
            {
                if (xChannel == null)
                    continue;
                // FirstOrDefault takes the first matching event in document order among those
                // dated after the last tick; Date is parsed with the current culture.
                var balance = xChannel.Elements("Event").FirstOrDefault(x => x.Attribute("ID").Value == "Balance" && DateTime.Parse(x.Attribute("Date").Value) > lastTimeNotify);
                var csq = xChannel.Elements("Event").FirstOrDefault(x => x.Attribute("ID").Value == "CSQ" && DateTime.Parse(x.Attribute("Date").Value) > lastTimeNotify);
                if (csq != null || balance != null)
                {
                    // When only the balance is new, the first CSQ event of any date is used so the
                    // UI still receives a signal value alongside the balance.
                    if (csq == null)
                        csq = xChannel.Elements("Event").FirstOrDefault(x => x.Attribute("ID").Value == "CSQ");
                    // With no CSQ event at all, "0,0" stands in and yields a signal of 0.
                    string csqVal = csq != null ? csq.Attribute("Body").Value : "0,0";
                    // Keeps the text before the first comma: a Body of "21,99" gives "21", which
                    // Int32.Parse turns into 21.
                    csqVal = csqVal.Substring(0, csqVal.IndexOf(','));
                    // Balance is passed as its raw Body text, or null when only the signal
                    // changed.
                    RC.Get<IUIDataMessageWorker>().ChannelStatus(Int32.Parse(xChannel.Attribute("ID").Value),
                                                                 Int32.Parse(csqVal),
                                                                 balance != null ? balance.Attribute("Body").Value : null);
                }
            }
            // Если не выполнялось условие, то тоже обновляем, т.к. не знаем когда релизовался init
            lastTimeNotify = DateTime.Now;
        }

        /// <summary>
        /// Moves one TempData row into live data: the stored XML is deserialized as Fires, handed
        /// to IDataParserAndNotifier.TransferFromTempData, and the row is deleted only after that
        /// call returns, so a failing transfer leaves the row in place.
        /// </summary>
        public void AcceptTempData(string id)
        {
            using (LinkingEntities context = (LinkingEntities)RC.Get<IContextDataService>(linkingContextDataServiceName).EfContextFactory.GetContext())
            {
                // Guid.Parse throws FormatException for an id that is not a GUID, and First throws
                // InvalidOperationException when no row has that id; neither is caught here.
                Guid gId = Guid.Parse(id);
                Data.Linking.Model.Old.TempData tData = context.TempData.First(x => x.TempDataId == gId);
                // All types of the Fires assembly are passed as known types so
                // DataContractSerializer can read derived or nested types stored in the XML.
                object tDataObject = XmlSerializationHelper.XmlStr2ObjDataContractSerializer(typeof(Data.Galretia.Model.Old.Fires), tData.Data, typeof(Data.Galretia.Model.Old.Fires).Assembly.GetTypes());

                RC.Get<IDataParserAndNotifier>().TransferFromTempData(tDataObject);
                // Deletion and SaveChanges share the context used to load the row, so the delete
                // is a single tracked change.
                context.DeleteObject(tData);
                context.SaveChanges();
            }
        }

        #endregion

        #region =============== Public Methods (inner) ========================

        /// <summary>
        /// Handles requests queued while DoWork was finishing: DoWork exits as soon as it sees an
        /// empty queue, so an entry added just after that check would otherwise wait until the next
        /// SendDataByQueueId call.
        /// </summary>
        void sendThread_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Запросы, поставленные в очередь, пока поток завершался, передаёт новый запуск
            lock (((System.Collections.ICollection)sendQ).SyncRoot)
            {
                if (sendQ.Count > 0 && !sendThread.IsBusy)
                    sendThread.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Loops while sendQ has entries, using a fresh LinkingEntities context per entry. For each
        /// one it reloads the Queue row, fills QueueRawModel.AllKeyValues with the row's key values
        /// named after the entity's key properties, picks the source abonent number and calls
        /// SendData; any failure is logged and reported to the UI as SendingFail for the
        /// destination abonent.
        /// </summary>
        void sendThread_DoWork(object sender, DoWorkEventArgs e)
        {
            var uiNotify = RC.Get<IUIDataMessageWorker>();
            // The count is read without the lock; entries are still only dequeued under it.
            while (sendQ.Count > 0)
            {
                // Типы, пересылаемые между сервером и абонентом - TorsalinRawMessage
                var materializer = RC.Get<IDataMaterializer>();
                using (LinkingEntities context = CreateContext())
                {
                    QueueRawModel qRaw = null;
                    lock (((System.Collections.ICollection)sendQ).SyncRoot)
                    {
                        // SendDataByQueueId never enqueues null, so the null branch below only
                        // logs.
                        qRaw = sendQ.Dequeue();
                    }
                    if (qRaw != null)
                    {
                        // The row is looked up again by qRaw.Id so the worker uses current
                        // database values; MessageType and ServerLogin are eager-loaded because
                        // both are read below.
                        Data.Linking.Model.Old.Queue qRec = context.Queue.Include("MessageType").Include("ServerLogin").FirstOrDefault(x => x.id == qRaw.Id);
                        // cAbonent holds the destination abonent number as text and is parsed
                        // before the try block, so the catch handlers can report the failure to
                        // that abonent.
                        int abonDest = Int32.Parse(qRec.cAbonent);
                        log.Info(String.Format("Начало обработки сообщения QueueId={0} для отправки", qRaw.Id));
                        try
                        {
                            // Maps MessageType.cTable to the materializer's TableName, then to the
                            // entity type, to find its key properties.
                            TableName tn = materializer.GetTableNameByName(qRec.MessageType.cTable);
                            PropertyInfo[] keys = materializer.GetKeyProperties(materializer.GetTypeByTableName(tn));
                            // Only entities with one or two key properties can be sent; anything
                            // else raises a UIException whose message reaches the UI through
                            // SendingFail.
                            if (keys.Length > 2 || keys.Length == 0)
                                throw new UIException("Передача этого типа данных не поддерживается!");

                            object value = qRec.cKeyID;
                            // cKeyID is stored as text; it is converted only when the first key is
                            // a Guid, otherwise the string itself becomes the key value.
                            if (keys[0].PropertyType == typeof(Guid))
                                value = Guid.Parse(qRec.cKeyID);
                            if (keys.Length == 1)
                                qRaw.AllKeyValues[keys[0].Name] = value;
                            else if (keys.Length == 2)
                            {
                                qRaw.AllKeyValues[keys[0].Name] = value;
                                // For a two-part key the second value comes from KeyId2 unchanged,
                                // so it must already have the key property's type.
                                qRaw.AllKeyValues[keys[1].Name] = qRec.KeyId2; // если указали выборочно
                            }
                            Data.Linking.Model.Old.Abonent abonAbsSource = context.Abonent.FirstOrDefault(x => x.id == qRec.ServerLogin.cAbonentID);
                            // An explicit cSourceAbonent on the queue row wins; otherwise the
                            // number is the cVip of the abonent linked to the row's ServerLogin.
                            int abonSrc = !String.IsNullOrEmpty(qRec.cSourceAbonent) ? Int32.Parse(qRec.cSourceAbonent) : Int32.Parse(abonAbsSource.cVip);
                            // The queue id doubles as the exchange key, so delivery can be tied
                            // back to the Queue row.
                            SendData(abonSrc, abonDest, qRaw, qRaw.Id);
                        }
                        catch (UIException uiex)
                        {
                            // UIException carries a message meant for the user, so it is
                            // forwarded; other exceptions send a null message and are only logged.
                            uiNotify.SendingFail(abonDest, null, uiex.UIMessage);
                            log.Error(uiex);
                        }
                        catch (Exception e2)
                        {
                            uiNotify.SendingFail(abonDest, null, null);
                            log.Error(e2);
                        }
                    }
                    else
                    {
                        log.Warning("WcfLinking.sendThread_DoWork. В очереди на передачу пустое задание!");
                    }
                }
            }
        }


        /// <summary>
        /// Lets a client check that the service answers. The caller's address is read from
        /// RemoteEndpointMessageProperty when an OperationContext exists; outside a WCF call
        /// nothing is read and the log shows an empty address.
        /// </summary>
        public void Ping()
        {
            // Клиент проверяет доступность службы; отмечаем, с какого адреса пришёл сигнал
            object endpoint = null;
            if (OperationContext.Current != null)
                OperationContext.Current.IncomingMessageProperties.TryGetValue(System.ServiceModel.Channels.RemoteEndpointMessageProperty.Name, out endpoint);
            log.Info(String.Format("Получен сигнал (ping) от клиента c ip: {0}", endpoint != null ? ((System.ServiceModel.Channels.RemoteEndpointMessageProperty)endpoint).Address : null));
        }


        /// <summary>
        /// Each call returns a new context from the linking data service; callers own it and
        /// dispose it with using.
        /// </summary>
        LinkingEntities CreateContext()
        {
            return RC.Get<IContextDataService>(linkingContextDataServiceName).EfContextFactory.GetContext<LinkingEntities>();
        }

        #endregion

        #region Data methods

        /// <summary>
        /// Thin pass-through to IDataExchangeManager.SendDataToAbonent; Source and Dest are abonent
        /// numbers, queueOrObject is either a QueueRawModel or a data object, and Key identifies
        /// the transfer.
        /// </summary>
        public void SendData(int Source, int Dest, object queueOrObject, string Key)
        {
            RC.Get<IDataExchangeManager>().SendDataToAbonent(Source, Dest, queueOrObject, Key);
        }

        /// <summary>
        /// Entry point for sending a Queue row: it checks that the row exists and that a source
        /// abonent can be found, then enqueues a QueueRawModel and starts the worker. Missing rows
        /// or unknown senders only log a warning; database errors are logged and rethrown to the
        /// caller.
        /// </summary>
        public void SendDataByQueueId(string QueueId)
        {
            try
            {
                log.Info(String.Format("Получен запрос на передачу информации. QueueId={0}", QueueId));
                using (LinkingEntities context = CreateContext())
                {
                    // Both includes are needed: MessageType.cTable becomes the model's table name
                    // and ServerLogin leads to the sending abonent.
                    Data.Linking.Model.Old.Queue q = context.Queue.Include("MessageType").Include("ServerLogin").FirstOrDefault(x => x.id == QueueId);
                    if (q != null)
                    {
                        Data.Linking.Model.Old.Abonent abonent = null;
                        if (q.ServerLogin != null)
                            abonent = context.Abonent.FirstOrDefault(x => x.id == q.ServerLogin.cAbonentID);

                        // A sender is known either from the login's abonent or from an explicit
                        // cSourceAbonent on the row; with neither, nothing is queued.
                        if ((abonent != null) || !String.IsNullOrEmpty(q.cSourceAbonent))
                        {
                            // Same precedence as in the worker: cSourceAbonent first, then the
                            // login abonent's cVip.
                            int abonSrc = !String.IsNullOrEmpty(q.cSourceAbonent) ? Int32.Parse(q.cSourceAbonent) : Int32.Parse(abonent.cVip);
                            // Enqueue and the IsBusy check share one lock with RunWorkerCompleted,
                            // so two callers cannot both start the worker.
                            lock (((System.Collections.ICollection)this.sendQ).SyncRoot)
                            {
                                this.sendQ.Enqueue(new QueueRawModel()
                                {
                                    Id = QueueId,
                                    SourceAbonent = abonSrc,
                                    TableName = q.MessageType.cTable,
                                    KeyId = q.cKeyID
                                });
                                if (!this.sendThread.IsBusy)
                                    this.sendThread.RunWorkerAsync();
                            }
                        }
                        else
                        {
                            log.Warning(String.Format("Невозможно послать сообщение. Неизвестен адрес отправителя! QueueId={0}", QueueId));
                        }
                    }
                    else
                    {
                        log.Warning(string.Format("WcfLinking.SendDataByQueueId QueueId={0} не найден!", QueueId));
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error(ex);
                // The bare throw keeps the original stack trace for the WCF caller after logging.
                throw;
            }
        }

        #endregion

        #region Authentication methods

        /// <summary>
        /// Looks up the ServerLogin by UserId. For an existing login it adds links for any newly
        /// active channel subscriptions, builds the result with parent, group, number and
        /// forwarding-centre data, records the login time and adds missing visible abonents; for an
        /// unknown user it creates a ServerLogin tied to the abonent with the given number. Both
        /// paths notify subscribers and map the WCF session id to the login.
        /// </summary>
        public WcfLinkingAuthResult Authenticate(string UserId, String AbonentNumber)
        {
            // Numbers are stored as five-character text, so "42" becomes "00042" before any
            // comparison with cVip.
            if (AbonentNumber != null)
                AbonentNumber = AbonentNumber.PadLeft(5, '0');
            try
            {
                using (LinkingEntities context = CreateContext())
                {
                    var login = context.ServerLogin
                                        .Include("ServerLoginChannel")
                                        .Include("ServerLoginChannel.ChannelSub.Channel").Safe(q => q.FirstOrDefault(x => x.cUserID == UserId));
                    // "0" stands for no parent and is parsed into ParentAbonent when the abonent
                    // is missing or has no idParent.
                    String abonParent = "0";
                    if (login != null)
                    {
                        Data.Linking.Model.Old.Abonent thisAbon = context.Abonent.FirstOrDefault(x => x.id == login.cAbonentID);
                        // The parent's cVip is what the client receives, not its id.
                        if (thisAbon != null)
                            abonParent = String.IsNullOrEmpty(thisAbon.idParent) ? "0" : context.Abonent.FirstOrDefault(x => x.id == thisAbon.idParent).cVip;
                        int sentCenter = 0;
                        if ((thisAbon != null) && !String.IsNullOrEmpty(thisAbon.cVip))
                        {
                            // Routing rows come from IRoutingInfoProvider for this abonent's
                            // number.
                            var routings = RC.Get<IRoutingInfoProvider>().GetAbonentRouting(Int32.Parse(thisAbon.cVip));
                            // Chooses the first route whose cRetranslateVip names an existing
                            // abonent that is neither this abonent nor one of its direct children;
                            // that number becomes SendCenterAbonent, and 0 means no such route.
                            var routing = routings.FirstOrDefault(x => !String.IsNullOrEmpty(x.cRetranslateVip) && context.Abonent.FirstOrDefault(q => q.cVip == x.cRetranslateVip) != null && context.Abonent.FirstOrDefault(q => q.cVip == x.cRetranslateVip).idParent != thisAbon.id && context.Abonent.FirstOrDefault(q => q.cVip == x.cRetranslateVip).id != thisAbon.id);
                            if (routing != null)
                                sentCenter = Int32.Parse(routing.cRetranslateVip);
                        }

                        // SessionGUID is new on every call; LinkingUID is the ServerLogin id,
                        // stable across logins.
                        WcfLinkingAuthResult result = new WcfLinkingAuthResult()
                        {
                            LinkingUID = login.id,
                            SessionGUID = Guid.NewGuid(),
                            ParentAbonent = Int32.Parse(abonParent),
                            AbonentGroupId = thisAbon != null ? thisAbon.nGroupID.HasValue ? thisAbon.nGroupID.ToString() : null : null,
                            AbonentNumber = thisAbon != null ? Int32.Parse(thisAbon.cVip) : 0,
                            AbonentId = thisAbon != null ? thisAbon.id : null,
                            SendCenterAbonent = sentCenter
                        };
                        // Пересылаем только активные каналы
                        // Поскольку только что созданный счет лезет клиенту, но при запросе каналов еще эти каналы не заведены
                        // То придется поступить следующим образом: сделать цикл и удалить тех, которые еще не заведены
                        // А самое главное, чтобы был единый механизм создания сервер-окружения на клиенте
                        var activeChSubList = context.ChannelSub.Where(x => x.lActive).ToList();
                        // Both lists come from the same context, so the same ChannelSub row is the
                        // same object and Except leaves only active subscriptions this login has
                        // no link for yet.
                        var activeSLChList = login.ServerLoginChannel.Select(x => x.ChannelSub).ToList();
                        var activesDiff = activeChSubList.Except(activeSLChList).ToList();
                        // найдет в первом списке элементы которые не совпадают с элементами во втором списке (т.е. новые, а значит не выбранные проверяющим!)
                        if (activesDiff.Count > 0)
                        {
                            // New links start enabled; existing links keep the lState already
                            // stored.
                            activesDiff.ForEach(x => login.ServerLoginChannel.Add(new ServerLoginChannel()
                            {
                                nChannelSubID = x.id,
                                lState = true // Дефолтное состояние - канал работает
                            }));
                            // Saving here gives the new link rows their database ids before the
                            // list is rebuilt from login.ServerLoginChannel.
                            context.SaveChanges();// Нужно что бы с ID
                            // Обновляем список
                            activeSLChList = login.ServerLoginChannel.Select(x => x.ChannelSub).ToList();
                        }

                        // Channel is attached by comparing ids case-insensitively; a subscription
                        // with no matching channel keeps its current Channel, which the projection
                        // below reads for bShowToUser.
                        foreach (var csub in activeSLChList)
                        {
                            var channel = context.Channel.FirstOrDefault(x => x.id.ToLower() == csub.idChannel.ToLower());
                            if (channel != null)
                                csub.Channel = channel;
                        }
                        // ChannelType uses char.Parse, so idChannel must be exactly one character.
                        // IsEnabled comes from this login's own link to the subscription, letting
                        // each user see channels switched off for them.
                        result.Channels = activeSLChList.Select(x => new LinkingChannel()
                        {
                            ChannelId = (int)x.id,
                            ChannelType = char.Parse(x.idChannel),
                            Name = x.cName,
                            ShowForUser = x.Channel.bShowToUser ?? false,
                            IsEnabled = login.ServerLoginChannel.FirstOrDefault(y => y.nChannelSubID == x.id).lState
                        }).ToList();

                        // Обнавляем информацию о последней авторизации
                        login.dLastLogin = DateTime.Now;
                        if (thisAbon != null)
                        {
                            // Builds the full list of abonents this one should see; it runs on its
                            // own context, which addSLAs accounts for.
                            var abons = this.getAbonentsForLogin(thisAbon.cVip);
                            // Добавляем только тех, кого еще нет в SLA
                            List<string> slas = context.ServerLoginAbonent.Where(x => x.cServerLoginID == login.id).Select(x => x.idAbonent).ToList();
                            // Keeps only abonents with no ServerLoginAbonent row for this login
                            // yet, so repeated logins never duplicate rows.
                            var abonNS = abons.Where(x => slas.FirstOrDefault(y => x.id == y) == null).ToList();
                            addSLAs(abonNS, login, context);
                        }
                        // One save stores dLastLogin and the new abonent rows together.
                        context.SaveChanges();
                        // Обновляем, если успешно, список сессий
                        RaiseUserAuthenticated(result);
                        // Запоминаем соединение авторизованного пользователя
                        currentConnections[OperationContext.Current.SessionId] = login;
                        // Запрашиваем информацию по активным каналам и отправляем ее пользователю
                        RC.Get<ServerAbonentStateManager>().PostAllStates(false);
                        // Before returning, subscribers have been notified, the session is
                        // recorded and abonent states have been posted.
                        return result;
                    }
                    // Возможно здесь полезть пользователь впервые, надо создавать
                    else
                    {
                        try
                        {
                            // A new login gets a fresh id from cGuid, and the result's LinkingUID
                            // reuses it.
                            String newLinkingId = cGuid.Guid();
                            // A new user is linked to every active channel subscription, all
                            // enabled.
                            var chsa = context.ChannelSub.Where(x => x.lActive).ToList();
                            // Создаем serverLogin
                            ServerLogin newLogin = new ServerLogin()
                            {
                                cAbonentID = AbonentNumber != null ? context.Abonent.FirstOrDefault(x => x.cVip == AbonentNumber).id : null,
                                cUserID = UserId,
                                dLastLogin = DateTime.Now,
                                dDateCreated = DateTime.Now,
                                cHost = "any",
                                id = newLinkingId,
                            };
                            // Links are added through the navigation collection, so they are saved
                            // with the login.
                            chsa.ForEach(x => newLogin.ServerLoginChannel.Add(new ServerLoginChannel()
                            {
                                nChannelSubID = x.id,
                                lState = true
                            }));
                            // The login is added to the context before the abonent lookup, but
                            // nothing is saved until SaveChanges below.
                            context.ServerLogin.AddObject(newLogin);
                            // Re-reads the abonent through cAbonentID set above; with no
                            // AbonentNumber it stays null and the result carries number 0 and no
                            // group.
                            Data.Linking.Model.Old.Abonent thisAbon = AbonentNumber != null ? context.Abonent.FirstOrDefault(x => x.id == newLogin.cAbonentID) : null;
                            if (thisAbon != null)
                                abonParent = String.IsNullOrEmpty(thisAbon.idParent) ? "0" : context.Abonent.FirstOrDefault(x => x.id == thisAbon.idParent).cVip;
                            int sentCenter = 0;
                            if ((thisAbon != null) && !String.IsNullOrEmpty(thisAbon.cVip))
                            {
                                var routings = RC.Get<IRoutingInfoProvider>().GetAbonentRouting(Int32.Parse(thisAbon.cVip));
                                var routing = routings.FirstOrDefault(x => !String.IsNullOrEmpty(x.cRetranslateVip) && context.Abonent.FirstOrDefault(q => q.cVip == x.cRetranslateVip) != null && context.Abonent.FirstOrDefault(q => q.cVip == x.cRetranslateVip).idParent != thisAbon.id && context.Abonent.FirstOrDefault(q => q.cVip == x.cRetranslateVip).id != thisAbon.id);
                                if (routing != null)
                                    sentCenter = Int32.Parse(routing.cRetranslateVip);
                            }

                            // Same fields as the existing-login branch; unlike that branch, no
                            // ServerLoginAbonent rows are created here, so the abonent list is
                            // filled on a later login or by ForceAuthenticateAs.
                            WcfLinkingAuthResult result = new WcfLinkingAuthResult()
                            {
                                LinkingUID = newLinkingId,
                                SessionGUID = Guid.NewGuid(),
                                ParentAbonent = Int32.Parse(abonParent),
                                AbonentGroupId = thisAbon != null ? thisAbon.nGroupID.HasValue ? thisAbon.nGroupID.ToString() : null : null,
                                AbonentNumber = thisAbon != null ? Int32.Parse(thisAbon.cVip) : 0,
                                AbonentId = thisAbon != null ? thisAbon.id : null,
                                SendCenterAbonent = sentCenter
                            };
                            foreach (var csub in chsa)
                            {
                                var channel = context.Channel.FirstOrDefault(x => x.id.ToLower() == csub.idChannel.ToLower());
                                if (channel != null)
                                    csub.Channel = channel;
                            }
                            // IsEnabled is not set for a new user, so the channel keeps
                            // LinkingChannel's default for that property.
                            result.Channels = chsa.Select(x => new LinkingChannel()
                            {
                                ChannelId = (int)x.id,
                                ChannelType = char.Parse(x.idChannel),
                                Name = x.cName,
                                ShowForUser = x.Channel.bShowToUser ?? false
                            }).ToList();

                            context.SaveChanges();
                            // Unlike the existing-login branch, abonent states are not posted
                            // here.
                            RaiseUserAuthenticated(result);

                            // Запоминаем соединение авторизованного пользователя
                            currentConnections[OperationContext.Current.SessionId] = newLogin;
                            return result;
                        }
                        catch (Exception)
                        {
                            throw;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// Calls every registered callback with the auth result while holding the list lock,
        /// logging and swallowing each callback's exception so one failing subscriber does not stop
        /// the others or the login.
        /// </summary>
        void RaiseUserAuthenticated(WcfLinkingAuthResult authInfo)
        {
            lock (((System.Collections.ICollection)this.userAuthenticatedCallback).SyncRoot)
            {
                foreach (var item in userAuthenticatedCallback)
                {
                    try
                    {
                        item(this, new LinkingAuthResultEventArgs(authInfo));
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex);    
                    }
                }
                // DateTime.MinValue makes every stored GSM event newer than lastTimeNotify, so the
                // next timer tick sends a full channel status to the newly connected user.
                lastTimeNotify = DateTime.MinValue;
            }
        }

        /// <summary>
        /// Returns the id of the abonent's group followed by each ancestor group's id, walking
        /// ParentId until no group is found; an abonent without a group yields an empty list.
        /// </summary>
        List<byte> GetAllMyGroupsId(String abonentId)
        {
            using (LinkingEntities context = CreateContext())
            {
                List<byte> groups = new List<byte>();
                // FirstOrDefault is dereferenced directly, so abonentId must name an existing
                // abonent.
                var groupCur = context.Abonent.Include("AbonentGroup").FirstOrDefault(x => x.id == abonentId).AbonentGroup;
                while (groupCur != null)
                {
                    groups.Add(groupCur.id);
                    groupCur = context.AbonentGroup.FirstOrDefault(x => x.id == groupCur.ParentId);
                }
                return groups;
            }
        }

        /// <summary>
        /// Builds the list of abonents visible to the abonent with number abonVip from several
        /// queries: its parent, its children in non-moving and in moving groups, its siblings,
        /// abonents whose inherited message-type rules send to abonVip, and abonents that its own
        /// groups' rules send to. When one of its groups has a "$allbranch" rule the whole branch
        /// from GetAllBranch comes first. Results are merged without duplicate ids, then the
        /// abonent itself and numbers with "000" at positions 3 to 5 are dropped.
        /// </summary>
        private List<Data.Linking.Model.Old.Abonent> getAbonentsForLogin(String abonVip)
        {
            using (LinkingEntities context = CreateContext())
            {
                // The number is resolved to an id once; every query below filters by id.
                string AbonentNumberId = context.Abonent.FirstOrDefault(x => x.cVip == abonVip).id;
                var groups = GetAllMyGroupsId(AbonentNumberId);

                // 1. Выбираем явки и сервер, в соответствии с опершестом
                // 2. Выбираем явки, на управлении связи эдим родительский абонент
                // 3. Выбираем явки в соответствии с настройкой *AllBranch
                // 4. Выбираем явки для группы и типа сообщений
                List<IEnumerable<Data.Linking.Model.Old.Abonent>> collections = new List<IEnumerable<Data.Linking.Model.Old.Abonent>>();
                // These are deferred LINQ queries; they run one by one in the merge loop below, in
                // the order added, which is the order abonents end up in.
                collections.Add(context.Abonent.Where(x => x.id == context.Abonent.FirstOrDefault(y => y.id == AbonentNumberId).idParent).OrderBy(x => x.cName));
                // A child whose group has bMoving null or false lands here; bMoving true lands in
                // the next query, so every child appears exactly once across the two.
                collections.Add(context.Abonent.Where(x => x.idParent == AbonentNumberId && (x.AbonentGroup.bMoving == null || x.AbonentGroup.bMoving == false)).OrderBy(x => x.cName));
                collections.Add(context.Abonent.Where(x => x.idParent == AbonentNumberId && x.AbonentGroup.bMoving == true).OrderBy(x => x.cName));
                // Siblings share this abonent's parent, so this query also returns the abonent
                // itself; the final filter removes it.
                collections.Add((context.Abonent.Where(x => x.idParent == context.Abonent.FirstOrDefault(y => y.id == AbonentNumberId).idParent).OrderBy(x => x.cVip)));
                // Нашли сообщения, которые назначены группе в MessageTypeAbonent
                collections.Add(context.ExecuteStoreQuery<Data.Linking.Model.Old.Abonent>(
                    @"select distinct A.* from _Abonent A
left join _MessageTypeAbonent MTA on MTA.nAbonentGroup in (select id from dbo.GetAbonentInheritanceGroup(A.id))
where MTA.cSendParent = @p0 and A.cVip != @p1
order by A.cName", abonVip, abonVip));
                // Отбираем тех, на кого ссылаются настройки моих групп
                IQueryable<Data.Linking.Model.Old.Abonent> allBranch = groups.Count > 0 ?
                    context.Abonent
                                .Where(x => context.AbonentGroup.Where(g => groups.Contains(g.id))
                                                                .Any(g => g.MessageTypeAbonent.Any(a => a.cSendParent == x.cVip)))
                                .OrderBy(x => x.cVip)
               : new List<Data.Linking.Model.Old.Abonent>().AsQueryable();
                // With no groups an empty in-memory queryable is added so the list keeps the same
                // shape.
                collections.Add(allBranch);

                // одним запросом выбираем абонентов и неудаляем
                List<Data.Linking.Model.Old.Abonent> myAbons = new List<Data.Linking.Model.Old.Abonent>();               

                // "$allbranch" is matched case-insensitively against the cSendParent of any rule
                // belonging to the abonent's groups.
                var parents = groups.Count > 0 &&
                              context.AbonentGroup.Where(x => groups.Contains(x.id))// Выбираем группы
                                                  .Any(x => x.MessageTypeAbonent.Any(y => y.cSendParent.ToLower() == "$allbranch"));
                if (parents)
                {
                    // GetAllBranch reuses this context, so its entities are the same objects the
                    // later queries return.
                    var outBR = GetAllBranch(AbonentNumberId, context);
                    log.Info(String.Format("GetAllBranch дал результат из {0} записей", outBR.Count));
                    myAbons = myAbons.Union(outBR).ToList();
                }

                // Each query runs here; entries whose id is already in myAbons are skipped, so the
                // first query that returns an abonent decides its position.
                foreach (var item in collections)
                {
                    var localAbons = item.ToList();
                    log.Info(String.Format("Запрос {0} дал результат из {1}", item, localAbons.Count));
                    var nitem = localAbons.Where(x => myAbons.FirstOrDefault(a => a.id == x.id) == null);
                    myAbons = myAbons.Union(nitem).ToList();
                }
                // Теперь убираем ненужные и разаем по группам (чтобы попробовать)
                myAbons = myAbons.Except(myAbons.Where(x => x.id == AbonentNumberId || x.cVip.Substring(2, 3) == "000")).ToList();
                return myAbons;
            }
        }

        /// <summary>
        /// Adds one enabled ServerLoginAbonent row per abonent for the login, numbering nSortOrder
        /// upward from the highest order already stored for it; nothing is saved here, the caller
        /// calls SaveChanges.
        /// </summary>
        private void addSLAs(List<Data.Linking.Model.Old.Abonent> abons, ServerLogin login, LinkingEntities context)
        {
            // Starts from the highest stored nSortOrder, and the post-increment hands that same
            // value to the first new row: with a stored maximum of 4, new rows get 4, 5, 6.
            byte sortOrder = 0;
            var lastSLA = context.ServerLoginAbonent
                                    .Where(x => x.cServerLoginID == login.id)
                                    .OrderByDescending(x => x.nSortOrder)
                                    .FirstOrDefault();
            if (lastSLA != null)
                sortOrder = lastSLA.nSortOrder;

            abons.ForEach(x =>
            {
                System.Data.Objects.ObjectStateEntry stateEntry;
                // Abonents loaded by getAbonentsForLogin come from another context and are not
                // tracked here, so they are fetched again by id to avoid attaching an entity to a
                // second context; tracked ones are used directly.
                if (!context.ObjectStateManager.TryGetObjectStateEntry(x, out stateEntry))
                {
                    context.ServerLoginAbonent.AddObject(new ServerLoginAbonent()
                    {
                        Abonent = context.Abonent.FirstOrDefault(a => a.id == x.id),
                        ServerLogin = login,
                        lState = true,
                        nSortOrder = sortOrder++
                    });
                }
                else
                {
                    context.ServerLoginAbonent.AddObject(new ServerLoginAbonent()
                    {
                        Abonent = x,
                        ServerLogin = login,
                        lState = true,
                        nSortOrder = sortOrder++
                    });
                }
            }
            );
        }

        /// <summary>
        /// Rebinds the user's ServerLogin to the abonent with the given id, replaces all of its
        /// ServerLoginAbonent rows with a freshly computed list, and then runs Authenticate with
        /// that abonent's number to return the usual result.
        /// </summary>
        public WcfLinkingAuthResult ForceAuthenticateAs(string UserId, string AbonentNumberId)
        {
            try
            {
                using (LinkingEntities context = CreateContext())
                {
                    log.Info(string.Format("Запоминаем пользователя с id={0}, как абонента с id={1}", UserId, AbonentNumberId));
                    // An unknown abonent id ends the call with a FaultException the client can
                    // read.
                    Data.Linking.Model.Old.Abonent abon = context.Abonent.FirstOrDefault(x => x.id == AbonentNumberId);
                    if (abon == null)
                    {
                        throw new System.ServiceModel.FaultException(new System.ServiceModel.FaultReason(new System.ServiceModel.FaultReasonText("Абонент с таким id не найден!")));
                    }
                    // The user is expected to already have a ServerLogin, since the result is used
                    // without a null check.
                    ServerLogin login = context.ServerLogin.FirstOrDefault(x => x.cUserID == UserId);
                    login.cAbonentID = AbonentNumberId;
                    context.SaveChanges();
                    // А это нужно делать каждый раз когда запоминаем абонента если они не статично "зашиты в каждой явке
                    var logins = context.ServerLoginAbonent.Where(x => x.cServerLoginID == login.id).ToList();
                    // Old rows are deleted and saved before new ones are added, so the list is
                    // rebuilt from scratch in the new order.
                    logins.ForEach(x => context.ServerLoginAbonent.DeleteObject(x));
                    context.SaveChanges();

                    string cVip = abon.cVip;
                    var abons = getAbonentsForLogin(cVip);
                    addSLAs(abons, login, context);
                    context.SaveChanges();

                    // Выполняем повторный запрос
                    return Authenticate(UserId, context.Abonent.FirstOrDefault(x => x.id == login.cAbonentID).cVip);
                }
            }
            catch (Exception ex)
            {
                log.Error(ex);    
                throw;
            }
        }

        /// <summary>
        /// Joins the names of the given abonents, one per line with a trailing line break; an empty
        /// sequence gives an empty string.
        /// </summary>
        String abonentList(IEnumerable<Data.Linking.Model.Old.Abonent> list)
        {
            var sb = new StringBuilder();
            list.ToList().ForEach(x => sb.AppendLine(x.cName));
            return sb.ToString();
        }

        /// <summary>
        /// Climbs from the given abonent through idParent until it reaches an abonent whose cVip
        /// has "000" at positions 3 to 5 or one with no parent, then returns every descendant of
        /// that abonent, not the abonent itself, in depth-first order.
        /// </summary>
        private List<Data.Linking.Model.Old.Abonent> GetAllBranch(String abonId, LinkingEntities cntx)
        {
            // сначала находим абонента, к которому нужно привязаться, запоминаем, его
            Data.Linking.Model.Old.Abonent abon = cntx.Abonent.FirstOrDefault(x => x.id == abonId);
            // дальше идем до корня
            while (abon.cVip.Substring(2, 3) != "000")
            {
                // An abonent without a parent ends the climb, so the top of the tree is used when
                // no "000" ancestor exists.
                if (abon.idParent == null)
                    break;
                abon = cntx.Abonent.FirstOrDefault(x => x.id == abon.idParent);
            }
            List<Data.Linking.Model.Old.Abonent> abons = new List<Data.Linking.Model.Old.Abonent>();
            // abons is filled in place by the recursive walk.
            addBranches(abon, abons, cntx);
            return abons;
        }

        /// <summary>
        /// Adds each child of abon, ordered by cVip, and immediately that child's whole subtree, so
        /// a parent always precedes its descendants in the list.
        /// </summary>
        private void addBranches(Data.Linking.Model.Old.Abonent abon, IList<Data.Linking.Model.Old.Abonent> abons, LinkingEntities cntx)
        {
            var localAbonc = cntx.Abonent.Where(x => x.idParent == abon.id).OrderBy(x => x.cVip).ToList();
            foreach (var item in localAbonc)
            {
                abons.Add(item);
                addBranches(item, abons, cntx);
            }
        }

        /// <summary>
        /// Registers a callback for successful authentications; the outer Contains skips the lock
        /// for repeats and the inner one keeps the list free of duplicates when two callers race.
        /// </summary>
        public void WaitUserAuthenticated(EventHandler<LinkingAuthResultEventArgs> callback)
        {
            if (!userAuthenticatedCallback.Contains(callback))
            {
                lock (((System.Collections.ICollection)this.userAuthenticatedCallback).SyncRoot)
                {
                    if (!userAuthenticatedCallback.Contains(callback))
                    {
                        userAuthenticatedCallback.Add(callback);
                    }
                }
            }
        }

        #endregion

        #region ============= Public Methods (inner. Conntrol) ========================

        public void InteruptOperation(int ChannelId)
        {
            // Not supported by this service; every call throws NotSupportedException.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Asks the WCF TCP channel, looked up by id 14, to ping the given abonents; nothing
        /// happens when there are no channels or that id is not a WcfTcpChannelService.
        /// </summary>
        public void TestConnection(string[] abonsId)
        {
            IChannelManager cm = RC.Get<IChannelManager>();
            if ((cm != null) && (cm.Channels.Count > 0))
            {
                WcfTcpChannelService ws = cm.GetChannelById(14) as WcfTcpChannelService;
                if (ws != null)
                {
                    ws.ForcePing(abonsId);
                }
            }
        }

        /// <summary>
        /// Removes the ServerLogin bound to the abonent id together with its channel and abonent
        /// links, closes the abonent's WCF TCP connection if one is open and refreshes the exchange
        /// manager's hosted abonents. Returns true when all of this completes and false on any
        /// exception, which is not logged.
        /// </summary>
        public bool DisconnectAbonent(string abonId)
        {
            IDataExchangeManager dem = RC.Get<IDataExchangeManager>();
            try
            {
                // Удаляяем соединения
                Data.Linking.Model.Old.Abonent abon = null;
                using (LinkingEntities context = CreateContext())
                {
                    // Only the first login bound to this abonent is removed.
                    var serverLoginToDisconnect = context.ServerLogin.FirstOrDefault(x => x.cAbonentID == abonId);
                    if (serverLoginToDisconnect != null)
                    {
                        // Link rows are deleted before the login itself so the login's dependants
                        // are gone when SaveChanges runs.
                        var logins = context.ServerLoginChannel.Where(x => x.ServerLogin.id == serverLoginToDisconnect.id).ToList();
                        logins.ForEach(context.DeleteObject);
                        var sLogins = context.ServerLoginAbonent.Where(x => x.ServerLogin.id == serverLoginToDisconnect.id).ToList();
                        sLogins.ForEach(context.DeleteObject);
                    }
                    if (serverLoginToDisconnect != null)
                        context.DeleteObject(serverLoginToDisconnect);

                    context.SaveChanges();

                    // The abonent is read after the save; its cVip identifies the TCP connection
                    // below.
                    abon = context.Abonent.FirstOrDefault(o => o.id == abonId);
                }

                // Отключаем TCP
                int abonNum = -1;
                // TryParse sets abonNum to 0 when cVip is not a number, replacing the -1 set
                // above.
                Int32.TryParse(abon.cVip, out abonNum);
                IChannelManager cm = RC.Get<IChannelManager>();
                if ((cm != null) && (cm.Channels.Count > 0))
                {
                    WcfTcpChannelService ws = cm.GetChannelById(14) as WcfTcpChannelService;
                    if (ws != null)
                    {
                        // ActiveConnections maps clients to abonent numbers; with no match the
                        // default pair yields a null key and nothing is closed.
                        WcfDataRecieverClient conn = ws.ActiveConnections.FirstOrDefault(o => o.Value == abonNum).Key;
                        if (conn != null)
                        {
                            // The entry is removed from ActiveConnections only if RemoveConnection
                            // left it there.
                            ws.RemoveConnection(conn, true);
                            if (ws.ActiveConnections.ContainsKey(conn))
                                ws.ActiveConnections.Remove(conn);
                        }
                    }
                }

                // Удаляем абонента из hostedAbonent
                DataExchangeManagerService demin = dem as DataExchangeManagerService;
                // Only the DataExchangeManagerService implementation offers RefreshHostedAbonents;
                // other implementations are left as they are.
                if (demin != null)
                {
                    demin.RefreshHostedAbonents();
                }
                return true;
            }
            catch(Exception e)
            {
                return false;
            }
        }

        #endregion

        #region ============= Public Methods (inner. Messages) ========================

        /// <summary>
        /// Отдает непрочитанные сообщения для авторизованного пользователя
        /// </summary>
        /// <returns></returns>
        public List<UnreadDataModel> GetUnreadData()
        {
            try
            {
                using (LinkingEntities context = CreateContext())
                {
                    // Looks back 30 days from the current local time; older messages are not
                    // returned.
                    DateTime date = DateTime.Now.AddDays(-30);
                    // Selects incoming messages with no cUserID whose message type is marked to
                    // show in the queue.
                    var tmpQ = context.Queue.Include("MessageType").Where(x => x.bIncoming == true &&
                                                                                x.cUserID == null &&
                                                                                x.MessageType.lShowInQueue == true &&
                                                                                x.dDateAdd > date).ToList();
                    var qCollection = tmpQ.Select(x =>
                        new UnreadDataModel()
                        {
                            TableName = x.MessageType.cTable,
                            KeyId = x.cKeyID,
                            QueueId = x.id,
                        }).ToList();
                    return qCollection;
                }
            }
            catch (Exception ex)
            {
                log.Error(ex);
                // On any error the client receives null instead of a fault, so callers must tell
                // null apart from an empty list.
                return null;
            }
        }

        #endregion

        #region ================ Dispose pattern =======================================

        /// <summary>
        /// Standard dispose pattern; SuppressFinalize is called though the class declares no
        /// finalizer.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Undoes the constructor's RC registrations, checking each first, then disposes the
        /// logger, the send worker and the timer; the same steps run whatever isdisposing is.
        /// </summary>
        protected virtual void Dispose(bool isdisposing)
        {
            if (RC.IsRegistered<IDataMaterializer>())
                RC.Unregister<IDataMaterializer>();
            if (RC.IsRegistered<IChannelManager>())
                RC.Unregister<IChannelManager>();
            if (RC.IsRegistered<IChannelSwitcher>())
                RC.Unregister<IChannelSwitcher>();
            log.Dispose();
            sendThread.Dispose();
            notifyTimer.Dispose();
        }

        #endregion

        #region Test methods

        /// <summary>
        /// Applies lineId to every SnapGSMTapiChannel the channel manager holds; other channel
        /// types are untouched.
        /// </summary>
        public void ConfigureGSMChannel(int lineId)
        {
            // GSM каналам TAPI задаётся линия lineId; запущенный канал переоткрывает линию сам
            foreach (var channel in RC.Get<IChannelManager>().Channels.OfType<Channels.GsmChannel.SnapGSMTapiChannel>())
                channel.LineId = lineId;
        }

        #endregion

        #region Public Methods (might be interface methods)

        /// <summary>
        /// Модифицирует типы, добавляя свои собственные, пригодные для использования в службе
        /// </summary>
        /// <returns>Список типов, которые могут быть декодированны сервисом</returns>
        public static IEnumerable<Type> GetKnownTypes()
        {
            // Called by WCF through the ServiceKnownType attribute, so IRawMessageKnownTypeHelper
            // has to be registered in RC before the service contract is built.
            var listKTypes = RC.Get<IRawMessageKnownTypeHelper>().GetKnownTypes();
            // TorsalinRawTicket and TorsalinRawNodeInfo are added only if missing, so the list
            // never holds them twice.
            if (!listKTypes.Contains(typeof(TorsalinRawTicket)))
                listKTypes.Add(typeof(TorsalinRawTicket));
            if (!listKTypes.Contains(typeof(TorsalinRawNodeInfo)))
                listKTypes.Add(typeof(TorsalinRawNodeInfo));

            return listKTypes;
        }

        /// <summary>
        /// Asks the channel with this id to refresh its information; an unknown id is ignored.
        /// </summary>
        public void RefreshChannelInfo(int channelId) // ILinkingService
        {
            Priravo.Common.Linking.Interfaces.ILinkingChannel ch = RC.Get<Priravo.Server.Linking.Interfaces.IChannelManager>().GetChannelById(channelId);
            if (ch != null)
            {
                ch.RefreshChannelInfo();
            }
        }

        #endregion

        /// <summary>
        /// Not supported by this service; every call throws NotSupportedException.
        /// </summary>
        public void Init() // ILinkingService
        {
            throw new NotSupportedException();
        }
    }
}
