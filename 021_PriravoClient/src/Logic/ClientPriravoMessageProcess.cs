/*
 * Connects the desktop client to the exchange server's reply stream and turns each reply into
 * counters, events, progress tasks, log lines and user notifications. Subscribe registers a
 * filtered DataMessage subscription and an Adjustment subscription. Update then parses the
 * ServerReply XML of each matching message by subject, or schedules a delayed settings reload for
 * non-message entries. In NewPriravo mode every event goes through the Dispatcher given to the
 * constructor; in OldYasen mode messages are only forwarded to the entity monitor. Received
 * payloads are deserialised on a worker task and routed by runtime type in DataAcepted, which also
 * reloads records by queue id when no object arrives. ConnectIAS must run first to fill the
 * abonent cache that these lookups rely on.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using System.Xml.Linq;
using Priravo.Client.Interfaces;
using Priravo.Client.Linking;
using Priravo.Common.Helpers;
using Priravo.Common.Interfaces;
using Priravo.Common.Linking.Model;
using Priravo.Common.Model;
using Priravo.Common.ViewModel;
using Data.Linking.Model.Old;
using Data.Galretia.Model.Old;
using TempData = Data.Galretia.Model.Old.TempData;
using Torsalin.Common;
using Torsalin.Common.Extensions;
using Torsalin.Common.Logging;
using Torsalin.Common.Notification;
using Torsalin.Common.Querying;
using Torsalin.Common.Querying.Progress;
using Torsalin.Common.Serialization;
using Torsalin.Enums;
using Torsalin.Exceptions;
using Torsalin.GenUI.Data;
using Torsalin.GenUI.Interfaces;
using Torsalin.Interfaces.Environment;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using Torsalin.UI;
using Torsalin.UI.Notification;
using Torsalin.UI.WPF.Controls.Progress;

namespace Priravo.Client.Logic
{
    public class ClientPriravoMessageProcess : IClientPriravoMessageProcess, IContextListener, IDisposable
    {
        #region main members

        /// <summary>
        /// Single player reused by PlaySound for every notification sound; the soundNowPlay flag
        /// keeps overlapping calls from replaying it.
        /// </summary>
        private System.Media.SoundPlayer mFile;
        /// <summary>
        /// Connection settings filled in place by ReloadSettings; ParseDataObject reads its
        /// PlaySoundWhenRecievedMessage flag to decide whether to play a sound after a payload is
        /// accepted.
        /// </summary>
        private LinkAdjustmentModel linkAdjustmentInfo;
        /// <summary>
        /// True while PlaySound is playing or in its trailing pause, so a second call in that
        /// window returns at once without sound.
        /// </summary>
        private bool soundNowPlay;
        /// <summary>
        /// This field and the three below hold the latest object of each type handed to
        /// DataAcepted; each is overwritten by the next object of the same type.
        /// </summary>
        private Fires selectedFire;
        private EmergencyInfo selectedEmergencyInfo;
        private AvailabilityResources selectedAvailabilityResources;
        private IncomingMessageLog selectedIncomingMessageLog;
        /// <summary>
        /// A reply is handled only when its MessageFrom equals this value; both the subscription
        /// query and Update check it.
        /// </summary>
        public const string MessageFromName = "PriravoServicesServer";
        /// <summary>
        /// Address meaning all clients; appending "." and the login number gives the address of
        /// this login alone.
        /// </summary>
        public const string MessageToName = "PriravoServicesClient";
        /// <summary>
        /// Holds the DataMessage subscription on the YasenOldEntities context; while it is
        /// non-null, Subscribe does nothing, and UnSubscribe sets it back to null.
        /// </summary>
        private ClientSubscription clientSubscribtion;
        /// <summary>
        /// Subscription on Adjustment changes; the entries it delivers are not DataMessage, so
        /// Update sends them to the delayed settings reload branch.
        /// </summary>
        private ClientSubscription adjustmentsSubscription;
        /// <summary>
        /// Dispatcher used to post every event and UI action; it is required in NewPriravo mode,
        /// and methods that post through it assume it is set.
        /// </summary>
        private Dispatcher invoker;
        /// <summary>
        /// Read once in Subscribe; Update rebuilds the login-specific address from it when checking
        /// each reply.
        /// </summary>
        private string linkingLoginNumber;
        /// <summary>
        /// Progress monitor fetched again at the start of each NewPriravo reply; the SendingBegin,
        /// SendingEnd and SendingFail branches all use that instance.
        /// </summary>
        private IProgressWrappingMonitor progressWrapping;
        /// <summary>
        /// Non-null while a delayed settings reload thread is sleeping or running; the thread
        /// clears it in its finally block so a later change can start a new one.
        /// </summary>
        private Thread delayedSettingsRefresh;

        public System.Action ConnectionLostCallback { get; set; }
        public System.Action ConnectedCallback { get; set; }
        public YasenVersionType YasenVersion { get; private set; }
        /// <summary>
        /// True when no user-started sending batch is open. A SendingBegin for abonent 0 sets it
        /// false and raises NewUserSendOperation once. A SendingEnd for abonent 0 sets it true
        /// again only after the linking client reports no operation in progress.
        /// </summary>
        private bool isAllOperationsEnded = true;
        /// <summary>
        /// Abonents linked to this login, matched by their five-digit cVip. The list is empty until
        /// RaiseAbonentListChanged replaces it, so lookups that use First throw before then.
        /// </summary>
        private IList<Abonent> abonentsCache = new List<Abonent>();

        /// <summary>
        /// обработчик сообщения об установке связи с программой обмена
        /// </summary>
        public event LinkingClientConnectedEventHandler OnLinkingClientConnected;

        /// <summary>
        /// обработчик сообщения о завершено передаче данных
        /// </summary>
        public event DataSentEventHandler OnDataSent;

        /// <summary>
        /// обработчик сообщения о не удачной передаче данных
        /// </summary>
        public event DataSentEventHandler OnDataFailSend;

        /// <summary>
        /// обработчик сообщения о полученных данных
        /// </summary>
        public event DataRecievedEventHandler OnDataRecieved;

        /// <summary>
        /// обработчик сообщения о том, что в логе появилась новая строка
        /// </summary>
        public event LogLineFormedEventHandler OnLogLineFormed;

        /// <summary>
        /// обработчик сообщения о том, что список абонентов изменился 
        /// (перечитывать список абонентов)
        /// </summary>
        public event System.Action AbonentListChanged;

        /// <summary>
        /// обработчик сообщения о том, что статус абонента изменился
        /// </summary>
        public event System.EventHandler<AbonentStateEventArgs> AbonentStateChanged;

        /// <summary>
        /// обработчик сообщения о том статус передачи данных абоненту изменился
        /// </summary>
        public event System.EventHandler<SendStateEventArgs> SendStateChanged;

        /// <summary>
        /// обработчик сообщения о том, что состояние канала изменилось
        /// </summary>
        public event System.EventHandler<ChannelStateEventArgs> ChannelStateChanged;

        /// <summary>
        /// Posted through the dispatcher, with no arguments, when the first user-started sending
        /// operation of a batch begins.
        /// </summary>
        public event System.Action NewUserSendOperation;

        /// <summary>
        /// Raised by OperationStarted with the operation and the channel id converted to a string.
        /// </summary>
        public event LinkingOperationProcessEventHandler OnOperationBegin;

        /// <summary>
        /// Raised by OperationEnded, and by LinkingClientDisconnected for every channel still busy
        /// when the connection drops.
        /// </summary>
        public event LinkingOperationProcessEventHandler OnOperationEnd;

        /// <summary>
        /// Raised by OperationFailed; SendingFail replies raise it before the progress task is
        /// removed.
        /// </summary>
        public event LinkingOperationProcessEventHandler OnOperationError;

        /// <summary>
        /// Sent-message counts keyed by five-digit abonent number and channel id string;
        /// SendProcess replies compare and update this counter and CountSendTotal.
        /// </summary>
        public ChannelMessagesCount CountSend { get; set; }

        public ChannelMessagesCount CountSendTotal { get; set; }

        public ChannelMessagesCount CountRecieved { get; set; }

        public ChannelMessagesCount CountRecievedTotal { get; set; }

        /// <summary>
        /// A NewPriravo instance needs a dispatcher, because every reply is marshalled through it.
        /// The per-channel counters are created up front only in that mode. In OldYasen mode they
        /// stay null until the first SendProcess reply creates them.
        /// </summary>
        public ClientPriravoMessageProcess(YasenVersionType yasenVersion = YasenVersionType.OldYasen, Dispatcher invoker = null)
        {
            // The player and the settings model are created in both modes; only the counters and
            // the dispatcher check depend on the mode.
            mFile = new System.Media.SoundPlayer();
            linkAdjustmentInfo = new LinkAdjustmentModel();
            YasenVersion = yasenVersion;
            this.invoker = invoker;

            if (yasenVersion == YasenVersionType.NewPriravo)
            {
                if (invoker == null)
                {
                    throw new ArgumentNullException("invoker");
                }

                // Counters start empty, so the first SendProcess reply for any abonent and channel
                // pair never matches the stored values and always raises an event.
                CountSend = new ChannelMessagesCount();
                CountSendTotal = new ChannelMessagesCount();
                CountRecieved = new ChannelMessagesCount();
                CountRecievedTotal = new ChannelMessagesCount();
            }
        }

        /// <summary>
        /// Подписаться на сообщения о различных событиях, приходящих с сервера.
        /// </summary>
        public void Subscribe()
        {
            try
            {
                // Calling Subscribe again while subscribed does nothing; after UnSubscribe clears
                // the field, the next call subscribes again and reads the login number afresh.
                if (clientSubscribtion == null)
                {
                    // Новый подписка
                    var linkingClient = RC.Get<Linking.ILinkingClient>();
                    linkingLoginNumber = linkingClient.LoginNumber;

                    // This is the address of this login. For example, login number "12" gives
                    // "PriravoServicesClient.12". Replies addressed either to all clients or to
                    // this login pass the filter below.
                    string msgTo2 = MessageToName + "." + linkingLoginNumber;

                    clientSubscribtion = new ClientSubscription(this);
                    // Filters DataMessage entities to those sent by the server to all clients or
                    // to this login; Update repeats the same check before it parses a reply.
                    clientSubscribtion.SetQuery<DataMessage>(q =>
                                                             q.Where(
                                                                 s =>
                                                                 s.MessageHeader.MessageFrom == MessageFromName 
                                                                 && (s.MessageHeader.MessageTo == MessageToName 
                                                                     || s.MessageHeader.MessageTo == msgTo2)));

                    adjustmentsSubscription = new ClientSubscription(this);
                    adjustmentsSubscription.SetTypeQuery(typeof(Data.Common.Model.Adjustment));

                    // Adjustment changes are watched on their own context, so saved settings
                    // changes reach Update as non-message entries.
                    var adjustmentContext = RC.GetContext<Data.Common.Model.Adjustment>();
                    adjustmentContext.Subscribe(adjustmentsSubscription);

                    // The message subscription and the state-change handler share the
                    // YasenOldEntities context; UnSubscribe removes both from that context.
                    RC.GetContext<YasenOldEntities>().Subscribe(clientSubscribtion);
                    RC.GetContext<YasenOldEntities>().StateChanges += ClientPriravoMessageProcess_StateChanges;

                    // The disconnect and received-data callbacks are wired only in NewPriravo
                    // mode. In OldYasen mode, Update just forwards messages to the entity monitor.
                    if (YasenVersion == YasenVersionType.NewPriravo)
                    {
                        // These are plain assignments, so they replace any callbacks set earlier
                        // on the linking client rather than adding to them.
                        linkingClient.ClientDisconnected = LinkingClientDisconnected;
                        // With DataAcepted as the callback, the linking client can hand over a
                        // queue id together with an object, or with null to force a reload from
                        // the database.
                        linkingClient.DataRecievedCallback = DataAcepted;
                    }
                }
            }
            catch (UIException) { throw; }
            catch (TorsalinException) { throw; }
            catch (Exception ex)
            {
                // UIException and TorsalinException pass through unchanged; any other exception is
                // logged and then wrapped with a subscription error message.
                RC.Get<ILog>().Error(ex, true);
                throw new TorsalinException("Ошибка подписки на события сервера.", ex);
            }
        }

        public void LinkingClientDisconnected()
        {
            try
            {
                // Everything runs later on the dispatcher, so the caller's thread only queues
                // work. CloseAbonentForm is queued as its own item before the OnOperationEnd items
                // that OperationEnded posts below.
                invoker.BeginInvoke(new System.Action(() => 
                {
                    invoker.BeginInvoke((System.Action)CloseAbonentForm);

                    ILinkingClient linkingClient = RC.Get<ILinkingClient>();
                    if (linkingClient != null && linkingClient.Channels != null)
                    {
                        // Channel ids are strings parsed as integers. The list is copied first,
                        // and every channel whose current operation is not None gets an end event.
                        // For example, channel "1" busy with DataSending and channel "2" idle
                        // produce only OperationEnded(DataSending, 1).
                        foreach (ChannelInfo chinfo in linkingClient.Channels.Where(x => linkingClient.GetChannelOperation(int.Parse(x.ChannelID)) != ISClientOperationsEnum.None).ToList())
                        {
                            OperationEnded(linkingClient.GetChannelOperation(int.Parse(chinfo.ChannelID)), int.Parse(chinfo.ChannelID));
                        }
                    }
                }));
            }
            catch (Exception ex)
            {
                // This catch covers only failures in queuing the work; exceptions thrown inside
                // the posted delegate surface on the dispatcher thread.
                RC.Get<ILog>().Error(ex, true);
            }
        }

        private void ClientPriravoMessageProcess_StateChanges(object sender, ClientContextStateChangedEventArgs e)
        {
            // The callbacks run on whichever thread raises StateChanges, not through the
            // dispatcher.
            switch (e.State)
            {
                // Open counts as connected.
                case ClientContextState.Open:
                    if (ConnectedCallback != null)
                    {
                        ConnectedCallback();
                    }
                    break;
                // Empty counts as a lost connection together with Closed (a dropped channel). So a
                // context that is re-initialised reports a loss before it reports Open again.
                case ClientContextState.Empty:
                case ClientContextState.Closed:
                    if (ConnectionLostCallback != null)
                    {
                        ConnectionLostCallback();
                    }
                    break;
                default:
                    //Не интересно!!!
                    break;
            }
        }

        public void UnSubscribe()
        {
            try
            {
                // The field is cleared only when the context is found. If it is missing, the
                // subscription stays recorded and a later call tries again.
                if (clientSubscribtion != null)
                {
                    IClientContext currentContext = RC.GetContext<YasenOldEntities>();
                    if (currentContext != null)
                    {
                        currentContext.Unsubscribe(clientSubscribtion);
                        currentContext.StateChanges -= ClientPriravoMessageProcess_StateChanges;
                        clientSubscribtion = null;
                    }
                }
                // The Adjustment subscription is released on its own, so a failure on the first
                // context does not stop this one unless it throws.
                if (adjustmentsSubscription != null)
                {
                    IClientContext currentContext = RC.GetContext<Adjustment>();
                    if (currentContext != null)
                    {
                        currentContext.Unsubscribe(adjustmentsSubscription);
                        adjustmentsSubscription = null;
                    }
                }
            }
            catch (UIException) { throw; }
            catch (TorsalinException) { throw; }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
                // Matches Subscribe: the framework's own exception types pass through, and
                // anything else is logged and wrapped.
                throw new TorsalinException("Ошибка отписки от событий сервера.", ex);
            }
        }

        /// <summary>
        /// Функция, вызываемая при получении сообщений от сервера.
        /// </summary>
        /// <param name="entry">Параметры сообщения.</param>
        public void Update(EntityStateEntry entry)
        {
            try
            {
                // Null entries are ignored without logging.
                if (entry == null)
                {
                    return;
                }

                // Entries whose entity is not a DataMessage, such as Adjustment changes, fall
                // through to the delayed settings reload branch below.
                DataMessage dataMessage = entry.Entity as DataMessage;

                if ((dataMessage != null))
                {
                    if (YasenVersion == YasenVersionType.OldYasen)
                    {
                        // In OldYasen mode the whole message is forwarded as an Add event, and no
                        // XML is parsed here.
                        IEntityMonitor entityMonitor = RC.Get<IEntityMonitor>();

                        if (entityMonitor != null)
                        {
                            entityMonitor.Notify(EntityMonitorEvent.Add, dataMessage);
                        }
                    }
                    else
                    {
                        // Fetched on every reply, so the branches below always see the currently
                        // registered progress monitor, or null when none is registered.
                        progressWrapping = RC.Get<IProgressWrappingMonitor>();

                        // Repeats the subscription filter and adds a null check on the header.
                        // With login "12", a reply to "PriravoServicesClient.12" passes, but one
                        // to "PriravoServicesClient.13" is ignored.
                        if (dataMessage.MessageHeader != null 
                            && dataMessage.MessageHeader.MessageFrom == MessageFromName
                            && (dataMessage.MessageHeader.MessageTo == MessageToName || dataMessage.MessageHeader.MessageTo == MessageToName + "." + linkingLoginNumber))
                        {
                            try
                            {
                                if (invoker == null)
                                {
                                    // Without a dispatcher no event could be posted, so the reply
                                    // is logged as a warning and dropped.
                                    RC.Get<ILog>().Warn(String.Format("IASDataReadDelegate. Проблемы с invoker({0}). Либо он Null, либо не создан, либо уничтожен!", invoker), true);
                                    return;
                                }

                                XElement root = null;
                                if (dataMessage.MessageBody != null)
                                {
                                    // The body text is parsed and its ServerReply child is taken;
                                    // a missing body or missing ServerReply ends processing with
                                    // no log entry.
                                    root = XmlSerializationHelper.ParseNoCheckCharacters(dataMessage.MessageBody.ToString(), 10000).Element("ServerReply");
                                }

                                if (root == null)
                                {
                                    return;
                                }
                                // The subject selects which child of ServerReply carries the
                                // attributes. Unknown subjects are ignored, and a missing element
                                // or attribute throws into the catch below, which only logs it.
                                switch (dataMessage.MessageHeader.MessageSubject)
                                {
                                    case "SendProcess":
                                        XElement spElement = root.Element("SendProcess");
                                        int abon = Int32.Parse(spElement.Attribute("AbonentNumber").Value);
                                        int ch = Int32.Parse(spElement.Attribute("ChannelId").Value);

                                        int countTotal = Int32.Parse(spElement.Attribute("CountTotal").Value);
                                        int countSent = Int32.Parse(spElement.Attribute("CountSent").Value);

                                        // The counter properties have public setters, so a null
                                        // counter is recreated here before it is indexed.
                                        if (CountSendTotal == null)
                                        {
                                            CountSendTotal = new ChannelMessagesCount();
                                        }

                                        if (CountSend == null)
                                        {
                                            CountSend = new ChannelMessagesCount();
                                        }

                                        // Keys are the abonent number padded to five digits and
                                        // the plain channel number; abonent 7 on channel 3 uses
                                        // ("00007", "3").
                                        int currCountTotal = CountSendTotal[abon.ToString("00000"), ch.ToString()];
                                        // A reply that repeats the stored sent and total counts is
                                        // dropped. With 5 of 10 stored, a second 5/10 reply is
                                        // ignored, 6/10 raises InProgress, and 10/10 raises
                                        // Completed.
                                        if (CountSend[abon.ToString("00000"), ch.ToString()] == countSent
                                            && currCountTotal == countTotal)
                                        {
                                            break;
                                        }

                                        // Counts are stored before the event is posted, so the
                                        // next duplicate reply is filtered even if posting fails.
                                        CountSendTotal[abon.ToString("00000"), ch.ToString()] = countTotal;
                                        CountSend[abon.ToString("00000"), ch.ToString()] = countSent;

                                        if (SendStateChanged != null)
                                        {
                                            try
                                            {
                                                invoker.BeginInvoke(SendStateChanged, this, new SendStateEventArgs
                                                {
                                                    AbonentNumber = abon,
                                                    ChannelId = ch,
                                                    TotalCount = countTotal,
                                                    TotalSent = countSent,
                                                    State = countTotal == countSent ? SendState.Completed : SendState.InProgress
                                                });
                                            }
                                            catch (Exception ex)
                                            {
                                                RC.Get<ILog>().Error(ex, true);
                                            }
                                        }

                                        break;
                                    case "SendResult":
                                        XElement srElement = root.Element("SendResult");
                                        abon = Int32.Parse(srElement.Attribute("AbonentNumber").Value);
                                        ch = Int32.Parse(srElement.Attribute("ChannelId").Value);
                                        string result = srElement.Attribute("Result").Value;
                                        // Intermediate MiddleSuccess results stop here, with no
                                        // data event, log line, fail state or queue lookup.
                                        if (result == "MiddleSuccess")
                                        {
                                            break;
                                        }

                                        // Key and IsFail are read only after the MiddleSuccess
                                        // check, so intermediate replies do not need these
                                        // attributes.
                                        string key = srElement.Attribute("Key").Value;
                                        bool isFail = Convert.ToBoolean(srElement.Attribute("IsFail").Value);
                                        
                                        // A Success result raises OnDataSent with the key, and any
                                        // other non-intermediate result raises OnDataFailSend;
                                        // each is raised only when it has subscribers.
                                        if (OnDataSent != null && result == "Success")
                                        {
                                            invoker.BeginInvoke(OnDataSent, new object[] { key });
                                        }
                                        else if (OnDataFailSend != null && result != "Success")
                                        {
                                            invoker.BeginInvoke(OnDataFailSend, new object[] { key });
                                        }

                                        // Every final result produces a log line; the key is
                                        // passed as the queue id so the line can show the message
                                        // type.
                                        PublishLogMessage(ch, abon, result, null, key);

                                        // The Fail state depends only on the IsFail attribute, so
                                        // a non-success result with IsFail false raises
                                        // OnDataFailSend but not a Fail state.
                                        if (SendStateChanged != null && isFail)
                                        {
                                            try
                                            {
                                                invoker.BeginInvoke(SendStateChanged, this, new SendStateEventArgs
                                                {
                                                    AbonentNumber = abon,
                                                    ChannelId = ch,
                                                    State = SendState.Fail
                                                });
                                            }
                                            catch (Exception ex)
                                            {
                                                RC.Get<ILog>().Error(ex, true);
                                            }
                                        }

                                        IClientContext context = RC.GetContext<YasenOldEntities>();
                                        if (context != null)
                                        {
                                            // The queue record matching the key is loaded; when
                                            // its nMessageType is 2, a FireSended message
                                            // addressed to FireXListViewModel is pushed through
                                            // the context as a new entry.
                                            var export = context.PreQuery<C_Queue>().GetListExt<C_Queue>(q => q.Where(w => w.id == key)).FirstOrDefault();
                                            if (export != null && export.nMessageType == 2)
                                            {
                                                context.Notify(new EntityStateEntry(
                                                    new DataMessage()
                                                    {
                                                        MessageHeader = new DataMessageHeader()
                                                        {
                                                            MessageFrom = "ClientPriravoMessageProcess",
                                                            MessageTo = "FireXListViewModel",
                                                            MessageSubject = "FireSended"
                                                        },
                                                        MessageBody = "FireSended"
                                                    }, System.Data.EntityState.Added));
                                            }
                                        }

                                        break;
                                    case "AbonentState":
                                        XElement asElement = root.Element("AbonentState");
                                        abon = Int32.Parse(asElement.Attribute("AbonentNumber").Value);
                                        // Boolean.Parse accepts "true" or "false" in any letter
                                        // case; any other value throws into the catch below.
                                        bool state = Boolean.Parse(asElement.Attribute("IsOnline").Value);
                                        ch = Int32.Parse(asElement.Attribute("ChannelId").Value);

                                        if (AbonentStateChanged != null)
                                        {
                                            try
                                            {
                                                invoker.BeginInvoke(AbonentStateChanged, this, new AbonentStateEventArgs
                                                {
                                                    AbonentNumber = abon,
                                                    ChannelId = ch,
                                                    IsOnline = state
                                                });
                                            }
                                            catch (Exception ex)
                                            {
                                                RC.Get<ILog>().Error(ex, true);
                                            }
                                        }
                                        break;
                                    case "RecievedData":
                                        XElement rdElement = root.Element("RecievedData");
                                        string queueId = rdElement.Attribute("QueueId").Value;

                                        try
                                        {
                                            // The queue record supplies the sender's cAbonent, and
                                            // the abonent is then looked up in the cache by cVip.
                                            // Either First call throws when nothing matches, which
                                            // leads to the catch below.
                                            IClientContext queueContext = RC.GetContext<Queue>();
                                            //Если сдесь вываливается ексепшен, значит квалифаер в xaml не совпадает с квалифаером в файле конфигурации БД
                                            string abNumber = queueContext.GetList<Queue>(q => q.Where(x => x.id == queueId)).First().cAbonent;

                                            //Если здесь вылазит ексепшен, значит нет абонента с заданны vip-ом.
                                            Abonent abInfo = abonentsCache.First(x => x.cVip == abNumber);

                                            XElement dataElement = rdElement.Element("Data");

                                            // When the reply carries a Data element, it is
                                            // deserialised on a thread-pool task. Without one,
                                            // DataAcepted reloads the record from the database on
                                            // this thread.
                                            if (dataElement != null)
                                            {
                                                Task.Factory.StartNew(() => ParseDataObject(new Tuple<string, XElement>(queueId, dataElement), abInfo));
                                            }
                                            else
                                            {
                                                DataAcepted(queueId, null);
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            // Even after a failure, DataAcepted runs with a null
                                            // object, so subscribers still hear about the queue
                                            // id.
                                            RC.GetUnsafe<ILog>().Error(ex, true);
                                            DataAcepted(queueId, null);
                                        }
                                        break;
                                    case "SendingBegin":
                                        XElement spbElement = root.Element("SendingBegin");
                                        abon = Int32.Parse(spbElement.Attribute("AbonentNumber").Value);
                                        ch = Int32.Parse(spbElement.Attribute("ChannelId").Value);

                                        // Abonent 0 marks a user-started operation on the channel;
                                        // any other number is a transfer to that specific abonent.
                                        if (abon == 0)
                                        {
                                            if (NewUserSendOperation != null)
                                            {
                                                // NewUserSendOperation is raised only on the first
                                                // begin of a batch. If it has no subscribers, the
                                                // flag is left unchanged. Example: begins on
                                                // channels 1 and 2 raise it once; the flag returns
                                                // to true only when a SendingEnd finds the linking
                                                // client idle.
                                                if (isAllOperationsEnded)
                                                {
                                                    isAllOperationsEnded = false;
                                                    invoker.BeginInvoke(NewUserSendOperation, new object[] { });
                                                }
                                            }
                                            OperationStarted(ISClientOperationsEnum.DataSending, ch);
                                        }
                                        else
                                        {
                                            // A progress task is added at most once per abonent:
                                            // it is skipped when a task with the same name exists
                                            // or no monitor is registered.
                                            if (progressWrapping != null && progressWrapping.GetAllTasks().All(x => x.Name != "DataTransferTo{0}".f(abon)))
                                            {
                                                // If the abonent is not in the cache, First throws
                                                // into the catch below, and the InProgress event
                                                // after this block is not raised.
                                                Abonent currentAbonent = abonentsCache.First(x => x.cVip == abon.ToString("00000"));

                                                progressWrapping.AddTask(new CommonProgresWrapping("DataTransferTo{0}".f(abon),
                                                                                                   "Передача данных абоненту {0}".f(
                                                                                                       String.IsNullOrEmpty(currentAbonent.cNick)
                                                                                                           ? currentAbonent.cName
                                                                                                           : currentAbonent.cNick))
                                                                             {
                                                                                 IsCancelling = false
                                                                             });
                                            }

                                            if (SendStateChanged != null)
                                            {
                                                try
                                                {
                                                    invoker.BeginInvoke(SendStateChanged, this, new SendStateEventArgs
                                                    {
                                                        AbonentNumber = abon,
                                                        ChannelId = ch,
                                                        TotalCount = 0,
                                                        TotalSent = 0,
                                                        State = SendState.InProgress
                                                    });
                                                }
                                                catch (Exception ex)
                                                {
                                                    RC.Get<ILog>().Error(ex, true);
                                                }
                                            }
                                        }

                                        break;
                                    case "SendingEnd":
                                        XElement speElement = root.Element("SendingEnd");
                                        abon = Int32.Parse(speElement.Attribute("AbonentNumber").Value);
                                        ch = Int32.Parse(speElement.Attribute("ChannelId").Value);

                                        // The per-abonent progress task is removed whether or not
                                        // the abonent number is 0; this uses the monitor fetched
                                        // at the start of this reply.
                                        IProgressWrapping currentProgressWrapping = progressWrapping.GetAllTasks().FirstOrDefault(
                                            x => x.Name == "DataTransferTo{0}".f(abon));
                                        if (currentProgressWrapping != null)
                                        {
                                            progressWrapping.RemoveTask(currentProgressWrapping);
                                        }

                                        // Only a user-started operation (abonent 0) raises an end
                                        // event and may close the batch opened by SendingBegin.
                                        if (abon == 0)
                                        {
                                            OperationEnded(ISClientOperationsEnum.DataSending, ch);
                                            if (RC.Get<ILinkingClient>().IsSomeOperationProceed == false)
                                            {
                                                isAllOperationsEnded = true;
                                            }
                                        }
                                        break;
                                    case "SendingFail":
                                        XElement sfElement = root.Element("SendingFail");
                                        abon = Int32.Parse(sfElement.Attribute("AbonentNumber").Value);
                                        ch = Int32.Parse(sfElement.Attribute("ChannelId").Value);
                                        // The Message attribute is optional; when it is absent,
                                        // the text is empty and no log line is written below.
                                        var message = sfElement.Attribute("Message") != null ? sfElement.Attribute("Message").Value : "";
                                        // The failure is reported before the progress task is
                                        // removed, for any abonent number, including 0.
                                        OperationFailed(ISClientOperationsEnum.DataSending, ch);

                                        currentProgressWrapping = progressWrapping.GetAllTasks().FirstOrDefault(
                                            x => x.Name == "DataTransferTo{0}".f(abon));
                                        if (currentProgressWrapping != null)
                                        {
                                            progressWrapping.RemoveTask(currentProgressWrapping);
                                        }

                                        if (!string.IsNullOrEmpty(message))
                                        {
                                            // The fixed "nochannelfortransmit" text is used with
                                            // the server's message appended, and the line is
                                            // forced to red.
                                            PublishLogMessage(ch, abon, "nochannelfortransmit", message, null, Color.Red);
                                        }

                                        if (SendStateChanged != null)
                                        {
                                            try
                                            {
                                                invoker.BeginInvoke(SendStateChanged, this, new SendStateEventArgs
                                                {
                                                    AbonentNumber = abon,
                                                    ChannelId = ch,
                                                    TotalCount = 0,
                                                    TotalSent = 0,
                                                    State = SendState.Fail
                                                });
                                            }
                                            catch (Exception ex)
                                            {
                                                RC.Get<ILog>().Error(ex, true);
                                            }
                                        }
                                        break;
                                    case "NotifyMessage":
                                        XElement nmElement = root.Element("NotifyMessage");

                                        if (OnLogLineFormed != null)
                                        {
                                            // Invoke is used here, unlike the other branches, so
                                            // this thread waits until the log handlers finish; the
                                            // line is white and has no queue id.
                                            invoker.Invoke(OnLogLineFormed, this, nmElement.Attribute("Message").Value, Color.White, null);
                                        }
                                        break;
                                    case "ChannelStatus":
                                        XElement csElement = root.Element("ChannelStatus");

                                        if (ChannelStateChanged != null)
                                        {
                                            string blnc = null;
                                            // Balance is optional and stays null when absent;
                                            // ChannelId and SignalStrength are required and parsed
                                            // as integers.
                                            if (csElement.Attribute("Balance") != null)
                                            {
                                                blnc = csElement.Attribute("Balance").Value;
                                            }
                                            // The event is raised directly on this thread, not
                                            // through the dispatcher, so handlers that touch the
                                            // UI must marshal for themselves.
                                            ChannelStateChanged(this, new ChannelStateEventArgs()
                                            {
                                                ChannelId = Int32.Parse(csElement.Attribute("ChannelId").Value),
                                                SignalLevel = Int32.Parse(csElement.Attribute("SignalStrength").Value),
                                                BalanceString = blnc
                                            });
                                        }
                                        break;
                                    case "ItkOsMessage":
                                            // The value comes from a Value attribute on
                                            // ServerReply itself, not on a child element, and is
                                            // handed over as a Guid string.
                                            string fireHazardXml = root.Attribute("Value").Value.ToString();
                                            ShowItkOsPackedStatusReceivedMessageLogBalloon(fireHazardXml);
                                        break;
                                    default:
                                        break;
                                }
                            }
                            catch (Exception ex)
                            {
                                RC.Get<ILog>().Error(ex, true);
                            }
                        }
                    }
                }
                else
                {
                    // Это для отложенного обновления настроек. Если само обновление связано с тем,
                    // что программа обмена после перезапуска использует (или браунсь обратно) старый
                    // IP (ниже).
                    if (delayedSettingsRefresh == null)
                    {
                        // Only one reload thread exists at a time; further changes that arrive
                        // during its one-second sleep are covered by that single reload.
                        delayedSettingsRefresh = new Thread(() =>
                        {
                            try
                            {
                                Thread.Sleep(1000);
                                ReloadSettings();
                            }
                            catch (Exception ex)
                            {
                                RC.Get<ILog>().Error(ex, true);
                            }
                            finally
                            {
                                // The field is cleared even when the reload fails, so the next
                                // change can start a new thread.
                                delayedSettingsRefresh = null;
                            }
                        });

                        // NOTE: так не случится, что приложение встанет от такого действия, навсегда.
                        delayedSettingsRefresh.IsBackground = true;
                        delayedSettingsRefresh.Start();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception not handled inside is logged and swallowed, so a bad entry never
                // reaches the context that called Update.
                RC.Get<ILog>().Error(ex, true);
            }
        }

        private void ReloadSettings()
        {
            // Fills the existing settings object in place; with no saver registered, the previous
            // values stay.
            IAdjustmentSaver settingsSaver = RC.Get<IAdjustmentSaver>();
            if (settingsSaver != null)
                settingsSaver.Fill(linkAdjustmentInfo);
        }

        /// <summary>
        /// Builds one log line in the form "time channel. operation. abonent. message type.
        /// result[. extra text]". Parts whose data is missing are left out, and the line is posted
        /// with its color through the dispatcher.
        /// </summary>
        private void PublishLogMessage(int? channelId, int? abonentNumber, string resultString, string moreText, string queueId, Color? overrideBackColor = null)
        {
            IClientContext cc = RC.GetContext<LinkingEntities>();
            // The lookup runs even for a null queue id; FirstOrDefault then yields null and the
            // message-type part is skipped.
            Queue queue = cc.GetList<Queue>(q => q.Include("MessageType").Where(x => x.id == queueId)).FirstOrDefault();

            ILinkingClient linkingClient = RC.Get<ILinkingClient>();
            StringBuilder sb = new StringBuilder();
            sb.Append(DateTime.Now.ToString("yyyy.MM.dd HH:mm:ss "));

            // Once a channel id is given and the channel list exists, the operation name is
            // appended even if no channel with that id is found.
            if (channelId != null && linkingClient.Channels != null)
            {
                ChannelInfo ci = linkingClient.Channels.FirstOrDefault(x => x.ChannelID == channelId.ToString());
                if (ci != null)
                {
                    sb.Append(ci.ChannelName);
                    sb.Append(". ");
                }
                ISClientOperationsEnum operation = linkingClient.GetChannelOperation(channelId.Value);
                sb.Append(GetOperationName(operation));
                sb.Append(". ");
            }

            if (abonentNumber != null)
            {
                // The number is padded to five digits to match cVip; for example, 7 becomes
                // "00007".
                string strAbon = abonentNumber.Value.ToString("00000");
                Abonent currentAbonent = abonentsCache.FirstOrDefault(x => x.cVip == strAbon);
                if (currentAbonent != null)
                {
                    sb.Append(String.IsNullOrEmpty(currentAbonent.cNick) ? currentAbonent.cName : currentAbonent.cNick);
                    sb.Append(". ");
                }
            }

            if (!String.IsNullOrEmpty(queueId) && queue != null && queue.MessageType != null)
            {
                sb.Append(queue.MessageType.cName);
                sb.Append(". ");
            }

            Color messageColor = Color.White;

            string rs = null;
            // Results are matched in lower case. For an unknown result, rs stays null, Append adds
            // nothing, the line ends with the previous ". ", and the color stays white.
            switch (resultString.ToLower())
            {
                case "success":
                    rs = "Успешно";
                    messageColor = Color.LightGreen;
                    break;
                case "nochannelfortransmit":
                    rs = "Не возможно передать";
                    messageColor = Color.Red;
                    break;
                case "channelisnotconfigured":
                    // The text depends on whether a default parent abonent is set and, if not, on
                    // whether this branch type is UVDU.
                    if (RC.Get<ILinkingClient>().DefaultParentAbonentNumber == 0)
                    {
                        if (RC.Get<IPriravoAssociation>().BranchType == PriravoBranchType.UVDU)
                        {
                            rs = "Не введен IP адрес абонента";
                        }
                        else
                        {
                            rs = "Абонент не в сети";
                        }
                    }
                    else
                    {
                        rs = "Сервер обмена информацией недоступен (не введен IP адрес)";
                    }
                    messageColor = Color.Red;
                    break;
                case "couldnottoconnecttoremoteabonent":
                    rs = "Абонент не доступен";
                    messageColor = Color.Red;
                    break;
                case "abonentnotresponding":
                    rs = "Абонент не отвечает";
                    messageColor = Color.Red;
                    break;
                case "datanotparsed":
                    rs = "Абонент не смог обработать данные, передача отменена!";
                    messageColor = Color.Red;
                    break;
                default:
                    break;
            }

            sb.Append(rs);
            if (!String.IsNullOrEmpty(moreText))
            {
                sb.Append(". ");
                sb.Append(moreText);
            }

            // An override color replaces the one chosen from the result; SendingFail passes red
            // through this parameter.
            if (overrideBackColor != null)
            {
                messageColor = (Color)overrideBackColor;
            }

            if (OnLogLineFormed != null)
            {
                invoker.BeginInvoke(OnLogLineFormed, this, sb.ToString(), messageColor, queueId);
            }
        }

        /// <summary>
        /// Handles a received object by type, or reloads one by queue id when obj is null. Callers
        /// include the worker task in ParseDataObject and the linking client callback, so
        /// everything before each BeginInvoke runs on the caller's thread.
        /// </summary>
        public void DataAcepted(string queueId, object obj)
        {
            IClientContext context;

            if (obj != null)
            {
                if (OnDataRecieved != null)
                {
                    // Every non-null object is announced with its queue id before the type checks;
                    // the first matching type below wins, and other types get only this event.
                    invoker.BeginInvoke(OnDataRecieved, queueId, obj);
                }

                C_Message msg = obj as C_Message;
                if (msg != null)
                {
                    // The sender is matched by cVipSource; an unknown sender gives a null abonent
                    // and an "unknown abonent" notification.
                    Abonent abon = abonentsCache.FirstOrDefault(a => a.cVip == msg.cVipSource);
                    ShowMessageBalloon(abon, msg.cText);
                    // The chat form is opened on the dispatcher for the sender, whose number comes
                    // from parsing cVipSource as an integer.
                    invoker.BeginInvoke((System.Action)(() => OpenChatForm(new int[] { Int32.Parse(msg.cVipSource) }, queueId)));
                }
                else
                {
                    Fires fire = obj as Fires;

                    if (fire != null)
                    {
                        selectedFire = fire;
                        ShowFireBalloon(fire);
                        IEntityMonitor entityMonitor = RC.Get<IEntityMonitor>();
                        if (entityMonitor != null)
                        {
                            entityMonitor.Notify(EntityMonitorEvent.Refresh, fire);
                        }
                        // Besides the entity itself, a FireViewModel flagged ReceivedFromAbonent
                        // is refreshed, built with the LatLng coordinate format and the Lesvo
                        // number output.
                        var fvm = new FireViewModel(fire, CoordinatesFormatEnum.LatLng, Priravo.Common.Model.Adjustments.FireNumberOutput.Lesvo, false, false) { ReceivedFromAbonent = true };

                        if (entityMonitor != null)
                        {
                            entityMonitor.Notify(EntityMonitorEvent.Refresh, fvm);
                        }
                    }
                    else
                    {
                        Nalet nalet = obj as Nalet;

                        if (nalet != null)
                        {
                            ShowNaletBalloon(nalet);
                            IEntityMonitor entityMonitor = RC.Get<IEntityMonitor>();
                            if (entityMonitor != null)
                            {
                                entityMonitor.Notify(EntityMonitorEvent.Refresh, nalet);
                            }
                        }
                        else
                        {
                            TempData tempData = obj as TempData;
                            if (tempData != null)
                            {
                                ShowTempFireBalloon(tempData);
                                IEntityMonitor entityMonitor = RC.Get<IEntityMonitor>();
                                if (entityMonitor != null)
                                {
                                    entityMonitor.Notify(EntityMonitorEvent.Refresh, tempData);
                                }
                            }
                            else
                            {
                                EmergencyInfo emergencyInfo = obj as EmergencyInfo;

                                if (emergencyInfo != null)
                                {
                                    selectedEmergencyInfo = emergencyInfo;

                                    ShowEmergencyInfoBalloon(emergencyInfo);
                                    IEntityMonitor entityMonitor = RC.Get<IEntityMonitor>();
                                    if (entityMonitor != null)
                                    {
                                        entityMonitor.Notify(EntityMonitorEvent.Refresh, emergencyInfo);
                                    }
                                }
                                else
                                {
                                    EmergencyDistrict emergencyDistrict = obj as EmergencyDistrict;
                                    // A district or affect record uses its parent EmergencyInfo
                                    // for the notification but refreshes the record itself;
                                    // without a parent it gets nothing beyond OnDataRecieved.
                                    if (emergencyDistrict != null && emergencyDistrict.EmergencyInfo != null)
                                    {
                                        emergencyInfo = emergencyDistrict.EmergencyInfo;
                                        if (emergencyInfo != null)
                                        {
                                            ShowEmergencyInfoBalloon(emergencyInfo);
                                            IEntityMonitor entityMonitor = RC.Get<IEntityMonitor>();
                                            if (entityMonitor != null)
                                            {
                                                entityMonitor.Notify(EntityMonitorEvent.Refresh, emergencyDistrict);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        EmergencyAffect emergencyAffect = obj as EmergencyAffect;
                                        if (emergencyAffect != null && emergencyAffect.EmergencyInfo != null)
                                        {
                                            emergencyInfo = emergencyAffect.EmergencyInfo;
                                            if (emergencyInfo != null)
                                            {
                                                ShowEmergencyInfoBalloon(emergencyInfo);
                                                IEntityMonitor entityMonitor = RC.Get<IEntityMonitor>();
                                                if (entityMonitor != null)
                                                {
                                                    entityMonitor.Notify(EntityMonitorEvent.Refresh, emergencyAffect);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            AvailabilityResources availabilityResources = obj as AvailabilityResources;

                                            if (availabilityResources != null)
                                            {
                                                selectedAvailabilityResources = availabilityResources;

                                                ShowAvailabilityResourcesBalloon(availabilityResources);

                                                IEntityMonitor entityMonitor = RC.Get<IEntityMonitor>();
                                                if (entityMonitor != null)
                                                {
                                                    entityMonitor.Notify(EntityMonitorEvent.Refresh, availabilityResources);
                                                }
                                            }
                                            else
                                            {
                                                IncomingMessageLog incomingMessageLog = obj as IncomingMessageLog;

                                                if (incomingMessageLog != null)
                                                {
                                                    selectedIncomingMessageLog = incomingMessageLog;

                                                    ShowIncomingMessageLogBalloon(incomingMessageLog);

                                                    IEntityMonitor entityMonitor = RC.Get<IEntityMonitor>();
                                                    if (entityMonitor != null)
                                                    {
                                                        entityMonitor.Notify(EntityMonitorEvent.Refresh, incomingMessageLog);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // A null object means the data must be read again using the queue record and its
                // message type.
                context = RC.GetContext<YasenOldEntities>();
                var queue = context.GetList<C_Queue>(q => q.Include("C_MessageType").Where(x => x.id == queueId)).FirstOrDefault();

                if (queue != null)
                {
                    // The message type's cTable, compared ignoring case, says where cKeyID points.
                    // A found record is passed back in as a non-null object, so the recursion
                    // stops after one level.
                    if (queue.C_MessageType.cTable.Equals("fires", StringComparison.InvariantCultureIgnoreCase))
                    {
                        var f = context.GetList<Fires>(q => q.Where(x => x.id == queue.cKeyID)).FirstOrDefault();
                        if (f != null)
                        {
                            DataAcepted(queueId, f);
                            return;
                        }
                    }

                    if (queue.C_MessageType.cTable.Equals("_message", StringComparison.InvariantCultureIgnoreCase))
                    {
                        var m = context.GetList<C_Message>(q => q.Where(x => x.id == queue.cKeyID)).FirstOrDefault();
                        if (m != null)
                        {
                            DataAcepted(queueId, m);
                            return;
                        }
                    }
                }
                // If no record is found, or the table is not fires or _message, subscribers
                // receive a null object for the queue id.
                if (OnDataRecieved != null)
                {
                    // сообщаем клиенту, что объект удалён
                    invoker.BeginInvoke(OnDataRecieved, queueId, null);
                }
            }
        }

        /// <summary>
        /// По системному названию операции получение полного названия
        /// операции
        /// </summary>
        /// <param name="operation">Операция</param>
        public string GetOperationName(ISClientOperationsEnum operation)
        {
            // Unknown operations are labelled the same as DataSending.
            string operationName = null;
            switch (operation)
            {
                case ISClientOperationsEnum.RequestData:
                    operationName = "Сбор";
                    break;
                case ISClientOperationsEnum.DataSending:
                    operationName = "Передача";
                    break;
                case ISClientOperationsEnum.GPSRouteRequest:
                    operationName = "Запрос маршрута";
                    break;
                case ISClientOperationsEnum.GPSContourRequest:
                    operationName = "Запрос контура";
                    break;
                case ISClientOperationsEnum.GPSFireAsPointRequest:
                    operationName = "Точка фиксации пожара";
                    break;
                case ISClientOperationsEnum.TestConnection:
                    operationName = "Проверка связи";
                    break;
                case ISClientOperationsEnum.MobileObjectTrackingStart:
                    operationName = "Начало слежения";
                    break;
                case ISClientOperationsEnum.MobileObjectTrackingStop:
                    operationName = "Окончание слежения";
                    break;
                case ISClientOperationsEnum.GPSSettingsUpdate:
                    operationName = "Установка параметров навигации";
                    break;
                case ISClientOperationsEnum.GPSPositionRequest:
                    operationName = "Запрос местоположения";
                    break;
                case ISClientOperationsEnum.MobileObjectWriteRouteStart:
                    operationName = "Начать запись маршрута";
                    break;
                case ISClientOperationsEnum.MobileObjectWriteRouteStop:
                    operationName = "Завершить запись маршрута";
                    break;
                case ISClientOperationsEnum.DataAcception:
                    operationName = "Прием данных";
                    break;
                case ISClientOperationsEnum.ChannelBusyBySystemOperation:
                    operationName = "Системный обмен информацией";
                    break;
                case ISClientOperationsEnum.DataDeleted:
                    operationName = "Удалены данные";
                    break;
                default:
                    operationName = "Передача";
                    break;
            }

            return operationName;
        }

        private void ParseDataObject(object obj, Abonent source)
        {
            Tuple<string, XElement> queueData = null;
            try
            {
                // The as cast turns a wrong argument type into null. The exception thrown next is
                // caught just below, logged, and the method returns without notifying anyone.
                queueData = obj as Tuple<string, XElement>;

                if (queueData == null)
                {
                    throw new InvalidCastException("Ошибка приведения типа. Ожидался 'Tuple<string, XElement>'");
                }
            }
            catch (InvalidCastException exIgnor)
            {
                RC.GetUnsafe<ILog>().Error(exIgnor, true);
                return;
            }

            try
            {
                // The Type attribute names the target type, and the first child element of Data is
                // the serialised object; both are read with the XML character check disabled.
                object objData = XmlSerializationHelper.XmlStr2ObjDataContractSerializer(
                    ResolveDataType(queueData.Item2.Attribute("Type").Value), queueData.Item2.Elements().First().ToStringNoCheckCharacters());

                DataAcepted(queueData.Item1, objData);

                // The sound is played on its own task only after the object is accepted, and only
                // when the setting is on.
                if (linkAdjustmentInfo.PlaySoundWhenRecievedMessage)
                {
                    Task.Factory.StartNew(PlaySound);
                }
            }
            catch (Exception ex)
            {
                RC.GetUnsafe<ILog>().Error(ex, true);
                // Any failure in resolving, deserialising or accepting falls back to reloading by
                // queue id, so subscribers still receive OnDataRecieved.
                DataAcepted(queueData.Item1, null);
            }
        }

        /// <summary>
        /// A type named in a reply is accepted only when it comes from one of these assemblies.
        /// Several listed types may share an assembly, and the set keeps each assembly once.
        /// </summary>
        private static readonly HashSet<System.Reflection.Assembly> DataTypeAssemblies = new HashSet<System.Reflection.Assembly>
        {
            typeof(C_Message).Assembly,
            typeof(Fires).Assembly,
            typeof(Nalet).Assembly,
            typeof(TempData).Assembly,
            typeof(EmergencyInfo).Assembly,
            typeof(EmergencyDistrict).Assembly,
            typeof(EmergencyAffect).Assembly,
            typeof(AvailabilityResources).Assembly,
            typeof(IncomingMessageLog).Assembly,
            typeof(Abonent).Assembly,
            typeof(Queue).Assembly
        };

        /// <summary>
        /// Type.GetType needs an assembly-qualified name for types outside the calling assembly and
        /// mscorlib and returns null otherwise. Any type from a listed assembly passes, not only
        /// the types named above.
        /// </summary>
        private static Type ResolveDataType(string typeName)
        {
            Type type = Type.GetType(typeName);
            if (type == null || !DataTypeAssemblies.Contains(type.Assembly))
            {
                throw new InvalidOperationException(String.Format("Неизвестный тип данных: '{0}'", typeName));
            }
            return type;
        }

        private void ShowTempFireBalloon(TempData tempData)
        {
            // TempData.Data holds a serialised Fires, read with every type of the Fires assembly
            // as known types; the fire is used only for the message text.
            Fires fire = (Fires)XmlSerializationHelper.XmlStr2ObjDataContractSerializer(typeof(Fires), tempData.Data, typeof(Fires).Assembly.GetTypes());

            // The text has the form "Принят пожар {forestry name and
            // space}№{nNumberLes}({nNumber})"; with nNumberLes 15, nNumber 3 and no Leshoz, it
            // reads "Принят пожар №15(3)".
            RC.Get<IEntityMonitor>().Notify(EntityMonitorEvent.Add, new NotificationModel()
            {
                Date = DateTime.Now,
                IsMass = false,
                Level = 2,
                Message = String.Format("Принят пожар {2}№{0}{1}", 
                                            fire.nNumberLes, 
                                            fire.nNumber == null ? "" : String.Format("({0})", fire.nNumber),
                                            fire.Leshoz != null ? String.Format("{0} ", fire.Leshoz.name_lesh) : ""),
                NotificationGroupId = Guid.NewGuid(),
                NotificationId = Guid.NewGuid(),
                UserId = RC.Get<IUser>().Id,
                MetaItem = new PageInfo()
                {
                    Caption = "Пожары (временные данные)",
                    Type = "Priravo.Controls.TempFireControls.TempFiresList, Priravo.Controls",
                    ExtraData = tempData.TempDataId.ToString(),
                    ExtraDescription = "Priravo.Controls.TempFireControls.TempFiresList"
                }
            });
        }

        public void ShowMessageBalloon(Abonent abonent, string message)
        {
            string abNick;

            if (abonent == null)
            {
                abNick = "Неизвестный абонент";
            }
            else
            {
                abNick = String.IsNullOrEmpty(abonent.cNick) ? abonent.cName : abonent.cNick;
                // For a known sender, the chat selection is also set to that abonent, and cVip is
                // parsed as a number, so "00007" becomes 7.
                RC.Get<IChatProperty>().SetAbonentsNumbers(new int[] { Int32.Parse(abonent.cVip) });
            }

            // The notification's action opens the abonent chat form, with the sender's cVip as
            // extra data, or null for an unknown sender.
            PageInfo replyInfo = new PageInfo()
            {
                Caption = "Ответить",
                ID = "Priravo_Controls_MainMenu_Main_AbonentForm_AbonentFormCtr",
                Type = "Priravo.Controls.AbonentControls.AbonentWithChatForm, Priravo.Controls",
                ExtraData = abonent != null ? abonent.cVip : null
            };

            RC.Get<IEntityMonitor>().Notify(EntityMonitorEvent.Add, new NotificationModel()
            {
                Date = DateTime.Now,
                IsMass = false,
                Level = 2,
                Message = String.Format("Сообщение от '{0}':\n{1}", abNick, message),
                NotificationGroupId = Guid.NewGuid(),
                NotificationId = Guid.NewGuid(),
                UserId = RC.Get<IUser>().Id,
                MetaItem = replyInfo
            });
        }

        public void ShowFireBalloon(Fires fire)
        {
            RC.Get<IEntityMonitor>().Notify(EntityMonitorEvent.Add, new NotificationModel()
            {
                Date = DateTime.Now,
                IsMass = false,
                Level = 2,
                Message = String.Format("Принят пожар {2}№{0}{1}", 
                                            fire.nNumberLes, 
                                            fire.nNumber == null ? "" : String.Format("({0})", fire.nNumber),
                                            fire.Leshoz != null ? String.Format("{0} ", fire.Leshoz.name_lesh) : ""),
                NotificationGroupId = Guid.NewGuid(),
                NotificationId = Guid.NewGuid(),
                UserId = RC.Get<IUser>().Id,
                MetaItem = new PageInfo()
                {
                    Caption = "Открыть карточку пожара",
                    Type = "Priravo.Controls.FireControls.FireCard, Priravo.Controls",
                    ExtraData = fire.id
                }
            });

            // A second notification follows when the fire's first NaletWork record carries a
            // Nalet.
            Nalet nalet = fire.NaletWork.If(i => i.Count > 0).With(w => w[0]).With(w => w.Nalet);
            if (nalet != null)
            {
                string sAlo = string.Empty;
                // The suffix collects the ALO short name and then the request number. With
                // alo_sokr "A1" and cZayavka "77" it is ", A1, № заявки 77"; with no ALO it is ",
                // № заявки 77".
                sAlo = (nalet.ALO != null) ? ", " + nalet.ALO.alo_sokr : "";
                sAlo = (!String.IsNullOrWhiteSpace(nalet.cZayavka))
                           ? String.Format("{0}, № заявки {1}", sAlo, nalet.cZayavka)
                           : sAlo;

                RC.Get<IEntityMonitor>().Notify(EntityMonitorEvent.Add, new NotificationModel()
                {
                    Date = DateTime.Now,
                    IsMass = false,
                    Level = 2,
                    Message = String.Format("Принят налет {0}{1}", (nalet.dPolet.HasValue)
                                                                 ? "за " + nalet.dPolet.Value.ToString("dd.MM.yyyy")
                                                                 : "", sAlo),
                    NotificationGroupId = Guid.NewGuid(),
                    NotificationId = Guid.NewGuid(),
                    UserId = RC.Get<IUser>().Id,
                    MetaItem = new PageInfo()
                    {
                        Caption = "Открыть карточку налета",
                        Type = "Priravo.Controls.NaletControls.Card.NaletCard, Priravo.Controls",
                        ExtraData = nalet.id
                    }
                });
            }
        }

        public void ShowNaletBalloon(Nalet nalet)
        {
            string sAlo = string.Empty;
            sAlo = (nalet.ALO != null) ? ", " + nalet.ALO.alo_sokr : "";
            sAlo = (!String.IsNullOrWhiteSpace(nalet.cZayavka))
                       ? String.Format("{0}, № заявки {1}", sAlo, nalet.cZayavka)
                       : sAlo;

            RC.Get<IEntityMonitor>().Notify(EntityMonitorEvent.Add, new NotificationModel()
            {
                Date = DateTime.Now,
                IsMass = false,
                Level = 2,
                Message = String.Format("Принят налет {0}{1}", (nalet.dPolet.HasValue)
                                                             ? "за " + nalet.dPolet.Value.ToString("dd.MM.yyyy")
                                                             : "", sAlo),
                NotificationGroupId = Guid.NewGuid(),
                NotificationId = Guid.NewGuid(),
                UserId = RC.Get<IUser>().Id,
                MetaItem = new PageInfo()
                {
                    Caption = "Открыть карточку налета",
                    Type = "Priravo.Controls.NaletControls.Card.NaletCard, Priravo.Controls",
                    ExtraData = nalet.id
                }
            });

            // This mirrors ShowFireBalloon: a fire linked through the first NaletWork record gets
            // its own notification after the nalet one.
            Fires fire = nalet.NaletWork.If(i => i.Count > 0).With(w => w[0]).With(w => w.Fires);
            if (fire != null)
            {
                RC.Get<IEntityMonitor>().Notify(EntityMonitorEvent.Add, new NotificationModel()
                {
                    Date = DateTime.Now,
                    IsMass = false,
                    Level = 2,
                    Message = String.Format("Принят пожар {2}№{0}{1}", 
                                            fire.nNumberLes, 
                                            fire.nNumber == null ? "" : String.Format("({0})", fire.nNumber),
                                            fire.Leshoz != null ? String.Format("{0} ", fire.Leshoz.name_lesh) : ""),
                    NotificationGroupId = Guid.NewGuid(),
                    NotificationId = Guid.NewGuid(),
                    UserId = RC.Get<IUser>().Id,
                    MetaItem = new PageInfo()
                    {
                        Caption = "Открыть карточку пожара",
                        Type = "Priravo.Controls.FireControls.FireCard, Priravo.Controls",
                        ExtraData = fire.id
                    }
                });
            }
        }

        public void ShowEmergencyInfoBalloon(EmergencyInfo emergencyInfo)
        {
            // The caption is the first ten characters of the begin date formatted with the current
            // culture; a null BeginDate uses DateTime's default value.
            RC.Get<IEntityMonitor>().Notify(EntityMonitorEvent.Add, new NotificationModel
            {
                Date = DateTime.Now,
                IsMass = false,
                Level = 2,
                Message = "Принят режим ЧС от",
                NotificationGroupId = Guid.NewGuid(),
                NotificationId = Guid.NewGuid(),
                UserId = RC.Get<IUser>().Id,
                Action = new ActionUnit("openEditor", "editor.EmergencyInfoCard", new Dictionary<string, object>
                {
                    { "data", emergencyInfo.EmergencyInfoId },
                    { "caption", string.Format("{0}", emergencyInfo.BeginDate.GetValueOrDefault().Date).Substring(0, 10) }
                })
            });
        }

        public void ShowAvailabilityResourcesBalloon(AvailabilityResources availabilityResources)
        {
            // The action opens the resources card by id; as for emergencies, the caption is the
            // first ten characters of the formatted date.
            RC.Get<IEntityMonitor>().Notify(EntityMonitorEvent.Add, new NotificationModel
            {
                Date = DateTime.Now,
                IsMass = false,
                Level = 2,
                Message = String.Format("Принята информация о готовности сил и средств пожаротушения от"),
                NotificationGroupId = Guid.NewGuid(),
                NotificationId = Guid.NewGuid(),
                UserId = RC.Get<IUser>().Id,
                Action = new ActionUnit("openEditor", "editor.AvailabilityResourcesCard", new Dictionary<string, object>
                {
                    { "data", availabilityResources.AvailabilityResourcesId },
                    { "caption", string.Format("{0}", availabilityResources.Date.Date).Substring(0, 10) }
                })
            });
        }

        public void ShowIncomingMessageLogBalloon(IncomingMessageLog incomingMessageLog)
        {
            // Here the caption is the full formatted Date, not cut to ten characters.
            RC.Get<IEntityMonitor>().Notify(EntityMonitorEvent.Add, new NotificationModel
            {
                Date = DateTime.Now,
                IsMass = false,
                Level = 2,
                Message = String.Format("Принято обращение граждан от"),
                NotificationGroupId = Guid.NewGuid(),
                NotificationId = Guid.NewGuid(),
                UserId = RC.Get<IUser>().Id,
                Action = new ActionUnit("openEditor", "editor.IncomingMessage", new Dictionary<string, object>
                {
                    { "data", incomingMessageLog.IncomingMessageLogId },
                    { "caption", string.Format("{0}", incomingMessageLog.Date) }
                })
            });
        }

        public void ShowItkOsPackedStatusReceivedMessageLogBalloon(string fireHazardXml)
        {
            // Guid.Parse throws on a malformed value; from Update that exception is caught and
            // logged.
            Guid fhId = Guid.Parse(fireHazardXml);
            IClientContext yasenEntities = RC.GetContext<YasenOldEntities>();
            // The empty Guid is skipped, with no database change and no notification.
            if (yasenEntities != null && fhId != Guid.Empty)
            {
                FireHazard fh = yasenEntities.GetList<FireHazard>(x => x.Where(q => q.Id == fhId)).FirstOrDefault();
                if (fh != null)
                {
                    // The hazard is marked as acknowledged and saved before the refresh, so
                    // listeners reload the updated flag.
                    fh.IsItkOsGotMessage = true;
                    yasenEntities.SaveObject(fh);
                    RC.Get<IEntityMonitor>().Notify(EntityMonitorEvent.Refresh, fh);
                }

                RC.Get<IEntityMonitor>().Notify(EntityMonitorEvent.Add, new NotificationModel
                {
                    Date = DateTime.Now,
                    IsMass = false,
                    Level = 2,
                    Message = String.Format("Принято сообщение от ИТК ОС о получении ПОО: {0}", fh.ToShortName()),
                    NotificationGroupId = Guid.NewGuid(),
                    NotificationId = Guid.NewGuid(),
                    UserId = RC.Get<IUser>().Id
                });
            }
        }

        private void PlaySound()
        {
            if (soundNowPlay)
            {
                return;
            }

            soundNowPlay = true;
            // Only this fixed path is tried; without that file nothing plays, but the pause below
            // still happens.
            if (System.IO.File.Exists("C:/WINDOWS/Media/notify.wav"))
            {
                mFile.SoundLocation = "C:/WINDOWS/Media/notify.wav";
                // PlaySync blocks the worker task until the sound ends, which keeps the flag set
                // for the whole playback.
                mFile.PlaySync();
            }

            // After playback, calls within another 300 ms are still dropped.
            Thread.Sleep(300);
            soundNowPlay = false;
        }

        #endregion

        /// <summary>
        /// открыть окно для работы с абонентами для отсылки сообщений
        /// </summary>
        public void ShowAbonentForm()
        {
            try
            {
                PageInfo info = new PageInfo()
                {
                    Caption = "Абоненты",
                    ID = "Priravo_Controls_MainMenu_Main_AbonentForm_AbonentFormCtr",
                    Type = "Priravo.Controls.AbonentControls.AbonentWithChatForm, Priravo.Controls"
                };

                // An open form is activated rather than opened again, so at most one abonent form
                // is open at a time.
                if (RC.Get<IUIPageManager>().Find(info) == null)
                {
                    RC.Get<IUIPageManager>().Open(info);
                }
                else
                {
                    RC.Get<IUIPageManager>().Find(info).Activate();
                }

                // A fresh ChatProperty is registered on every call, replacing any abonent
                // selection stored by earlier notifications or chat openings.
                RC.Register<IChatProperty>(new ChatProperty());
            }
            catch (UIException) { throw; }
            catch (TorsalinException ex) { throw new UIException("Ошибка создания формы абонентов.", ex); }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
                throw new UIException("Ошибка создания формы абонентов.", ex);
            }

            try
            {
                // Asks the linking client to check for unread messages; a failure here is only
                // logged and does not undo the opened form.
                RC.GetUnsafe<ILinkingClient>().CheckUnreadMessages();
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
                //Если не удалось, то нормально ответит при следующем запросе, поэтому ексепшен сильно не глушим
            }
        }

        public void CloseAbonentForm()
        {
            try
            {
                PageInfo info = new PageInfo()
                {
                    Caption = "Абоненты",
                    ID = "Priravo_Controls_MainMenu_Main_AbonentForm_AbonentFormCtr",
                    Type = "Priravo.Controls.AbonentControls.AbonentWithChatForm, Priravo.Controls"
                };

                // Closes the form only if it is open, so calling this with no form open does
                // nothing.
                IUIPage page = RC.Get<IUIPageManager>().Find(info);
                if (page != null)
                {
                    RC.Get<IUIPageManager>().Close(info);
                }
            }
            catch (UIException) { throw; }
            catch (TorsalinException ex) { throw new UIException("Ошибка закрытия формы абонентов.", ex); }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
                throw new UIException("Ошибка закрытия формы абонентов.", ex);
            }
        }

        /// <summary>
        /// вызывается, когда подключились к агенту обмена информацией. 
        /// Происходит при старте системы, и в дальнейшем, когда восстанавливается 
        /// связь с агентом 
        /// </summary>
        public void LinkingClientConnected()
        {
            try
            {
                // The event is raised directly on the caller's thread, and handler exceptions are
                // logged rather than thrown.
                if (OnLinkingClientConnected != null)
                {
                    OnLinkingClientConnected();
                }
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
            }
        }

        /// <summary>
        /// Начало операции на определённом канале
        /// </summary>
        public void OperationStarted(ISClientOperationsEnum operation, int channelId)
        {
            if (OnOperationBegin != null)
            {
                // Posted asynchronously with the channel id as a string; the dispatcher must be
                // set, which the constructor ensures in NewPriravo mode.
                invoker.BeginInvoke(OnOperationBegin, operation, channelId.ToString());
            }
        }

        /// <summary>
        /// Операции на определённом канале закончилась
        /// </summary>
        public void OperationEnded(ISClientOperationsEnum operation, int channelId)
        {
            if (OnOperationEnd != null)
            {
                invoker.BeginInvoke(OnOperationEnd, operation, channelId.ToString());
            }
        }

        /// <summary>
        /// В некоторых случаях при передачи данных пришлось завершить операцию по
        /// передаче досрочно из-за ошибки или какого-нибудь другого исключительного 
        /// случая, из-за чего необходимо разблокировать элементы интерфейса пользователя 
        /// до начала очередного вызова метода OperationEnded.
        /// </summary>
        public void OperationFailed(ISClientOperationsEnum operation, int channelId)
        {
            if (OnOperationError != null)
            {
                // Posted in the same way as OnOperationBegin and OnOperationEnd; a SendingFail
                // reply reaches here before its progress task is removed.
                invoker.BeginInvoke(OnOperationError, operation, channelId.ToString());
            }
        }

        /// <summary>
        /// Открыть окно для работы с абонентами для разговора с ними и отправки сообщений
        /// </summary>
        public void OpenChatForm(int[] abonentNumbers, string recievedQid)
        {
            try
            {
                PageInfo info = new PageInfo()
                {
                    Caption = "Абоненты",
                    ID = "Priravo_Controls_MainMenu_Main_AbonentForm_AbonentFormCtr",
                    Type = "Priravo.Controls.AbonentControls.AbonentWithChatForm, Priravo.Controls"
                };

                // The abonent numbers are stored before the form opens, so a newly created form
                // can read them, and an already open form is told through Activated.
                RC.Get<IChatProperty>().SetAbonentsNumbers(abonentNumbers);

                if (RC.Get<IUIPageManager>().Find(info) == null)
                {
                    RC.Get<IUIPageManager>().Open(info);
                }
                else
                {
                    RC.Get<IUIPageManager>().Find(info).PageContent.Activated();
                }
            }
            catch (UIException) { throw; }
            catch (TorsalinException ex) { throw new UIException("Ошибка создания формы разговора.", ex); }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
                throw new UIException("Ошибка создания формы разговора.", ex);
            }
        }

        /// <summary>
        /// Отправить все данные по определенному абоненту
        /// </summary>
        public void SendAllData(int[] abonentNumber)
        {
            try
            {
                // Numbers are padded to five digits; for example, [7, 120] is sent as ["00007",
                // "00120"].
                RC.Get<ILinkingClient>().SendByAbonent(abonentNumber.Select(x => x.ToString("00000")).ToArray());
            }
            catch (UIException) { throw; }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
                throw new UIException("Нераспознанная ошибка при отправке данных. Подробности в лог-файле.", ex);
            }
        }

        /// <summary>
        /// Вдруг кто-то удалил определенного абонента из базы данных или добавил
        /// какого-то абонента.
        /// В этих случаях нужно перечитывать список абонентов.
        /// </summary>
        public void RaiseAbonentListChanged()
        {
            // The event is raised before the cache is reloaded, so handlers that read the cache at
            // once still see the previous list.
            if (AbonentListChanged != null)
            {
                AbonentListChanged();
            }
            var lid = RC.Get<ILinkingClient>().LoginNumber;
            // The cache is replaced with the abonents linked to this login through
            // ServerLoginAbonent records.
            abonentsCache = RC.GetContext<Abonent>().GetList<Abonent>(q => q.Where(x => x.ServerLoginAbonent.Any(a => a.cServerLoginID == lid)));
        }

        /// <summary>
        /// Скрыть определенных абонентов
        /// </summary>
        public void HideAbonents(int[] selected)
        {
            try
            {
                // Abonents are hidden by clearing lState on each matching ServerLoginAbonent and
                // saving it one by one; any exception is discarded, so the caller gets no failure
                // signal.
                var selString = selected.Select(x => x.ToString("00000")).ToList();
                IClientContext cc = RC.GetContext<LinkingEntities>();
                cc.GetList<ServerLoginAbonent>(q => q.Where(x => selString.Contains(x.Abonent.cVip))).ToList().ForEach(x =>
                                                                                                                           {
                                                                                                                               x.lState = false;
                                                                                                                               cc.SaveObject(x);
                                                                                                                           });
            }
            catch { }
        }

        #region IPriravoMrssageProcess implementations

        public object MsgBoxWarning(string text)
        {
            // Returns the MessageBoxResult boxed as object, so callers must cast it to compare.
            return MessageBox.Show(text);
        }

        public void ConnectIAS()
        {
            try
            {
                // Settings are loaded before connecting so the linking client uses the latest
                // stored values.
                ReloadSettings();
                RC.Get<ILinkingClient>().Connect();
                // A queue maker for the current user is registered after the connection is made.
                RC.Register<IQueueMaker>(new QueueRecordMakerCC(RC.Get<IUser>().Id.ToString()));

                // When an association is registered, the client is switched to the abonent with
                // its number if the ids differ; an unknown number throws UIException, which the
                // catch below turns into the warning box.
                if (RC.IsRegistered<IPriravoAssociation>())
                {
                    string abNumber = RC.Get<IPriravoAssociation>().AbonentNumber;
                    Abonent abCur = RC.GetContext<LinkingEntities>().GetList<Abonent>(q => q.Where(x => x.cVip == abNumber)).FirstOrDefault();
                    if (abCur != null)
                    {
                        if (abCur.id != RC.Get<ILinkingClient>().AbonentId)
                        {
                            RC.Get<ILinkingClient>().ForceAuthenticateAs(abCur.id);
                        }
                    }
                    else
                    {
                        throw new UIException($"Ошибка получения абонента с vip='{abNumber}'");
                    }
                }

                // The abonent cache is filled last, after a successful connection; received-data
                // and sending replies need it for their lookups.
                RaiseAbonentListChanged();
            }
            catch (UIException ex)
            {
                // All three catches show the same warning and log the error; nothing is rethrown,
                // so callers cannot tell from the return that connecting failed.
                MessageBox.Show("Не удалось подключиться к службе IAS.\n\nВозможно она не запущена или указаны неправильные настройки подключения", "Ошибка подключения к серверу", MessageBoxButton.OK, MessageBoxImage.Warning);
                RC.Get<ILog>().Error(ex, true);
            }
            catch (TorsalinException ex)
            {
                MessageBox.Show("Не удалось подключиться к службе IAS.\n\nВозможно она не запущена или указаны неправильные настройки подключения", "Ошибка подключения к серверу", MessageBoxButton.OK, MessageBoxImage.Warning);
                RC.Get<ILog>().Error(ex, true);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Не удалось подключиться к службе IAS.\n\nВозможно она не запущена или указаны неправильные настройки подключения", "Ошибка подключения к серверу", MessageBoxButton.OK, MessageBoxImage.Warning);
                RC.Get<ILog>().Error(ex, true);
            }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// With true, the subscriptions are released; with false, the sound player is disposed.
        /// </summary>
        private void Dispose(bool isOnlyManaged)
        {
            if (!isOnlyManaged)
            {
                // Очищаем неуправляемые объекты.
                if (mFile != null)
                {
                    mFile.Dispose();
                }
            }
            else
            {
                // Очищаем управляемые объекты.
                UnSubscribe();
            }
        }

        public void Dispose()
        {
            // The public Dispose takes the managed branch, which calls UnSubscribe.
            Dispose(true);
            // В неуправляемом объекте нет финализатора, поэтому необходимости
            // вызывать GC.SuppressFinalize.
            System.GC.SuppressFinalize(this);
        }

        #endregion IDisposable Members
    }
}
