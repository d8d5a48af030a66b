/*
 * Carries linking messages between this server and remote abonents over WCF, both as a published
 * endpoint that remote peers call and as a client that calls theirs. Incoming RecieveData and Ping
 * calls record the caller's session in passiveConnections through CheckContextIn, then put
 * received payloads on the BranchToWriteData branch of MServ. A background worker takes outgoing
 * messages from BranchToReadData and queues each one on a per-destination WcfDataChannelThread.
 * SendData delivers a message by trying inbound callback sessions first, then outgoing clients in
 * activeConnections, and finally opening a new client with MakeRemoteConnection. A timer pings
 * every route in the pings list and drops inbound sessions whose last recorded Ping event is too
 * old. InitializeService must run before StartService, because every other method writes to the
 * logger it creates.
 */
using Priravo.Common.Linking.Interfaces;
using Priravo.Common.Linking.Model;
using Priravo.Server.Linking.Channels.WcfTcpChannel.Reference;
using Priravo.Server.Linking.Interfaces;
using Priravo.Server.Linking.Model;
using Priravo.Server.Linking.Services;
using Data.Linking.Model.Old;
using Torsalin.Common.WCF;
using Torsalin.ReferenceCollector;
using Torsalin.Server;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using Data.Linking.Model;
using Torsalin.Server.Services.Queue;
using Torsalin.Common.Querying;
using Priravo.Server.Linking.Utility;
using Message = Torsalin.Common.Querying.Message;
using System.Xml.Linq;
using System.Xml.Serialization;
using System.ComponentModel;
using Torsalin.Common.Logging;
using Torsalin.Common;
using Priravo.Common;

namespace Priravo.Server.Linking.Channels.WcfTcpChannel
{
    /// <summary>
    /// WCF calls the static GetKnownTypes method named here to learn extra payload types. A single
    /// instance serves every call, and Reentrant concurrency lets remote callbacks re-enter it
    /// while it is making its own outgoing calls.
    /// </summary>
    [ServiceKnownType("GetKnownTypes")]
    [ServiceBehavior(ConcurrencyMode = ConcurrencyMode.Reentrant, InstanceContextMode = InstanceContextMode.Single)]
    public class WcfTcpChannelService  : ServiceBasis, IWcfDataReciever, IWcfDataRecieverCallback, ILinkingChannel, IDisposable
    {
        private Logger log;
        private WcfChannelAbonentStateSender stateSender;

        public string ServiceHostName { get; set; }
        public string BranchToWriteData { get; set; }
        public string BranchToReadData { get; set; }
        public string BindingName { get; set; }
        public string BehaviorName { get; set; }
        public string AddressName { get; set; }
        public string LogExchange { get; set; }
        public string WcfRoot { get; set; }
        /// <summary>
        /// Returns the live dictionary itself rather than a snapshot, so readers see every change
        /// that SendData, MakeRemoteConnection and RemoveConnection make to it.
        /// </summary>
        public Dictionary<WcfDataRecieverClient, int> ActiveConnections { get { return activeConnections; } }
        public string LinkingContextName { get; set; }
        private IServiceHostManager _hostManager = null;
        /// <summary>
        /// Maps the OperationContext of an incoming call to the abonent number that arrived on it.
        /// SendData uses these sessions as callback channels to reach an abonent without opening a
        /// connection.
        /// </summary>
        private Dictionary<OperationContext, int> passiveConnections = new Dictionary<OperationContext, int>();
        /// <summary>
        /// Maps each outgoing client opened by MakeRemoteConnection to the abonent number it
        /// actually connects to, which can be a retranslator rather than the final destination.
        /// </summary>
        private Dictionary<WcfDataRecieverClient, int> activeConnections = new Dictionary<WcfDataRecieverClient, int>();
        /// <summary>
        /// Source/destination pairs to ping on every timer tick. Only the refresh and startPings
        /// methods fill it.
        /// </summary>
        private List<ActiveConnectionInfo<WcfDataRecieverClient>> pings = new List<ActiveConnectionInfo<WcfDataRecieverClient>>();
        /// <summary>
        /// Timer period in milliseconds. pingTimerCallback also derives the staleness limit for
        /// inbound sessions from it.
        /// </summary>
        private const int pingInterval = 60000;

        private IMService MServ = null;

        private BackgroundWorker thread = null;
        private System.Threading.Timer pingTimer = null;
        /// <summary>
        /// One send thread per TotalDestintaion, created on demand by thread_DoWork and disposed in
        /// Dispose.
        /// </summary>
        private Dictionary<int, WcfDataChannelThread> channels = new Dictionary<int, WcfDataChannelThread>();
        /// <summary>
        /// Clients still being opened, keyed by the real destination, so a concurrent request for
        /// the same destination gets the client that is already being opened instead of starting
        /// another.
        /// </summary>
        private Dictionary<int, WcfDataRecieverClient> nowConnecting = new Dictionary<int, WcfDataRecieverClient>();

        public WcfTcpChannelService()
            : base()
        {

        }

        /// <summary>
        /// Builds the LinkingEntities context from the context data service registered under
        /// LinkingContextName, which StartService requires to be set.
        /// </summary>
        internal Data.Linking.Model.Old.LinkingEntities CreateContext()
        {
            return RC.Get<Torsalin.Server.Services.Context.IContextDataService>(LinkingContextName).EfContextFactory.GetContext<LinkingEntities>();
        }

        /// <summary>
        /// Opens an outgoing client toward the abonent that the routing provider returns for this
        /// pair and checks it with a Ping. Only after that Ping succeeds does it store the client
        /// in activeConnections and mark Dest online. The nowConnecting entry is removed on every
        /// path, and a partly built client is closed, or aborted if faulted, before the error
        /// leaves the method.
        /// </summary>
        private WcfDataRecieverClient MakeRemoteConnection(int Source, int Dest)
        {
            WcfDataRecieverClient client = null;
            int realDest = 0;
            try
            {
                lock (nowConnecting)
                {
                    // The connection goes to realDest rather than Dest, and every later lookup in
                    // this method uses realDest.
                    realDest = RC.Get<IRoutingInfoProvider>().GetAbonentRetranslator(Source, Dest);
                    if (nowConnecting.ContainsKey(realDest))
                        return nowConnecting[realDest];
                    // An empty or null address for realDest on this ChannelId stops the method
                    // with ChannelIsNotConfigured, before any client is created.
                    String abonIp = RC.Get<IAbonentChannelManager>().GetAbonentChannelInfo(realDest, ChannelId);

                    log.Info(String.Format("Открываем подключение Source:{0} Dest:{1} IP:{2} (realDest={3}, channelId={4})", Source, Dest, abonIp, realDest, ChannelId));
                    if (String.IsNullOrEmpty(abonIp))
                        throw new LinkingTransferException(TorsalinRawTicketResultFull.ChannelIsNotConfigured);
                    InstanceContext ctx = new InstanceContext(this);
                    EndpointAddress endpoint = new EndpointAddress(String.Format(WcfRoot, abonIp) + "/" + AddressName + "/" + AddressName);
                    System.ServiceModel.Channels.Binding binding = null;

                    // Any root beginning with "http", including "https", takes this branch. A
                    // "wshttp" root does not match this test, so it falls through to the next one.
                    if (WcfRoot.StartsWith("http"))
                    {
                        var b = new BasicHttpBinding();
                        b.Security.Mode = BasicHttpSecurityMode.None;
                        b.Security.Message.ClientCredentialType = BasicHttpMessageCredentialType.UserName;
                        b.MaxReceivedMessageSize = 20971520;
                        b.ReaderQuotas.MaxArrayLength = 20971520;
                        b.ReaderQuotas.MaxBytesPerRead = 20971520;
                        b.ReaderQuotas.MaxDepth = 20971520;
                        b.ReaderQuotas.MaxStringContentLength = 20971520;
                        b.ReaderQuotas.MaxNameTableCharCount = 20971520;

                        binding = b;
                    }

                    else if (WcfRoot.StartsWith("wshttp"))
                    {
                        // A "wshttp" root is only a marker: the prefix is swapped back to "http"
                        // to build the real address, and a duplex HTTP binding is used so that
                        // callbacks can come back to this instance.
                        endpoint = new EndpointAddress(String.Format(WcfRoot.Replace("wshttp", "http"), abonIp) + "/" + AddressName + "/" + AddressName);
                        var b = new WSDualHttpBinding();
                        b.Security.Mode = WSDualHttpSecurityMode.None;
                        b.Security.Message.ClientCredentialType = MessageCredentialType.None;
                        b.MaxReceivedMessageSize = 20971520;
                        b.ReaderQuotas.MaxArrayLength = 20971520;
                        b.ReaderQuotas.MaxBytesPerRead = 20971520;
                        b.ReaderQuotas.MaxDepth = 20971520;
                        b.ReaderQuotas.MaxStringContentLength = 20971520;
                        b.ReaderQuotas.MaxNameTableCharCount = 20971520;

                        binding = b;
                    }
                    else
                    {
                        // Every other root, including the default net.tcp one, gets a TCP binding
                        // with security turned off.
                        var b = new NetTcpBinding();

                        b.Security.Mode = SecurityMode.None;
                        b.Security.Message.ClientCredentialType = MessageCredentialType.None;
                        b.MaxReceivedMessageSize = 20971520;
                        b.ReaderQuotas.MaxArrayLength = 20971520;
                        b.ReaderQuotas.MaxBytesPerRead = 20971520;
                        b.ReaderQuotas.MaxDepth = 20971520;
                        b.ReaderQuotas.MaxStringContentLength = 20971520;
                        b.ReaderQuotas.MaxNameTableCharCount = 20971520;
                        binding = b;
                    }
                    // Five-minute send and receive timeouts apply to all three binding kinds.
                    binding.SendTimeout = new TimeSpan(0, 5, 0);
                    binding.ReceiveTimeout = new TimeSpan(0, 5, 0);
                    // The InstanceContext wraps this service, so callbacks that the remote side
                    // sends over this client are handled by this same instance.
                    client = new WcfDataRecieverClient(ctx, binding, endpoint);
                    bool shouldLog = false;
                    // Only a value that bool.TryParse reads as true turns on the message file
                    // inspector. A null, empty or unparsable LogExchange leaves it off.
                    if (bool.TryParse(LogExchange, out shouldLog))
                        if (shouldLog)
                            client.ChannelFactory.Endpoint.Behaviors.Add(new MessageFileInspectionAttribute());

                    // The client is registered before the lock is released, while the Ping below
                    // runs outside the lock so a slow peer does not hold up connections to other
                    // destinations.
                    nowConnecting[realDest] = client;
                }
                // This Ping is the first real call on the channel. If it fails, the general catch
                // wraps the error as CouldNotToConnectToRemoteAbonent.
                client.Ping(Source, Dest);

                // The client is keyed to realDest, but the abonent reported online is Dest.
                activeConnections[client] = realDest;
                RC.Get<ServerAbonentStateManager>().AbonentOnline(Dest, ChannelId);
                stateSender.PostAbonentsOnline();
                lock (nowConnecting)
                {
                    nowConnecting.Remove(realDest);
                }
                return client;
            }
            catch (LinkingTransferException)
            {
                lock (nowConnecting)
                {
                    nowConnecting.Remove(realDest);
                }
                if (client != null)
                    if (client.State != CommunicationState.Faulted)
                        client.Close();
                    else if (client.State == CommunicationState.Faulted)
                        client.Abort();
                throw;
            }
            catch (Exception ex)
            {
                lock (nowConnecting)
                {
                    nowConnecting.Remove(realDest);
                }
                if (client != null)
                    if (client.State != CommunicationState.Faulted)
                        client.Close();
                    else if (client.State == CommunicationState.Faulted)
                        client.Abort();
                // Any other failure, including a failed Ping, reaches the caller as
                // CouldNotToConnectToRemoteAbonent with the original exception inside it.
                throw new LinkingTransferException(TorsalinRawTicketResultFull.CouldNotToConnectToRemoteAbonent, ex);
            }
            finally
            {
            }
        }      

        /// <summary>
        /// Records which inbound session carries the abonent source, records a Ping statistic event
        /// for it and marks it online. If an outgoing connection to source already exists, the
        /// method returns at once and none of this happens.
        /// </summary>
        private void CheckContextIn(int source)
        {
            lock (((ICollection)activeConnections).SyncRoot)
            {
                lock (((ICollection)pings).SyncRoot)
                {
                    if (activeConnections.Any(x => x.Value == source))
                        return;
                }
            }

            // Three cases follow. If another session already holds source, every entry for source
            // is removed and the current context takes it. If the current session is bound to a
            // different abonent, entries for source are removed when there are more than one, or
            // the current context is added when there are none. If the current session has no
            // entry at all, it is registered.
            lock (((ICollection)passiveConnections).SyncRoot)
            {
                //Грохаем все льготные контексты этого абонента, которые принадлежат другим соединениям
                if (passiveConnections.FirstOrDefault(x => x.Key.SessionId != OperationContext.Current.SessionId && x.Value == source).Key != null)
                {
                    lock (((ICollection)passiveConnections).SyncRoot)
                    {
                        var conns = passiveConnections.Where(x => x.Value == source).ToList();
                        conns.ForEach(x => RemoveConnection(x.Key, false));
                    }
                    passiveConnections[OperationContext.Current] = source;
                }

                //Если у такого соединения абонента нету, а у текущего соединения есть - перепривязываем
                else if (passiveConnections.FirstOrDefault(x => x.Key.SessionId == OperationContext.Current.SessionId && x.Value != source).Key != null)
                {
                    //Почему у текущего контекста оказалось несколько абонентов? Это ненормально.
                    int i = passiveConnections.Count(x => x.Value == source);

                    if (i > 1)
                    {
                        lock (((ICollection)passiveConnections).SyncRoot)
                        {
                            var conns = passiveConnections.Where(x => x.Value == source).ToList();
                            conns.ForEach(x => RemoveConnection(x.Key, false));
                        }
                    }

                    else if (i == 0)
                        passiveConnections[OperationContext.Current] = source;
                }

                //Если у такого соединения абонента нет, и у текущего - нет, то регистрируем
                else if (passiveConnections.FirstOrDefault(x => x.Key.SessionId == OperationContext.Current.SessionId).Key == null)
                    passiveConnections[OperationContext.Current] = source;
            }

            // The time of this Ping event is read back by pingTimerCallback with DateTime.Parse to
            // decide when the inbound session has gone stale.
            RC.Get<Torsalin.Interfaces.Statistic.IStatistic>().RegisterEvent("Abonent", source.ToString(), "Ping", DateTime.Now.ToString());

            // The online state is read before it is set, so PostAbonentsOnline is sent only when
            // the abonent was not already online.
            bool isEverConnected = RC.Get<ServerAbonentStateManager>().IsAbonentOnline(source);
            RC.Get<ServerAbonentStateManager>().AbonentOnline(source, ChannelId);
            if (!isEverConnected)
                stateSender.PostAbonentsOnline();
        }

        #region IWcfDataReciever Members

        /// <summary>
        /// Accepts a message pushed by a remote peer. The sender's liveness is refreshed through
        /// RoutedBy before the message is validated, so even rejected messages keep the session
        /// alive.
        /// </summary>
        public void RecieveData(TorsalinRawMessage raw)
        {
            log.Info(String.Format("Получены данные по WcfDataTransfer Source:{0} Destination:{1} RoutedBy:{2} Key:{3} DataObject:{4}", raw.OriginalSource, raw.TotalDestintaion, raw.RoutedBy, raw.Key, raw.DataObject));
            CheckContextIn(raw.RoutedBy);
            // A zero source or destination, or a null payload, drops the message with only a
            // warning, and the caller sees no error.
            if (raw.OriginalSource == 0)
            {
                log.Warning("raw message OriginalSource is null!");
                return;
            }
            if (raw.TotalDestintaion == 0)
            {
                log.Warning("raw message TotalDestintaion is null!");
                return;
            }
            if (raw.DataObject == null)
            {
                log.Warning(String.Format("raw message Data is null! Source: {0} Destination: {1}", raw.OriginalSource, raw.TotalDestintaion));
                return;
            }

            // Marks the message as having arrived on this channel before it is passed on.
            raw.Channel = this;

            // Tickets are answers themselves, so only non-ticket messages ask for a ticket answer.
            if (raw.DataObject is TorsalinRawTicket)
            {
                raw.NeedTicketAnswer = false;
            }
            else
                raw.NeedTicketAnswer = true;

            // Node info is consumed here: the remote node's list of online abonents goes to
            // FindOfflines, and the message is not put on any branch.
            if (raw.DataObject is TorsalinRawNodeInfo)
            {
                TorsalinRawNodeInfo nodeinfo = raw.DataObject as TorsalinRawNodeInfo;
                ServerAbonentStateManager sasm = RC.Get<ServerAbonentStateManager>();
                sasm.FindOfflines(nodeinfo.NodeAbonent, ChannelId, nodeinfo.OnlineAbonents);
            }
            else
            {
                // Every payload except a ticket is deserialized into its OriginalType by the first
                // type in SupportedSerializers, which is IDataMaterializer, resolved and called
                // dynamically. Tickets go onto the branch as they arrived.
                if (!(raw.DataObject is TorsalinRawTicket))
                    raw.DataObject = ((dynamic)RC.Get(SupportedSerializers.First())).Deserialize(raw.DataObject, raw.OriginalType);
                MServ.Put(BranchToWriteData, raw);
            }
        }

        /// <summary>
        /// Handles a keep-alive from a remote peer. It logs the caller's address when the transport
        /// supplies one.
        /// </summary>
        public void Ping(int Source, int Dest)
        {
            try
            {
                OperationContext context = OperationContext.Current;
                System.ServiceModel.Channels.MessageProperties prop = context.IncomingMessageProperties;
                System.ServiceModel.Channels.RemoteEndpointMessageProperty endpoint = prop[System.ServiceModel.Channels.RemoteEndpointMessageProperty.Name] as System.ServiceModel.Channels.RemoteEndpointMessageProperty;

                if (endpoint != null)
                    log.Info(String.Format("Получен сигнал (ping) от абонента \"{0}\" c ip: {1}", Source, endpoint.Address));
            }
            catch (Exception ex)
            {
                // A failure to read the caller's address is only logged, so CheckContextIn below
                // still runs for every Ping.
                log.Error("Ошибка при получения IP абонента", ex);
            }

            CheckContextIn(Source);
        }

        // The contract also offers each operation in the begin/end form; on this side they run the
        // same operations above.
        public IAsyncResult BeginRecieveData(TorsalinRawMessage message, AsyncCallback callback, object asyncState)
        {
            return ((Action<TorsalinRawMessage>)RecieveData).BeginInvoke(message, callback, asyncState);
        }

        public void EndRecieveData(IAsyncResult result)
        {
            EndOperation(result);
        }

        public IAsyncResult BeginDataPosted(TorsalinRawMessage message, AsyncCallback callback, object asyncState)
        {
            return ((Action<TorsalinRawMessage>)DataPosted).BeginInvoke(message, callback, asyncState);
        }

        public void EndDataPosted(IAsyncResult result)
        {
            EndOperation(result);
        }

        public IAsyncResult BeginPing(int Source, int Dest, AsyncCallback callback, object asyncState)
        {
            return ((Action<int, int>)Ping).BeginInvoke(Source, Dest, callback, asyncState);
        }

        public void EndPing(IAsyncResult result)
        {
            EndOperation(result);
        }

        /// <summary>
        /// Delegate BeginInvoke returns a remoting AsyncResult, so the delegate that was started
        /// can be recovered from it and ended. EndInvoke rethrows any exception raised by the
        /// operation. This works only for results produced by the Begin methods above.
        /// </summary>
        private static void EndOperation(IAsyncResult result)
        {
            dynamic operation = ((System.Runtime.Remoting.Messaging.AsyncResult)result).AsyncDelegate;
            operation.EndInvoke(result);
        }
        #endregion

        /// <summary>
        /// Delivers one message synchronously and throws LinkingTransferException when delivery
        /// fails. A null message is ignored.
        /// </summary>
        public void SendData(TorsalinRawMessage Obj)
        {
            if (Obj == null)
                return;

            // Queue payloads go back to the data exchange manager with a null channel instead of
            // being sent from here.
            QueueRawModel queueModel = Obj.DataObject as QueueRawModel;
            if (queueModel != null)
            {
                RC.Get<IDataExchangeManager>().SendDataToAbonent(Obj, (ILinkingChannel)null);
            }
            else
            {
                // The candidates are tried in order: the final destination, its retranslator, then
                // every retranslator on its routes. For example, destination 7, retranslator 3 and
                // routes "3" and "9" give [7, 3, 3, 9], and a repeated number is simply checked
                // again.
                List<int> possibleRetranslators = new List<int>();
                int retr = RC.Get<IRoutingInfoProvider>().GetAbonentRetranslator(Obj.RoutedBy, Obj.TotalDestintaion);
                possibleRetranslators.Add(Obj.TotalDestintaion);
                possibleRetranslators.Add(retr);
                possibleRetranslators.AddRange(RC.Get<IRoutingInfoProvider>().GetAbonentRouting(Obj.RoutedBy, Obj.TotalDestintaion)
                    .Where(x => !String.IsNullOrEmpty(x.cRetranslateVip))
                    .Select(x => int.Parse(x.cRetranslateVip)));

                // For each candidate, an inbound session is tried before an outgoing client. The
                // first successful send returns.
                foreach (var posibleRetr in possibleRetranslators)
                {
                    OperationContext passive = null;
                    lock (((ICollection)passiveConnections).SyncRoot)
                    {
                        passive = passiveConnections.FirstOrDefault(x => x.Value == posibleRetr).Key;
                    }

                    if (passive != null)
                    {
                        try
                        {
                            passive.GetCallbackChannel<IWcfDataRecieverCallback>().RecieveData(Obj);
                            return;
                        }
                        catch (Exception ex)
                        {
                            // A failing session is dropped and the abonent is marked offline. The
                            // exception is thrown at once, so the remaining candidates are not
                            // tried.
                            RemoveConnection(passive, true);
                            throw new LinkingTransferException(TorsalinRawTicketResultFull.CouldNotToConnectToRemoteAbonent, ex);
                        }
                    }

                    WcfDataRecieverClient active = null;
                    lock (((ICollection)activeConnections).SyncRoot)
                    {
                        active = activeConnections.FirstOrDefault(x => x.Value == posibleRetr).Key;
                    }

                    if (active != null)
                    {
                        try
                        {
                            // A faulted client is removed without marking the abonent offline, and
                            // the loop moves on to the next candidate.
                            if (active.State != CommunicationState.Faulted)
                            {
                                IAsyncResult result = active.BeginRecieveData(Obj, null, null);
                                // Waiting on the handle and then calling End makes the send
                                // synchronous. End rethrows any remote error, which the catch
                                // below turns into a LinkingTransferException.
                                result.AsyncWaitHandle.WaitOne();
                                active.EndRecieveData(result);
                                return;
                            }
                            else
                                RemoveConnection(active, false);
                        }
                        catch (Exception ex)
                        {
                            RemoveConnection(active, true);
                            throw new LinkingTransferException(TorsalinRawTicketResultFull.CouldNotToConnectToRemoteAbonent, ex);
                        }
                    }
                }

                // No candidate had a usable connection, so a new client is opened toward the
                // routed destination. MakeRemoteConnection throws on failure rather than returning
                // null.
                WcfDataRecieverClient client = MakeRemoteConnection(Obj.RoutedBy, Obj.TotalDestintaion);
                if (client != null)
                {
                    IAsyncResult result = client.BeginRecieveData(Obj, null, null);
                    result.AsyncWaitHandle.WaitOne();
                    client.EndRecieveData(result);
                }
                else
                    throw new LinkingTransferException(TorsalinRawTicketResultFull.CouldNotToConnectToRemoteAbonent);
            }
        }

        #region IChannel members
        
        
        #region ILinkingChannel Members

        /// <summary>
        /// Outgoing data is read from the same branch that thread_DoWork polls.
        /// </summary>
        public String BranchForOutData
        {
            get
            {
                return BranchToReadData;
            }
        }

        public int ChannelId
        {
            get; set;
        }
        
        /// <summary>
        /// A fixed figure of 1024 * 1024 * 100 = 104857600, whatever the real link speed is.
        /// </summary>
        public int AverageSpeed
        {
            get
            {
                return 1024 * 1024 * 100;
            }
        }

        /// <summary>
        /// Received data is written to the same branch that RecieveData puts messages on.
        /// </summary>
        public String BranchForInData
        {
            get { return BranchToWriteData; }
        }

        
        /// <summary>
        /// True because SendData can reach an abonent through the callback channel of an inbound
        /// session.
        /// </summary>
        public bool SupportPassiveSend
        {
            get { return true; }
        }
             
              
        
        #endregion
        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes each per-destination send thread under the lock and then clears the map. It
        /// then disposes the state sender, the worker, the timer and the logger. Fields that
        /// StopService has already set to null are skipped.
        /// </summary>
        protected virtual void Dispose(bool isdisposing)
        {
            lock (((ICollection)channels).SyncRoot)
            {
                foreach (var channel in channels)
                    channel.Value.Dispose();
                channels.Clear();
            }
            if (stateSender != null)
            {
                stateSender.Dispose();
                stateSender = null;
            }
            if (thread != null)
                thread.Dispose();
            if (pingTimer != null)
                pingTimer.Dispose();

            if (log != null) log.Dispose();
        }

        #endregion
        /// <summary>
        /// Unregisters the channel, then stops the timer and the state sender, closes the published
        /// endpoint and cancels the worker. Each field is set to null, so a later Dispose skips it.
        /// </summary>
        protected override void StopService()
        {
            RC.Get<IChannelManager>().UnRegisterChannel(this);

            if (pingTimer != null)
            {
                pingTimer.Dispose();
                pingTimer = null;
            }
            if (stateSender != null)
            {
                stateSender.Dispose();
                stateSender = null;
            }

            if (_hostManager != null)
            {
                _hostManager.CloseEndpoint(AddressName);
                _hostManager = null;
            }

            if (thread != null)
            {
                if (thread.IsBusy)
                    thread.CancelAsync();
                thread.Dispose();
                thread = null;
            }
        }

        /// <summary>
        /// Creates the logger that every other method writes to, so this must run before
        /// StartService.
        /// </summary>
        protected override void InitializeService()
        {
            log = new Logger(GetType().Name);
        }

        protected override void UnInitializeService()
        {
            log.Dispose();
        }

        /// <summary>
        /// Publishes this instance as the IWcfDataReciever endpoint, then starts the outgoing
        /// worker and the ping timer, and registers the channel. The state sender is created first
        /// because connection methods post through it.
        /// </summary>
        protected override void StartService()
        {
            stateSender = new WcfChannelAbonentStateSender(this, false);

            // LinkingContextName is required, while WcfRoot and AddressName fall back to defaults
            // when they are empty.
            if (String.IsNullOrEmpty(LinkingContextName))
                throw new ArgumentException("Не настроено свойство: LinkingContextName!");

            if (String.IsNullOrEmpty(WcfRoot))
                WcfRoot = "net.tcp://{0}:2666/Intranet";

            if (String.IsNullOrEmpty(AddressName))
                AddressName = "WcfDataTransfer";
            try
            {
                MServ = RC.Get<IMService>();

                // The host manager must be registered under ServiceHostName, or startup stops
                // before anything is published.
                if (RC.IsRegistered<IServiceHostManager>(ServiceHostName))
                {
                    _hostManager = RC.Get<IServiceHostManager>(ServiceHostName);
                }
                else
                {
                    throw new ArgumentNullException(String.Format("Менеджер подключений '{0}' не найден.", ServiceHostName));
                }

                _hostManager.PublishEndpoint(typeof(IWcfDataReciever), this, BindingName, BehaviorName, AddressName);
            }
            catch (Exception ex)
            {
                log.Error(ex);
                throw;
            }

            try
            {
                thread = new BackgroundWorker();
                thread.DoWork += new DoWorkEventHandler(thread_DoWork);
                thread.WorkerSupportsCancellation = true;
                thread.RunWorkerAsync();

                // The first ping tick comes 15000 ms after start, and later ticks come every
                // pingInterval.
                pingTimer = new System.Threading.Timer(new System.Threading.TimerCallback(pingTimerCallback), null, 15000, WcfTcpChannelService.pingInterval);

                RC.Get<ILinkingService>().WaitUserAuthenticated(LinkingUserAuthed_Callback);
                RC.Get<IChannelManager>().RegisterChannel(this);
                log.Info("Сервис передачи данных через Wcf запущен!");
            }
            catch (Exception ex)
            {
                // If anything after publishing fails, the endpoint published above is closed
                // before the error is rethrown.
                _hostManager.CloseEndpoint(AddressName);
                log.Error(ex);
                throw;
            }
            // Fills the pings list right away instead of waiting for the authentication callback.
            refreshPingAbonents();
        }

        /// <summary>
        /// Runs until cancellation is requested. Each pass takes at most one message from
        /// BranchToReadData while holding the data exchange manager's MegaLocker.
        /// </summary>
        private void thread_DoWork(object sender, DoWorkEventArgs e)
        {
            while (!(sender as BackgroundWorker).CancellationPending)
            {
                IDataExchangeManager dem = RC.Get<IDataExchangeManager>();
                lock (dem.MegaLocker)
                {
                    try
                    {
                        Message mes = MServ.Get(BranchToReadData);
                        // A null result means nothing is waiting, so the loop sleeps 50 ms before
                        // polling again.
                        if (mes != null)
                        {
                            if (mes.Data is TorsalinRawMessage)
                            {                            
                                TorsalinRawMessage raw = mes.Data as TorsalinRawMessage;
                                int retr = RC.Get<IRoutingInfoProvider>().GetAbonentRetranslator(raw.OriginalSource, raw.TotalDestintaion);

                                int dataObjectCount;
                                // Double-checked creation: the check outside the lock avoids
                                // locking for known destinations, and the check inside stops two
                                // threads from creating a second thread for the same destination.
                                if (!channels.ContainsKey(raw.TotalDestintaion))
                                {
                                    lock (((ICollection)channels).SyncRoot)
                                    {
                                        if (!channels.ContainsKey(raw.TotalDestintaion))
                                        {
                                            WcfDataChannelThread newChannelThread = new WcfDataChannelThread(this);
                                            // Delivery failures from the send thread come back
                                            // through WcfChannelSendCallback as failure answers.
                                            newChannelThread.FailCallback = WcfChannelSendCallback;
                                            channels[raw.TotalDestintaion] = newChannelThread;
                                            log.Info(String.Format("WcfDataTransfer, создан поток для передачи для {0}", raw.TotalDestintaion));
                                        }
                                    }
                                }
                                
                                dataObjectCount = channels[raw.TotalDestintaion].AddToQueue(raw);
                                log.Info(String.Format("WcfDataTransfer, объект в потоке для передачи, всего объектов: {0}", dataObjectCount));
                            }
                            else
                            {
                                // A message of any other type has already been taken from the
                                // branch, so it is dropped after this log entry.
                                log.Error("Неизвестный тип посылаемых данных!");
                            }
                        }
                        else
                        {
                            System.Threading.Thread.Sleep(50);
                        }
                    }
                    catch (LinkingTransferException wttEx)
                    {
                        // Transfer errors are only logged. Other errors are logged and followed by
                        // a 200 ms pause before the next poll.
                        log.Info(String.Format("Ошибка при передаче сообщения абоненту. Reason={0}", wttEx.Result));
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex);
                        System.Threading.Thread.Sleep(200);
                    }
                }
            }
        }

        /// <summary>
        /// Posts a Fail answer for the undelivered message, with the exception's result code and
        /// text, to "REPLY/" followed by the outgoing branch name. For example, a branch named
        /// "OUT" gives "REPLY/OUT".
        /// </summary>
        private void WcfChannelSendCallback(TorsalinRawMessage msg, LinkingTransferException ex)
        {
            MServ.Put("REPLY/"+ BranchToReadData, msg.GetAnswer(TorsalinRawTicketResult.Fail, ex.Result, ex.Message));
            log.Info(String.Format("Ошибка при передаче сообщения абоненту. Abonent={1}, Reason={0}", ex.Result, msg.TotalDestintaion));
        }

        /// <summary>
        /// A confirmation from the remote side goes to the reply branch of the incoming branch,
        /// "REPLY/" followed by BranchToWriteData.
        /// </summary>
        public void DataPosted(TorsalinRawMessage msg)
        {
            MServ.Put("REPLY/" + BranchToWriteData, msg);
        }

        /// <summary>
        /// Rebuilds the pings list from scratch. Without a registered data exchange manager, or
        /// when its HostedAbonents is null, the list is left as it was.
        /// </summary>
        private void refreshPingAbonents()
        {
            if (RC.IsRegistered<IDataExchangeManager>())
            {
                IList<Abonent> abons = RC.Get<IDataExchangeManager>().HostedAbonents;
                if (abons != null)
                {
                    lock (((ICollection)pings).SyncRoot)
                        pings.Clear();

                    foreach (var abonent in abons)
                    {
                        // Each hosted abonent's cVip is parsed as the abonent number.
                        startPingsFromSource(int.Parse(abonent.cVip));
                    }
                }
            }
        }

        /// <summary>
        /// Unlike refreshPingAbonents, this keeps the existing entries and only adds routes from
        /// every hosted abonent toward abonNumber.
        /// </summary>
        private void refreshPingAbonentsTo(int abonNumber)
        {
            if (RC.IsRegistered<IDataExchangeManager>())
            {
                IList<Abonent> abons = RC.Get<IDataExchangeManager>().HostedAbonents;
                if (abons != null)
                {
                    foreach (var abonent in abons)
                    {
                        startPingsToDest(int.Parse(abonent.cVip), abonNumber);
                    }
                }
            }
        }

        private void LinkingUserAuthed_Callback(object s, LinkingAuthResultEventArgs auth)
        {
            refreshPingAbonents();
        }

        /// <summary>
        /// Adds a source-to-retranslator pair for every route of this abonent that names a
        /// retranslator. Pairs already in the list are skipped, and so is a retranslator equal to
        /// the source itself.
        /// </summary>
        private void startPingsFromSource(int abonNumber)
        {      
            //Проверка на маршрутизацию
            var retrans = RC.Get<IRoutingInfoProvider>().GetAbonentRouting(abonNumber, null);
            lock (((ICollection)pings).SyncRoot)
            {
                foreach (var retr in retrans) 
                {
                    if (!String.IsNullOrEmpty(retr.cRetranslateVip))
                    {
                        if (pings.Count(x => x.Dest == int.Parse(retr.cRetranslateVip) && x.Source == abonNumber) == 0)
                        {
                            if (abonNumber != int.Parse(retr.cRetranslateVip))
                            {
                                log.Info(String.Format("Пингуем абонента по WCF. Source:{0}-->Dest:{1}", abonNumber, retr.cRetranslateVip));
                                pings.Add(new ActiveConnectionInfo<WcfDataRecieverClient> { Dest = int.Parse(retr.cRetranslateVip), Source = abonNumber });
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds pairs for each route from source to dest. For source 5 and dest 7, a route with
        /// retranslator "3" adds 5→3, a route with retranslator "5" adds 5→7, and a route with no
        /// retranslator also adds 5→7. No pair is ever added twice.
        /// </summary>
        private void startPingsToDest(int sourceAbonNumber, int destAbonNumber)
        {
            var retrans = RC.Get<IRoutingInfoProvider>().GetAbonentRouting(sourceAbonNumber, destAbonNumber);
            lock (((ICollection)pings).SyncRoot)
            {
                foreach (var retr in retrans)
                {
                    if (!String.IsNullOrEmpty(retr.cRetranslateVip))
                    {
                        if (pings.Count(x => x.Dest == int.Parse(retr.cRetranslateVip) && x.Source == sourceAbonNumber) == 0)
                        {
                            if (sourceAbonNumber != int.Parse(retr.cRetranslateVip))
                            {
                                log.Info(String.Format("Пингуем абонента по WCF 1. Source:{0}-->Retr:{1}  !Dest:{2}", sourceAbonNumber, retr.cRetranslateVip, destAbonNumber));
                                pings.Add(new ActiveConnectionInfo<WcfDataRecieverClient> { Dest = int.Parse(retr.cRetranslateVip), Source = sourceAbonNumber });
                            }
                        }

                        if (pings.Count(x => x.Dest == destAbonNumber && x.Source == sourceAbonNumber) == 0)
                        {
                            if (sourceAbonNumber == int.Parse(retr.cRetranslateVip))
                            {
                                log.Info(String.Format("Пингуем абонента по WCF 2. Source:{0}-->Dest:{1}", sourceAbonNumber, destAbonNumber));
                                pings.Add(new ActiveConnectionInfo<WcfDataRecieverClient> { Dest = destAbonNumber, Source = sourceAbonNumber });                                
                            }
                        }
                    }
                    else
                    {
                        if (pings.Count(q => q.Dest == destAbonNumber && q.Source == sourceAbonNumber) == 0)
                        {
                            log.Info(String.Format("Пингуем абонента по WCF 3. Source:{0}-->Dest:{1}", sourceAbonNumber, destAbonNumber));
                            pings.Add(new ActiveConnectionInfo<WcfDataRecieverClient> { Dest = destAbonNumber, Source = sourceAbonNumber });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Ids that are not numbers are skipped. If at least one id parses, a ping pass runs at
        /// once on the calling thread, unless a pass is already running, in which case the call
        /// returns without pinging.
        /// </summary>
        public void ForcePing(string[] abonsId)
        {
            bool forced = false;
            foreach (var abonId in abonsId)
            {
                int abonInt;
                if (int.TryParse(abonId, out abonInt))
                {
                    refreshPingAbonentsTo(abonInt);
                    forced = true;
                }
            }
            if (forced)
                pingTimerCallback(this);
        }
        /// <summary>
        /// Stops timer ticks, and ForcePing, from running two ping passes at once when a pass takes
        /// longer than pingInterval.
        /// </summary>
        private bool isPinging = false;
        private Object pingLocker = new object();
        /// <summary>
        /// Each pass pings every listed route, then removes inbound sessions whose last Ping event
        /// is older than the limit. Errors on one route are logged and do not stop the rest of the
        /// routes.
        /// </summary>
        private void pingTimerCallback(object o)
        {
            lock (pingLocker)
            {
                if (isPinging)
                    return;

                isPinging = true;
            }

            try
            {
                List<ActiveConnectionInfo<WcfDataRecieverClient>> cpings;
            
                // Works on a copy so that refreshes which change pings during the pass do not
                // disturb the loop.
                cpings = pings.ToList();
                WcfDataRecieverClient client;

                foreach (var ping in cpings)
                {
                    client = null;
                    try
                    {
                        client = activeConnections.FirstOrDefault(x => x.Value == ping.Dest).Key;
                        // An existing client to Dest that is not faulted is reused. Otherwise a
                        // new client is opened, but only when an address is configured for Dest on
                        // this channel.
                        if (client != null && CheckActiveConnection(client))
                        {
                            // Стартовой точкой выступает активное соединение с Dest'ом (приёмником)
                            client.Ping(ping.Source, ping.Dest);
                        }

                        else
                        {
                            // Стартовой точкой выступает текущий сервер
                            var abonIp = RC.Get<IAbonentChannelManager>().GetAbonentChannelInfo(ping.Dest, ChannelId);
                            if (!string.IsNullOrEmpty(abonIp))
                            {
                                //соединяемся с абонентом: либо он в лане либо до него есть маршруты
                                var newClient = MakeRemoteConnection(ping.Source, ping.Dest);
                                // MakeRemoteConnection has already pinged once while opening the
                                // client, so this is a second Ping on the new client.
                                if (newClient != null)
                                    newClient.Ping(ping.Source, ping.Dest);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Only a client found in activeConnections is removed and marked offline.
                        // If MakeRemoteConnection failed, client is still null and nothing is
                        // removed.
                        if (client != null)
                        {
                            try
                            {
                                RemoveConnection(client, true);
                            }
                            catch
                            {
                            }
                        }
                        log.Debug("Ошибка при пинговании", ex);
                    }
                }

                //Пассивные соединения отжили отмеренное. Грохаем их.
                dynamic oldPassiveConnections = null;
                lock (passiveConnections)
                {
                    // The sessions are copied under the lock so the statistics can be read
                    // afterwards without holding it.
                    oldPassiveConnections = passiveConnections.Select(x => new
                    {
                        Context = x.Key,
                        Abonent = x.Value.ToString()
                    }).ToList();
                }
                Torsalin.Interfaces.Statistic.IStatistic statistic = RC.Get<Torsalin.Interfaces.Statistic.IStatistic>();
                XElement abonentAlarming = statistic.GetEvents("Abonent").Root;
                foreach (dynamic passive in oldPassiveConnections)
                {
                    // Each session is matched to its abonent's Ping event by the abonent number as
                    // text. A session with no such element or event is kept.
                    XElement abonent = abonentAlarming.Elements().FirstOrDefault(x => x.Attribute("ID").Value == passive.Abonent);
                    if (abonent != null)
                    {
                        abonent = abonent.Elements().FirstOrDefault(x => x.Name == "Event" && x.Attribute("ID").Value == "Ping");
                        if (abonent != null)
                        {
                            DateTime value = DateTime.Parse(abonent.Attribute("Date").Value);
                            TimeSpan span = DateTime.Now.Subtract(value);
                            // The limit is 60000 * 2 + 30000 = 150000 ms, so a session expires
                            // after 150 seconds with no Ping from its abonent.
                            if (span.TotalMilliseconds > pingInterval * 2 + 30000)
                            {
                                int cnt = 0;
                                lock (((ICollection)passiveConnections).SyncRoot)
                                {
                                    passiveConnections.Remove(passive.Context);
                                    cnt = passiveConnections.Count(x => x.Value.ToString() == passive.Abonent);
                                }

                                // The abonent is marked offline only when no other session for it
                                // remains. A failure to do so is logged and does not stop the
                                // pass.
                                if (cnt == 0)
                                {
                                    try
                                    {
                                        RC.Get<ServerAbonentStateManager>().AbonentOffline(int.Parse(passive.Abonent), ChannelId);
                                        stateSender.PostAbonentsOnline();
                                    }
                                    catch (Exception ex)
                                    {
                                        log.Error(ex);
                                    }
                                }
                            }
                        }
                    }
                }                
            }
            catch (Exception ex)
            {
                log.Error(ex);
            }
            finally
            {
                // Cleared in finally, so the next tick can run even after an error.
                isPinging = false;
            }
        }

        /// <summary>
        /// A faulted client is removed and its abonent marked offline, so that callers open a new
        /// connection instead.
        /// </summary>
        private bool CheckActiveConnection(WcfDataRecieverClient client)
        {
            lock (activeConnections)
            {
                if (client.State == CommunicationState.Faulted)
                {
                    this.RemoveConnection(client, true);
                    return false;
                }
                else
                    return true;
            }
        }

        /// <summary>
        /// Accepts either an inbound OperationContext or an outgoing client and removes it from its
        /// own map. An object of any other type, or one that is not in its map, leaves
        /// abonentNumber at 0.
        /// </summary>
        public void RemoveConnection(Object connection, bool abonentOffline)
        {
            int abonentNumber = 0;
            var opContextConnection = connection as OperationContext;
            var recieverConnection = connection as WcfDataRecieverClient;
            if (opContextConnection != null)
            {
                lock (((ICollection)passiveConnections).SyncRoot)
                {
                    if (passiveConnections.ContainsKey(opContextConnection))
                    {
                        abonentNumber = passiveConnections[opContextConnection];
                        passiveConnections.Remove(opContextConnection);
                    }
                }
            }
            else if (recieverConnection != null)
            {
                lock (((ICollection)activeConnections).SyncRoot)
                {
                    if (activeConnections.ContainsKey(recieverConnection))
                    {
                        abonentNumber = activeConnections[recieverConnection];
                        activeConnections.Remove(recieverConnection);
                    }
                }
            }
            // When offline is requested, the abonent is marked offline only if it was found. The
            // online list is posted in every case, even when nothing was found.
            if (abonentOffline)
            {
                if (abonentNumber > 0)
                    RC.Get<ServerAbonentStateManager>().AbonentOffline(abonentNumber, ChannelId);
                stateSender.PostAbonentsOnline();
            }
        }

        #endregion

        #region ILinkingChannel Members


        public char TorsalinChannelClass
        {
            get
            {
                return 'a';
            }
        }

        /// <summary>
        /// Builds a new list on each call. RecieveData uses only its first entry to deserialize
        /// payloads.
        /// </summary>
        public List<Type> SupportedSerializers
        {
            get
            {
                var retval = new List<Type>();
                retval.Add(typeof(IDataMaterializer));
                return retval;
            }
        }

        #endregion

        #region ILinkingChannel Members

       

        public bool IsDeprecated
        {
            get { return false; }
        }

        /// <summary>
        /// WCF calls this because of the ServiceKnownType attribute on the class. TorsalinRawTicket
        /// and TorsalinRawNodeInfo are added if the helper's list lacks them, since RecieveData
        /// branches on both types.
        /// </summary>
        public static IEnumerable<Type> GetKnownTypes()
        {
            var list = RC.Get<IRawMessageKnownTypeHelper>().GetKnownTypes();

            if (!list.Contains(typeof(TorsalinRawTicket)))
                list.Add(typeof(TorsalinRawTicket));

            if (!list.Contains(typeof(TorsalinRawNodeInfo)))
                list.Add(typeof(TorsalinRawNodeInfo));

            return list;
        }

        #endregion

        #region ILinkingChannel Members


        /// <summary>
        /// Re-reads the hosted abonents and restarts pinging from each of them.
        /// </summary>
        public void RefreshChannelInfo()
        {
            refreshPingAbonents();
        }

        /// <summary>
        /// True because RecieveData passes tickets through to the incoming branch without
        /// deserializing them.
        /// </summary>
        public bool TransmittingTickets
        {
            get
            {
                return true;
            }
        }

        #endregion
    }
}
