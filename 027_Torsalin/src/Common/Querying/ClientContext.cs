/*
 * Bridges client code to a server-side service by calling the service client held in Client
 * through reflection. Each operation looks a method up by name, builds an argument array that
 * usually starts with the context's UserInfo, and casts what comes back. Reads send GetObjects an
 * expression tree, a QueryArgs carrying filters, includes or a query, or a string, and most typed
 * reads then pass the list through GetDODUtil.ApplyDODToList with this context as configuration
 * manager. The first subscription starts the context: a notify thread drains change notices from
 * the callback instance and hands each to every local subscription. A ping thread pings the server
 * per subscription, stores the returned interval in updateTimeoutInterval and re-subscribes after
 * an aborted channel, and Stop and Dispose signal stopEvent when it exists, join both threads
 * briefly, unsubscribe everything and close the connection.
 */
namespace Torsalin.Common.Querying
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Data.Objects;
    using Torsalin.Common.Querying.Filters;
    using System.ServiceModel;
    using Torsalin.Common.Environment;
    using RIAConfiguration = Torsalin.MetaData.Configuration;
    using System.Runtime.Serialization;
    using System.Linq.Expressions;
    using RIFilters = Torsalin.Common.Querying.Filters;
    using Newtonsoft.Json;
    using System.Security.Policy;
    using System.Threading;
    using System.Threading.Tasks;


    /// <summary>
    /// Represents the Client Bridge to the Server.
    /// <para>Can be initialized with authenticated network user or custom authenticator</para>
    /// </summary>
    public partial class ClientContext : IClientContext, Torsalin.MetaData.Interfaces.IGenUIConfigurationManager, IDisposable, Torsalin.Interfaces.Data.IDataSourceEvaluator
    {
        /// <summary>
        /// Maps an object instance to its UserInterfaceDefinition for ValidateSimpleRules; a
        /// Hashtable returns null for a missing key, so an object with no entry skips local
        /// validation and goes straight to the server.
        /// </summary>
        private readonly Hashtable htDod = new Hashtable();

        private bool checkEndPointAdress;
        public bool CheckEndPointAdress
        {
            get
            {
                return this.checkEndPointAdress;
            }
            set
            {
                this.checkEndPointAdress = value;
            }
        }

        /// <summary>
        /// The notify thread skips every incoming notice that is this same object reference and
        /// clears the field on the first notice that differs: with the field set to E and notices
        /// [E, E, F, E], both leading E are skipped, F clears the field and is delivered, and the
        /// last E is delivered too.
        /// </summary>
        private object lastSavedEntry;

        /// <summary>
        /// Null in the constructor that takes an IUser directly; the third constructor calls
        /// GetUser on it without a check, so there it must not be null.
        /// </summary>
        private readonly IAuthenticator authenticator;
        private readonly System.Type clientServiceType;
        private Torsalin.Interfaces.Environment.IUser currentUser;

        /// <summary>
        /// Guards clientSubscribtions, channelSubscription and the deferred-removal flag;
        /// SubscribeBegin, UnsubscribeBegin, ReSubscribe and the notify thread all take it, and the
        /// notify thread copies the list under it before delivering, so listener code runs without
        /// the lock held.
        /// </summary>
        private readonly object lockObject;
        private readonly object pingLockObject;
        private readonly string endPointAdress;
        /// <summary>
        /// Identity sent as the first argument of most service calls; fixed at construction, either
        /// the caller's UserInfo or one built from the current user's lowercased login.
        /// </summary>
        private readonly UserInfo user;

        //Holds a reference to the Callback Instance     
        internal object callbackInstance;
        /// <summary>
        /// Read only when needUpdateSubscribtionsList is set: the notify thread then keeps in
        /// clientSubscribtions just the subscriptions also present here and drops the rest.
        /// </summary>
        private List<ClientSubscription> tmpSubscribtions;

        private bool needUpdateSubscribtionsList;

        private readonly object listenersSyncObject;

        private Thread notifyThread;

        private Thread pingThread;
        /// <summary>
        /// Signalled by Stop; the notify thread polls it without blocking on each pass, and the
        /// ping thread uses it as its ten-second timed sleep, so setting it ends both loops.
        /// </summary>
        private ManualResetEvent stopEvent;
        /// <summary>
        /// Auto-reset event that the ping round sets at its start and again from each ping
        /// callback, and then waits on for up to updateTimeoutInterval milliseconds.
        /// </summary>
        private AutoResetEvent continuePingEvent;
        /// <summary>
        /// Makes Dispose idempotent: the first call stops the context, and later calls return at
        /// once.
        /// </summary>
        private bool disposed;
        private bool beginDisposing;

        /// <summary>
        /// The local subscriptions; each holds its own query and sees every change notice the
        /// notify thread drains. Entries are compared by reference, so the same instance is never
        /// stored twice, while two distinct instances with equal settings are both kept.
        /// </summary>
        private readonly List<ClientSubscription> clientSubscribtions = new List<ClientSubscription>();

        // The context's subscription on the server: the notices of its callback go to all of
        // clientSubscribtions.
        private ClientSubscription channelSubscription;

        /// <summary>
        /// Milliseconds the ping thread waits after a round; starts at 0, is replaced by each
        /// successful ping's reply and is rescaled by HandleException after a failed save or
        /// delete, capped at 50000.
        /// </summary>
        private int updateTimeoutInterval;
        // Pause between ping rounds, in milliseconds (no constructor sets another).
        private readonly int pingTimerPeriodInterval = 10000;
        /// <summary>
        /// MAC address of the first network interface, or the text Unknown MAC Address when there
        /// are none; it stays null if the lookup throws and in the constructor that takes an IUser,
        /// and it goes to the server as the client id of every statistic.
        /// </summary>
        private readonly string computerUniqId;
        /// <summary>
        /// When false, the constructors do not call Open even if connectOnStart is true; the IUser
        /// constructor leaves it false.
        /// </summary>
        private readonly bool isUseInstantConnection;

        private List<ClientSubscription> clientSubscriptions;
        private object clientSubscriptionsLockObject;

        /// <summary>
        /// Parameters describing this client, with Version 1.1; as a public static field it is
        /// shared by every context, so assigning it affects all instances.
        /// </summary>
        public static ClientContextParameters ClientContextVersion = new ClientContextParameters
        {
            Version = 1.1m
        };

        /// <summary>
        /// The server's ClientContextParameters, fetched by the first successful ping callback and
        /// not refreshed afterwards.
        /// </summary>
        private ClientContextParameters remoteVersion;
        private bool isDodSkipCache;

        #region Constructors
        /// <summary>
        /// Builds a context for a known user without an authenticator. CurrentUser must be non-null
        /// when userInfo is null, because the default UserInfo reads its login. This overload
        /// collects no machine details, leaves computerUniqId null and does not call Open.
        /// </summary>
        public ClientContext(Type clientServiceType, string endPointAdress, Torsalin.Interfaces.Environment.IUser currentUser, object callbackInstance, Torsalin.Common.Environment.UserInfo userInfo = null, bool checkEndPointAdress = false)
        {
            this.clientServiceType = clientServiceType;
            this.endPointAdress = endPointAdress;

            this.CurrentUser = currentUser;
            this.callbackInstance = callbackInstance;

            // The fallback identity carries only the lowercased login, e.g. a login of Admin is
            // sent as admin; Domain, IP and the other fields stay unset.
            this.user = userInfo ?? new UserInfo { UserName = this.CurrentUser.Login.ToLower() };
            this.lockObject = new object();
            this.pingLockObject = new object();

            CheckEndPointAdress = checkEndPointAdress;
            // As in the other constructors, the service client is made at once.
            this.next();
        }

        /// <summary>
        /// Takes the user from the authenticator. A null authenticator works only together with a
        /// userInfo, since otherwise the default UserInfo dereferences the still-null CurrentUser.
        /// Instant connection is derived from the authenticator rather than passed in.
        /// </summary>
        public ClientContext(Type clientServiceType, string endPointAdress, IAuthenticator authenticator, object callbackInstance, Torsalin.Common.Environment.UserInfo userInfo = null, bool checkEndPointAdress = false, bool connectOnStart = false)
        {
            this.clientServiceType = clientServiceType;
            this.endPointAdress = endPointAdress;
            this.authenticator = authenticator;
            if (authenticator != null)
            {
                this.CurrentUser = authenticator.GetUser();
            }
            this.callbackInstance = callbackInstance;
            this.lockObject = new object();
            this.pingLockObject = new object();
            if (userInfo != null)
                this.user = userInfo;
            else
            {
                // Picks the fastest interface that is up and not loopback, e.g. an Ethernet
                // adapter at 1,000,000,000 bit/s wins over a wireless one at 300,000,000; its type
                // name, such as Ethernet, becomes NetworkAdapter, or NULL when none qualifies.
                System.Net.NetworkInformation.NetworkInterface networkInterface =
                    (from ns in System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces()
                     where ns.OperationalStatus == System.Net.NetworkInformation.OperationalStatus.Up && ns.NetworkInterfaceType != System.Net.NetworkInformation.NetworkInterfaceType.Loopback
                     orderby ns.Speed descending
                     select ns).FirstOrDefault();

                string strNetworkingInterface = "NULL";
                if (networkInterface != null)
                {
                    strNetworkingInterface = networkInterface.NetworkInterfaceType.ToString();
                }

                // Domain and host name come from IPGlobalProperties here, whereas the third
                // constructor uses the DNS host entry and Environment.MachineName, so the two
                // constructors can report different values for the same machine.
                this.user = new UserInfo
                {
                    Domain = System.Net.NetworkInformation.IPGlobalProperties.GetIPGlobalProperties().DomainName,
                    LocalComputer = System.Net.NetworkInformation.IPGlobalProperties.GetIPGlobalProperties().HostName,
                    UserName = this.CurrentUser.Login.ToLower(),
                    OperatingSystem = string.Format("{0} ({1})", GetNameValueFromOS(), System.Environment.OSVersion.ToString()),
                    IP = Util.GetLocalIp(),
                    NetworkAdapter = strNetworkingInterface
                };
            }

            CheckEndPointAdress = checkEndPointAdress;

            this.next();
            try
            {
                // Takes the MAC address of the first interface in enumeration order, not of the
                // adapter chosen above; DefaultIfEmpty supplies the placeholder only for an empty
                // interface list, and any exception is swallowed, leaving the field null.
                this.computerUniqId = (from ni in System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces() select Torsalin.Common.Util.GetLocalMacAddress(ni)).DefaultIfEmpty("Unknown MAC Address").FirstOrDefault();
            }
            catch
            {
            }
            // Instant connection applies only with an authenticator that does not use a single
            // session; with a null authenticator it is false.
            isUseInstantConnection = authenticator != null && !authenticator.UseSingleSession;

            // The connection opens during construction only when instant connection and the
            // caller's connectOnStart are both true; otherwise opening is left to Start.
            if ((isUseInstantConnection) && (connectOnStart))
                this.Open();
        }

        /// <summary>
        /// Same as the authenticator constructor, except that the caller chooses instant connection
        /// directly, and the authenticator must be non-null because GetUser is called on it without
        /// a check.
        /// </summary>
        public ClientContext(Type clientServiceType, string endPointAdress, IAuthenticator authenticator, object callbackInstance, bool isUseInstantConnection, Torsalin.Common.Environment.UserInfo userInfo = null, bool checkEndPointAdress = false, bool connectOnStart = false)
        {
            this.clientServiceType = clientServiceType;
            this.endPointAdress = endPointAdress;
            this.authenticator = authenticator;
            this.CurrentUser = authenticator.GetUser();
            this.callbackInstance = callbackInstance;
            this.lockObject = new object();
            this.pingLockObject = new object();
            if (userInfo != null)
                this.user = userInfo;
            else
            {
                // Resolves the local host through DNS; Dns.GetHostEntry throws a SocketException
                // when resolution fails, and nothing here catches it.
                System.Net.IPHostEntry host = System.Net.Dns.GetHostEntry(System.Net.Dns.GetHostName());
                System.Net.NetworkInformation.NetworkInterface networkInterface =
                    (from ns in System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces()
                     where ns.OperationalStatus == System.Net.NetworkInformation.OperationalStatus.Up && ns.NetworkInterfaceType != System.Net.NetworkInformation.NetworkInterfaceType.Loopback
                     orderby ns.Speed descending
                     select ns).FirstOrDefault();

                string strNetworkingInterface = "NULL";
                if (networkInterface != null)
                {
                    strNetworkingInterface = networkInterface.NetworkInterfaceType.ToString();
                }

                // Domain here is the host name from the DNS entry, not a domain name from
                // IPGlobalProperties as in the second constructor.
                this.user = new UserInfo
                {
                    Domain = host.HostName,
                    LocalComputer = System.Environment.MachineName,
                    UserName = this.CurrentUser.Login.ToLower(),
                    OperatingSystem = string.Format("{0} ({1})", GetNameValueFromOS(), System.Environment.OSVersion.ToString()),
                    IP = Torsalin.Common.Util.GetLocalIp(),
                    NetworkAdapter = strNetworkingInterface
                };
            }

            CheckEndPointAdress = checkEndPointAdress;
            this.next();

            try
            {
                this.computerUniqId = (from ni in System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces() select Torsalin.Common.Util.GetLocalMacAddress(ni)).DefaultIfEmpty("Unknown MAC Address").FirstOrDefault();
            }
            catch
            {
            }
            // Unlike the second constructor, the flag comes straight from the argument, so instant
            // connection can be on even when the authenticator uses a single session.
            this.isUseInstantConnection = isUseInstantConnection;
            if ((this.isUseInstantConnection) && (connectOnStart))
                this.Open();
        }
        #endregion

        /// <summary>
        /// Gets the property value.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="propName">Name of the prop.</param>
        /// <param name="obj">The obj.</param>
        /// <returns></returns>
        private T GetPropertyVal<T>(string propName, object obj)
        {
            // Reads a public property by name from obj's runtime type and casts it; a missing
            // property yields default(T), a present property of another type throws
            // InvalidCastException, and a null obj throws NullReferenceException.
            var prop = obj.GetType().GetProperty(propName);
            return prop == null ? default(T) : (T)prop.GetValue(obj, null);
        }
        /// <summary>
        /// Gets the property value.
        /// </summary>
        /// <param name="propName">Name of the prop.</param>
        /// <param name="obj">The obj.</param>
        /// <returns></returns>
        private object GetPropertyVal(string propName, object obj)
        {
            // Untyped variant: it returns null both for a missing property and for a property
            // whose value is null, so callers cannot tell the two apart.
            var prop = obj.GetType().GetProperty(propName);
            return prop == null ? null : prop.GetValue(obj, null);
        }
        /// <summary>
        /// Gets the field value.
        /// </summary>
        /// <param name="propName">Name of the prop.</param>
        /// <param name="obj">The object.</param>
        /// <returns></returns>
        private object GetFieldVal(string propName, object obj)
        {
            // Reads a public field by name, for OriginalObjectType on dynamic entities and for
            // LocalField bindings; it returns null when the field does not exist.
            var prop = obj.GetType().GetField(propName);
            return prop == null ? null : prop.GetValue(obj);
        }
        /// <summary>
        /// Sets the value of propery.
        /// </summary>
        /// <param name="propName">Name of the prop.</param>
        /// <param name="obj">The object.</param>
        /// <param name="val">The val.</param>
        private void SetPropertyVal(string propName, object obj, object val)
        {
            // Writes a public property when it exists and does nothing otherwise, so a misspelled
            // name fails silently.
            var prop = obj.GetType().GetProperty(propName);
            if (prop != null)
                prop.SetValue(obj, val, null);
        }

        /// <summary>
        /// Invokes the method.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="methName">Name of the meth.</param>
        /// <param name="obj">The object.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns></returns>
        private T InvokeMethod<T>(string methName, object obj, object[] parameters)
        {
            // Resolves the operation by name on obj's runtime type and routes the call through
            // CallMessageContract; a missing method yields default(T). Type.GetMethod(string)
            // throws AmbiguousMatchException when the name is overloaded, so each operation
            // reached this way needs exactly one public method of that name.
            var meth = obj.GetType().GetMethod(methName);
            return meth == null ? default(T) : (T)CallMessageContract(meth, obj, parameters);
        }
        /// <summary>
        /// Invokes the method.
        /// </summary>
        /// <param name="methName">Name of the meth.</param>
        /// <param name="obj">The object.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns></returns>
        private object InvokeMethod(string methName, object obj, object[] parameters)
        {
            // Untyped counterpart used by most proxies; it returns null when the client type has
            // no such method, so a cast to IList or string then gives null rather than an error.
            var meth = obj.GetType().GetMethod(methName);
            return meth == null ? null : CallMessageContract(meth, obj, parameters);
        }

        /// <summary>
        /// Invokes the method.
        /// </summary>
        /// <param name="methName">Name of the meth.</param>
        /// <param name="obj">The object.</param>
        private void InvokeMethod(string methName, object obj)
        {
            var meth = obj.GetType().GetMethod(methName);
            // Calls a parameterless method directly with MethodInfo.Invoke, bypassing
            // CallMessageContract and ignoring any return value; a missing method is a no-op.
            meth?.Invoke(obj, null);
        }

        #region ClientService methods proxies
        /// <summary>
        /// All service calls in this region reach Client by method name through reflection. The
        /// argument arrays follow the contract's operation parameters; CallMessageContract wraps
        /// them into the generated client's request message and unwraps its response.
        /// </summary>
        private IAsyncResult CallPingBegin(Torsalin.Common.Environment.UserInfo userInfo, int val, AsyncCallback callback, object asyncState)
        {
            // The ping thread passes 5 as the value; the int reply that CallPingEnd reads becomes
            // updateTimeoutInterval.
            return (IAsyncResult)this.InvokeMethod("BeginPing", this.Client, new object[] { userInfo, val, callback, asyncState });            
        }

        private int CallPingEnd(IAsyncResult result)
        {
            return this.InvokeMethod<int>("EndPing", this.Client, new object[] { result });
        }

        private IAsyncResult CallGetObjectsBegin(Torsalin.Common.Environment.UserInfo userInfo, string typeName, object bts, AsyncCallback callback, object asyncState)
        {
            return (IAsyncResult)this.InvokeMethod("BeginGetObjects", this.Client, new object[] { userInfo, typeName, bts, callback, asyncState });
        }

        private object CallGetObjectsEnd(IAsyncResult result)
        {
            return this.InvokeMethod("EndGetObjects", this.Client, new object[] { result });
        }

        private IAsyncResult CallSaveObjectBegin(Torsalin.Common.Environment.UserInfo userInfo, object obj, AsyncCallback callback, object asyncState)
        {
            // The singular wrapper maps to the plural operation BeginSaveObjects; the validate and
            // process proxies below follow the same naming.
            return (IAsyncResult)this.InvokeMethod("BeginSaveObjects", this.Client, new object[] { userInfo, obj, callback, asyncState });
        }

        private object CallSaveObjectEnd(IAsyncResult result)
        {
            return this.InvokeMethod("EndSaveObjects", this.Client, new object[] { result });
        }

        private IAsyncResult CallValidateObjectBegin(Torsalin.Common.Environment.UserInfo userInfo, object obj, AsyncCallback callback, object asyncState)
        {
            return (IAsyncResult)this.InvokeMethod("BeginValidateObjects", this.Client, new object[] { userInfo, obj, callback, asyncState });
        }

        private object CallValidateObjectEnd(IAsyncResult result)
        {
            return this.InvokeMethod("EndValidateObjects", this.Client, new object[] { result });
        }

        private IAsyncResult CallProcessObjectBegin(Torsalin.Common.Environment.UserInfo userInfo, object obj, string methodName, Dictionary<object, object> parameters, AsyncCallback callback, object asyncState)
        {
            return (IAsyncResult)this.InvokeMethod("BeginProcessObjects", this.Client, new object[] { userInfo, obj, methodName, parameters, callback, asyncState });
        }

        private object CallProcessObjectEnd(IAsyncResult result)
        {
            return this.InvokeMethod("EndProcessObjects", this.Client, new object[] { result });
        }

        private IAsyncResult CallGetDODBegin(Torsalin.Common.Environment.UserInfo userInfo, string name, AsyncCallback callback, object asyncState)
        {
            return (IAsyncResult)this.InvokeMethod("BeginGetDOD", this.Client, new object[] { userInfo, name, callback, asyncState });
        }

        private object CallGetDODEnd(IAsyncResult result)
        {
            return this.InvokeMethod("EndGetDOD", this.Client, new object[] { result });
        }
        private IAsyncResult CallGetDODViewBegin(Torsalin.Common.Environment.UserInfo userInfo, object name, AsyncCallback callback, object asyncState)
        {
            return (IAsyncResult)this.InvokeMethod("BeginGetDODView", this.Client, new object[] { userInfo, name, callback, asyncState });
        }

        private object CallGetDODViewEnd(IAsyncResult result)
        {
            return this.InvokeMethod("EndGetDODView", this.Client, new object[] { result });
        }

        private IAsyncResult CallGetConfigurationBegin(Torsalin.Common.Environment.UserInfo userInfo, RIAConfiguration.ConfigurationConsumerType consumer, string dodName, string configurationName, AsyncCallback callback, object asyncState)
        {
            // Configuration reads map to the operations BeginGet and EndGet, whose names carry no
            // Configuration suffix.
            return (IAsyncResult)this.InvokeMethod("BeginGet", this.Client, new object[] { userInfo, consumer, dodName, configurationName, callback, asyncState });
        }

        private object CallGetConfigurationEnd(IAsyncResult result)
        {
            return this.InvokeMethod("EndGet", this.Client, new object[] { result });
        }
        private IAsyncResult CallGetDODsBegin(Torsalin.Common.Environment.UserInfo userInfo, AsyncCallback callback, object asyncState)
        {
            return (IAsyncResult)this.InvokeMethod("BeginGetDODs", this.Client, new object[] { userInfo, callback, asyncState });
        }

        private object CallGetDODsEnd(IAsyncResult result)
        {
            return this.InvokeMethod("EndGetDODs", this.Client, new object[] { result });
        }

        private IAsyncResult CallSubscribeBegin(Torsalin.Common.Environment.UserInfo userInfo, ClientSubscription clientSubscribtion, AsyncCallback callback, object asyncState)
        {
            // Receives the context's single channelSubscription from SubscribeBegin and
            // ReSubscribe, never an individual local subscription.
            return (IAsyncResult)this.InvokeMethod("BeginSubscribe", this.Client, new object[] { userInfo, clientSubscribtion, callback, asyncState });
        }

        private object CallSubscribeEnd(IAsyncResult result)
        {
            return this.InvokeMethod("EndSubscribe", this.Client, new object[] { result });
        }

        private IAsyncResult CallUnsubscribeBegin(Torsalin.Common.Environment.UserInfo userInfo, ClientSubscription clientSubscribtion, AsyncCallback callback, object asyncState)
        {
            return (IAsyncResult)this.InvokeMethod("BeginUnsubscribe", this.Client, new object[] { userInfo, clientSubscribtion, callback, asyncState });
        }

        private object CallUnsubscribeEnd(IAsyncResult result)
        {
            return this.InvokeMethod("EndUnsubscribe", this.Client, new object[] { result });
        }

        private IAsyncResult CallUnsubscribeAllBegin(Torsalin.Common.Environment.UserInfo userInfo, AsyncCallback callback, object asyncState)
        {
            // Reached through UnsubscribeAll from Stop and from the ping thread's exit path;
            // callers do not wait for it to complete.
            return (IAsyncResult)this.InvokeMethod("BeginUnsubscribeAll", this.Client, new object[] { userInfo, callback, asyncState });
        }

        private object CallUnsubscribeAllEnd(IAsyncResult result)
        {
            return this.InvokeMethod("EndUnsubscribeAll", this.Client, new object[] { result });
        }

        private IAsyncResult CallNotifyBegin(Torsalin.Common.Environment.UserInfo userInfo, EntityStateEntry entry, AsyncCallback callback, object asyncState)
        {
            return (IAsyncResult)this.InvokeMethod("BeginNotify", this.Client, new object[] { userInfo, entry, callback, asyncState });
        }

        private object CallNotifyEnd(IAsyncResult result)
        {
            return this.InvokeMethod("EndNotify", this.Client, new object[] { result });
        }

        private IAsyncResult CallSaveStatisticBegin(Torsalin.Common.Environment.UserInfo userInfo, string clientUniqId, Torsalin.Statistic.StatEventInfo eventInfo, bool overwrite, AsyncCallback callback, object asyncState)
        {
            // clientUniqId carries computerUniqId, so statistics from the IUser constructor go out
            // with a null id.
            return (IAsyncResult)this.InvokeMethod("BeginSaveStatistic", this.Client, new object[] { userInfo, clientUniqId, eventInfo, overwrite, callback, asyncState });
        }

        private object CallSaveStatisticEnd(IAsyncResult result)
        {
            return this.InvokeMethod("EndSaveStatistic", this.Client, new object[] { result });
        }

        private IAsyncResult CallSaveStatistic2Begin(Torsalin.Common.Environment.UserInfo userInfo, string clientUniqId, string eventType, string eventSource, string key, object value, bool overwrite, AsyncCallback callback, object asyncState)
        {
            return (IAsyncResult)this.InvokeMethod("BeginSaveStatistic2", this.Client, new object[] { userInfo, clientUniqId, eventType, eventSource, key, value, overwrite, callback, asyncState });
        }

        private object CallSaveStatistic2End(IAsyncResult result)
        {
            return this.InvokeMethod("EndSaveStatistic2", this.Client, new object[] { result });
        }
        #endregion ClientService methods proxies

        public string EndPointAdress
        {
            get
            {
                return this.endPointAdress;
            }
        }

        #region IClientContext Members

        /// <summary>
        /// Gets the list.
        /// </summary>
        /// <param name="objectType">Type of the object.</param>
        /// <param name="query">The query.</param>
        /// <returns></returns>
        private IList getList(System.Type objectType, object query)
        {
            // Untyped read used by group bindings in GetDataByDefinition; the reply is cast to
            // IList as it comes, with no DOD applied.
            return
                        (IList)
                            this.InvokeMethod("GetObjects", this.Client, new object[]
                            {
                                this.user,
                                objectType.FullName,
                                query
                            });
        }

        private IList sayHello(System.Type objectType, object query)
        {
            return
                (IList)
                    this.InvokeMethod("GetObjects", this.Client, new object[]
                    {
                        this.user,
                        objectType.FullName,
                        query
                    });
        }

        /// <summary>
        /// Gets the list begin.
        /// </summary>
        /// <param name="objectType">Type of the object.</param>
        /// <param name="query">The query.</param>
        /// <param name="callback">The callback.</param>
        /// <param name="asyncState">State of the async.</param>
        /// <returns></returns>
        private IAsyncResult getListBegin(System.Type objectType, object query, AsyncCallback callback, object asyncState)
        {
            return (IAsyncResult)this.InvokeMethod("BeginGetObjects", this.Client, new object[]
            {
                this.user,
                objectType.FullName,
                query,
                callback,
                asyncState
            });
        }

        /// <summary>
        /// Gets the list end.
        /// </summary>
        /// <param name="result">The result.</param>
        /// <returns></returns>
        private IList getListEnd(IAsyncResult result)
        {
            return (IList)this.InvokeMethod("EndGetObjects", this.Client, new object[] { result });
        }

        private IAsyncResult sayHelloBegin(System.Type objectType, object query, AsyncCallback callback, object asyncState)
        {
            return (IAsyncResult)this.InvokeMethod("BeginGetObjects", this.Client, new object[]
           {
                this.user,
                objectType.FullName,
                query,
                callback,
                asyncState
           });
        }

        private IList sayHelloEnd(IAsyncResult result)
        {
            return (IList)this.InvokeMethod("EndGetObjects", this.Client, new object[] { result });
        }

        /// <summary>
        /// List2lists the specified list.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list">The list.</param>
        /// <returns></returns>
        private static IList<T> list2list<T>(object list)
        {
            // Copies an untyped list into a new List<T>; Cast throws InvalidCastException on the
            // first element that is not a T, and ArgumentNullException when the list is null, e.g.
            // when the service method is missing.
            return ((IList)list).Cast<T>().ToList();
        }
        /// <summary>
        /// List2observables the specified list.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list">The list.</param>
        /// <returns></returns>
        private static ObservableCollection<T> list2observable<T>(object list) where T : class
        {
            // The same copy into an ObservableCollection<T>; changes to the returned collection do
            // not reach the source list.
            return new ObservableCollection<T>(((IList)list).Cast<T>());

        }
        #endregion IClientContext Members        

        #region IClientContext<T> Members

        public System.Linq.Expressions.Expression BuildExpression<T>(FilterGroup filters, string[] includes) where T : class
        {
            // Returns FilterGroup.ToExpression<T>'s result without sending anything to the server.
            var expr = filters.ToExpression<T>();
            return expr;
        }

        /// <summary>
        /// Gets the list.
        /// </summary>
        /// <param name="query">The query.</param>
        /// <returns></returns>
        public IList<T> GetList<T>(Expression<Func<ObjectQuery<T>, IQueryable<T>>> query) where T : class
        {
            // Sends the expression tree itself as the query argument; unlike the FilterGroup
            // overloads, the typed result comes back without GetDODUtil.ApplyDODToList.
            return
                list2list<T>(
                    this.InvokeMethod("GetObjects", this.Client, new object[]
                    {
                        this.user,
                        typeof (T).FullName,
                        query
                    }));
        }

        /// <summary>
        /// Gets the list begin.
        /// </summary>
        /// <param name="query">The query.</param>
        /// <param name="callback">The callback.</param>
        /// <param name="asyncState">State of the async.</param>
        /// <returns></returns>
        public IAsyncResult GetListBegin<T>(Expression<Func<ObjectQuery<T>, IQueryable<T>>> query, AsyncCallback callback, object asyncState) where T : class
        {
            // Pass the returned IAsyncResult to GetListEnd<T> with the same T; callback and
            // asyncState travel to the client's BeginGetObjects unchanged.
            return (IAsyncResult)this.InvokeMethod("BeginGetObjects", this.Client, new object[]
           {
                this.user,
                typeof(T).FullName,
                query,
                callback,
                asyncState
           });
        }

        /// <summary>
        /// Gets the list of the entities the condition selects, as the query q => q.Where(where).
        /// </summary>
        public IList<T> GetList<T>(Expression<Func<T, bool>> where) where T : class
        {
            // Builds q => Queryable.Where(q, where) by hand. Quote keeps the predicate as an
            // expression tree, which Queryable.Where requires, and ObjectQuery<T> is accepted
            // there because it implements IQueryable<T>. For where = x => x.Id > 5 the server
            // receives q => q.Where(x => x.Id > 5).
            var q = Expression.Parameter(typeof(ObjectQuery<T>), "q");
            var body = Expression.Call(typeof(Queryable), "Where", new[] { typeof(T) }, q, Expression.Quote(where));
            return this.GetList<T>(Expression.Lambda<Func<ObjectQuery<T>, IQueryable<T>>>(body, q));
        }

        /// <summary>
        /// Gets the list begin without a callback; GetListEnd waits for the result.
        /// </summary>
        public IAsyncResult GetListBegin<T>(Expression<Func<ObjectQuery<T>, IQueryable<T>>> query) where T : class
        {
            // asyncState is null as well, so the returned handle is the only thing identifying the
            // call.
            return this.GetListBegin<T>(query, null, null);
        }

        /// <summary>
        /// Gets the list end.
        /// </summary>
        /// <param name="result">The result.</param>
        /// <returns></returns>
        public IList<T> GetListEnd<T>(IAsyncResult result) where T : class
        {
            // Casts each element to T; a T different from the one used in GetListBegin fails here
            // with InvalidCastException.
            return list2list<T>(this.InvokeMethod("EndGetObjects", this.Client, new object[] { result }));
        }

        /// <summary>
        /// Gets the list.
        /// </summary>
        /// <returns></returns>
        [Obsolete("Use GetList<T>(q => q.Take(N)) OR GetList<T>(q => q.OrderBy()) ...SIGH... if you want GetList<T>(q => q)")]
        public IList<T> GetList<T>() where T : class
        {
            // The (string[])null cast selects the params-includes overload rather than the one
            // with an optional query, so the server gets a QueryArgs with an empty FilterGroup and
            // null Includes.
            return this.GetList<T>(new FilterGroup(), (string[])null);
        }

        /// <summary>
        /// Gets the list.
        /// </summary>
        /// <param name="filters">The filters.</param>
        /// <param name="includes">The includes.</param>
        /// <returns></returns>
        public IList<T> GetList<T>(FilterGroup filters, params string[] includes) where T : class
        {
            // The includes reach the server with the filters, as in the untyped GetList.
            return
                GetDODUtil.ApplyDODToList<T>(list2list<T>(this.InvokeMethod("GetObjects", this.Client, new object[]
                {
                    this.user,
                    typeof(T).FullName,
                    new Torsalin.Common.Querying.QueryArgs
                    {
                        Filters = filters,
                        Includes = includes
                    }
                })),
                this
                );
        }

        /// <summary>
        /// Filters and an optional query expression travel together in QueryArgs; with query left
        /// null the QueryArgs carries filters only. The list then passes through
        /// GetDODUtil.ApplyDODToList with this context.
        /// </summary>
        public IList<T> GetList<T>(FilterGroup filters, Expression<Func<ObjectQuery<T>, IQueryable<T>>> query = null) where T : class
        {
            return
                GetDODUtil.ApplyDODToList<T>(list2list<T>(this.InvokeMethod("GetObjects", this.Client, new object[]
                {
                    this.user,
                    typeof(T).FullName,
                    new Torsalin.Common.Querying.QueryArgs
                    {
                        Filters = filters,
                        Query = query
                    }
                })),
                this
                );
        }

        /// <summary>
        /// Gets the observable list.
        /// </summary>
        /// <param name="query">The query.</param>
        /// <returns></returns>
        public ObservableCollection<T> GetObservable<T>(Expression<Func<ObjectQuery<T>, IQueryable<T>>> query) where T : class
        {
            // Like GetList with a query, except that the elements are copied into an
            // ObservableCollection<T> and no DOD is applied.
            return
                list2observable<T>(
                    this.InvokeMethod("GetObjects", this.Client, new object[]
                    {
                        this.user,
                        typeof (T).FullName,
                        query
                    }));
        }

        /// <summary>
        /// Gets the observable list.
        /// </summary>
        /// <returns></returns>
        public ObservableCollection<T> GetObservable<T>() where T : class
        {
            // The typed null keeps the argument array the same shape as in the query overload
            // while sending no query, as GetList(Type) does.
            Expression<Func<ObjectQuery<T>, IQueryable<T>>> query = null;
            return list2observable<T>(

                this.InvokeMethod("GetObjects", this.Client, new object[]
                {
                    this.user,
                    typeof (T).FullName,
                    query
                })

            );
        }

        #endregion IClientContext<T> Members
        #region IClientContext Members

        /// <summary>
        /// Gets the list.
        /// </summary>
        /// <param name="objectType">Type of the object.</param>
        /// <returns></returns>
        public IList GetList(Type objectType)
        {
            // Sends a null query and returns the service list as it comes, without casting
            // elements or applying DOD.
            return
                (IList)
                this.InvokeMethod("GetObjects", this.Client, new object[]
                {
                    this.user,
                    objectType.FullName,
                    null
                });
        }
        /// <summary>
        /// Gets the list.
        /// </summary>
        /// <param name="objectType">Type of the object.</param>
        /// <param name="filters">The filters.</param>
        /// <param name="includes">The includes.</param>
        /// <returns></returns>
        public IList GetList(Type objectType, FilterGroup filters, params string[] includes)
        {
            // The untyped ApplyDODToList overload needs the element type explicitly, so objectType
            // is passed with this context as its configuration manager.
            return
                GetDODUtil.ApplyDODToList(
                    (IList)this.InvokeMethod("GetObjects", this.Client, new object[]
                    {
                        this.user,
                        objectType.FullName,
                        new Torsalin.Common.Querying.QueryArgs()
                        {
                            Filters = filters,
                            Includes = includes
                        }
                    }),
                    objectType,
                    this as Torsalin.MetaData.Interfaces.IGenUIConfigurationManager
                );
        }



        /// <summary>
        /// Gets the list.
        /// </summary>
        /// <param name="objectType">Type of the object.</param>
        /// <param name="query">The query.</param>
        /// <returns></returns>
        public IList GetList(Type objectType, string query)
        {
            // The query string goes as the third argument in place of a QueryArgs, and the reply
            // passes through ApplyDODToList<object>.
            return
                GetDODUtil.ApplyDODToList<object>(
                    (IList)this.InvokeMethod("GetObjects", this.Client, new object[]
                    {
                        this.user,
                        objectType.FullName,
                        query
                    }),
                    this
                );
        }

        /// <summary>
        /// Gets the observable list.
        /// </summary>
        /// <param name="objectType">Type of the object.</param>
        /// <returns></returns>
        public ObservableCollection<object> GetObservable(Type objectType)
        {
            // Casts the service reply itself to ObservableCollection<object>, so this works only
            // when the service returns exactly that type; the filter overload below copies the
            // elements instead and accepts any IList.
            return
                (ObservableCollection<object>)
                this.InvokeMethod("GetObjects", this.Client, new object[]
                {
                    this.user,
                    objectType.FullName,
                    null
                });
        }

        /// <summary>
        /// Gets the observable list.
        /// </summary>
        /// <param name="objectType">Type of the object.</param>
        /// <param name="filters">The filters.</param>
        /// <param name="includes">The includes.</param>
        /// <returns></returns>
        public ObservableCollection<object> GetObservable(Type objectType, FilterGroup filters, string[] includes)
        {
            // Copies twice, first into a List<object> and then into an
            // ObservableCollection<object>.
            return
                list2observable<object>(
                    list2list<object>(
                        (IList)
                        this.InvokeMethod("GetObjects", this.Client, new object[]
                        {
                            this.user,
                            objectType.FullName,
                            new Torsalin.Common.Querying.QueryArgs
                            {
                                Filters = filters
                            }
                        })
                    )
                );
        }

#endregion

        public IList<TRet> GetListExt<T, TRet>(Expression<Func<ObjectQuery<T>, IQueryable<TRet>>> query) where T : class
        {
            // Wraps the lambda in a ConstantExpression, so the server receives an Expression whose
            // Value is the query tree; TRet's full name goes as the fourth argument, and the reply
            // is cast to IList<TRet>.
            Expression expr = Expression.Constant(query);

            return (IList<TRet>)this.InvokeMethod("GetListExt", this.Client, new object[]
            {
                this.user,
                typeof(T).FullName,
                expr,
                typeof(TRet).FullName
            });
        }

        public IClientContextPreQuery<T> PreQuery<T>() where T : class
        {
            return null;
        }

        private IList<Expression> searchExpressionNode(Expression where, ExpressionType what, IList<Expression> resultList = null)
        {
            if (resultList == null)
                resultList = new List<Expression>();

            //Parameters
            var tw1 = where as ParameterExpression;
            if (tw1 != null)
            {
                resultList.Add(tw1);
            }

            //Lambdas
            var lam = where as LambdaExpression;
            if (lam != null)
            {
                var body = lam.Body;

                if (body.NodeType == what)
                    resultList.Add(body);

                if (body.NodeType == ExpressionType.Parameter)
                {
                    resultList.Add(body);
                }
                else
                {
                    IList<Expression> l = new List<Expression>();
                    resultList.Add(searchExpressionNode(body, what, l).FirstOrDefault());
                }
            }

            //Constants
            var tw = where as ConstantExpression;

            if (tw != null)
            {
                return resultList;
            }

            //Binary Expression
            var binExpr = where as BinaryExpression;
            if (binExpr != null)
            {
                var be = binExpr;

                if (be.NodeType == what)
                    resultList.Add(be);
                else
                {
                    if (be.Left.NodeType == what)
                        resultList.Add(be.Left);
                    else
                        this.searchExpressionNode(be.Left, what, resultList);


                    if (be.Right.NodeType == what)
                        resultList.Add(be.Right);
                    else
                        this.searchExpressionNode(be.Right, what, resultList);

                }
            }

            //Method Call Expression
            var mce = where as MethodCallExpression;
            if (mce != null)
            {
                var mself = mce;
                var q = mself.Object as ParameterExpression;

                if (q != null)
                {
                    resultList.Add(q);
                }

                if (mself.NodeType == what)
                {
                    resultList.Add(mself);
                }
                else
                {
                    foreach (var arg in mself.Arguments)
                    {
                        if (!(arg is ConstantExpression))
                            resultList = this.searchExpressionNode(arg, what, resultList);
                    }
                }
            }


            return resultList;

        }

        #region async GetListExt
        public IAsyncResult GetListExtBegin<T, TRet>(Expression<Func<ObjectQuery<T>, IQueryable<TRet>>> query, AsyncCallback callback, object asyncState)
            where T : class
            where TRet : class
        {
            Expression expr = Expression.Constant(query);

            // Unlike the other async pairs, the client operations here are named GetListExtBegin
            // and GetListExtEnd rather than carrying a Begin or End prefix.
            return (IAsyncResult)this.InvokeMethod("GetListExtBegin", this.Client, new object[]
            {
                this.user,
                typeof(T).FullName,
                expr,
                typeof(TRet).FullName,
                callback,
                asyncState
            });
        }

        public IList<TRet> GetListExtEnd<T, TRet>(IAsyncResult result)
            where T : class
            where TRet : class
        {
            return (IList<TRet>)this.InvokeMethod("GetListExtEnd", this.Client, new object[] { result });
        }

        #endregion

        #region get/post Statistic

        /// <summary>
        /// (This method is deprecated, use GetStatisticsBegin(AsyncCallback callback, object asyncState) instead.)
        /// </summary>
        /// <returns>List of all statistic-event sources.</returns>
        public List<string> GetStatisticSources()
        {
            // The reply is cast to List<string>, so any other list type throws
            // InvalidCastException.
            return (List<string>)this.InvokeMethod("GetStatisticSources", this.Client, new object[]
            {
                this.user
            });
        }

        public IAsyncResult GetStatisticSourcesBegin(AsyncCallback callback, object asyncState)
        {
            return (IAsyncResult)this.InvokeMethod("BeginGetStatisticSources", this.Client, new object[]
            {
                this.user,
                callback,
                asyncState
            });
        }

        public List<string> GetStatisticSourcesEnd(IAsyncResult asyncResult)
        {
            return (List<string>)this.InvokeMethod("EndGetStatisticSources", this.Client, new object[]
            {
                asyncResult
            });
        }

        public void SaveStatistic(Torsalin.Statistic.StatEventInfo eventInfo, bool overwrite = true)
        {
            // Sends computerUniqId as the client id, along with overwrite, which defaults to true.
            this.InvokeMethod("SaveStatistic", this.Client, new object[]
            {
                this.user,
                this.computerUniqId,
                eventInfo,
                overwrite
            });
        }

        /// <summary>
        /// Pairs with SaveStatisticEnd; the string-based overload further down pairs with
        /// SaveStatistic2End instead.
        /// </summary>
        public IAsyncResult SaveStatisticBegin(Torsalin.Statistic.StatEventInfo eventInfo, bool overwrite, AsyncCallback callback, object asyncState)
        {
            return this.CallSaveStatisticBegin(this.user, this.computerUniqId, eventInfo, overwrite, callback, asyncState);
        }

        public void SaveStatisticEnd(IAsyncResult result)
        {
            this.CallSaveStatisticEnd(result);
        }

        public void SaveStatistic(string eventType, string eventSource, string key, object value, bool overwrite = true)
        {
            this.InvokeMethod("SaveStatistic2", this.Client, new object[]
            {
                this.user,
                this.computerUniqId,
                eventType,
                eventSource,
                key,
                value,
                overwrite
            });
        }

        /// <summary>
        /// Pass this result to SaveStatistic2End, not SaveStatisticEnd: the two End methods reach
        /// different operations, EndSaveStatistic2 and EndSaveStatistic.
        /// </summary>
        public IAsyncResult SaveStatisticBegin(string eventType, string eventSource, string key, object value, bool overwrite, AsyncCallback callback, object asyncState)
        {
            return this.CallSaveStatistic2Begin(this.user, this.computerUniqId, eventType, eventSource, key, value, overwrite, callback, asyncState);
        }

        public void SaveStatistic2End(IAsyncResult result)
        {
            this.CallSaveStatistic2End(result);
        }

        private IAsyncResult CallGetStatisticSourcesBegin(UserInfo userInfo, AsyncCallback callback, object asyncState)
        {
            return (IAsyncResult)this.InvokeMethod("BeginGetStatisticSources", this.Client, new object[]
            {
                userInfo,
                callback,
                asyncState
            });
        }

        private object CallGetStatisticSourcesEnd(IAsyncResult result)
        {
            return this.InvokeMethod("EndGetStatisticSources", this.Client, new object[]
            {
                result
            });
        }

        /// <summary>
        /// (This method is deprecated, use GetStatisticsBegin(AsyncCallback callback, object asyncState, string eventName) instead.)
        /// </summary>
        /// <param name="eventSourceName">Name of event-source to get statistic from.</param>
        /// <returns>All statistic values for the requested event-source, in a JSON string format.</returns>
        public string GetStatistics(string eventSourceName)
        {
            // The reply is a JSON string, returned as received without parsing.
            var jsonStr = (string)this.InvokeMethod("GetStatistics", this.Client, new object[]
            {
                this.user,
                eventSourceName,
            });
            return jsonStr;
        }

        /// <summary>
        /// Gets all event sources together with all values, for the requested event-source description.
        /// </summary>
        /// <param name="callback"></param>
        /// <param name="asyncState"></param>
        /// <param name="eventName">Name of event-source to get statistic from.</param>
        /// <returns>IAsyncResult</returns>
        public IAsyncResult GetStatisticsBegin(AsyncCallback callback, object asyncState, string eventName)
        {
            // eventName precedes callback and asyncState in the argument array, following the
            // service operation's parameter order rather than this method's.
            return (IAsyncResult)this.InvokeMethod("BeginGetStatistics", this.Client, new object[]
            {
                this.user,
                eventName,
                callback,
                asyncState
            });
        }

        /// <summary>
        /// Gets all event sources together with all values, for the requested event-source description.
        /// </summary>
        /// <param name="asyncResult"></param>
        /// <returns>All statistic-event-source values, for the requested event-source, in a JSON string format.</returns>
        public string GetStatisticsEnd(IAsyncResult asyncResult)
        {
            return (string)this.InvokeMethod("EndGetStatistics", this.Client, new object[]
            {
                asyncResult
            });
        }

        private IAsyncResult CallGetStatisticsBegin(UserInfo userInfo, AsyncCallback callback, object asyncState, string eventName)
        {
            return (IAsyncResult)this.InvokeMethod("BeginGetStatistics", this.Client, new object[]
           {
                userInfo,
                eventName,
                callback,
                asyncState
           });
        }

        private object CallGetStatisticsEnd(IAsyncResult result)
        {
            return this.InvokeMethod("EndGetStatistics", this.Client, new object[]
            {
                result
            });
        }
        #endregion
        #region IClientContext data management methods

        /// <summary>
        /// Creates the specified object.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public T New<T>() where T : class
        {
            // The server creates the instance from T's full type name; the cast throws
            // InvalidCastException if it returns another type.
            T newObj = (T)this.InvokeMethod("CreateObject", this.Client, new object[] { this.user, typeof(T).FullName });
            return newObj;
        }
        /// <summary>
        /// Creates the specified object.
        /// </summary>
        /// <param name="objectType">Type of the object.</param>
        /// <returns></returns>
        public object New(Type objectType)
        {
            object newObj = this.InvokeMethod("CreateObject", this.Client, new object[] { this.user, objectType.FullName });
            return newObj;
        }

        public object New(RIAConfiguration.DOD.ObjectDefinition dod)
        {
            // Sends the definition's Name where the other overloads send a CLR type name.
            object newObj = this.InvokeMethod("CreateObject", this.Client, new object[] { this.user, dod.Name });
            return newObj;
        }

        /// <summary>
        /// Saves the object.
        /// </summary>
        /// <param name="obj">The obj.</param>
        public void SaveObject(object obj)
        {
            // Captured before the call, so HandleException receives the state the object had when
            // the save started.
            var state = this.GetObjectState(obj);

            try
            {
                this.InvokeMethod("SaveObjects", this.Client, new object[] { this.user, obj });
            }
            catch (ClientContextException ex)
            {
                // The specific handlers come first because FaultException<T>,
                // CommunicationObjectAbortedException and EndpointNotFoundException all derive
                // from CommunicationException. Each handler reports through HandleException and
                // rethrows with throw, which keeps the original stack.
                HandleException(ex, ref updateTimeoutInterval, state);
                throw;
            }
            catch (FaultException<ServerContextFault> ex)
            {
                // A server fault is turned into a ClientContextException only for HandleException;
                // the caller still receives the original FaultException.
                HandleException(this.ParseServerException(ex), ref updateTimeoutInterval, state);
                throw;
            }
            catch (CommunicationObjectAbortedException ex)
            {
                HandleException(ex, ref updateTimeoutInterval, state);
                throw;
            }
            catch (EndpointNotFoundException ex)
            {
                HandleException(ex, ref updateTimeoutInterval, state);
                throw;
            }
            catch (CommunicationException ex)
            {
                HandleException(ex, ref updateTimeoutInterval, state);
                throw;
            }
            catch (Exception ex)
            {
                HandleException(ex, ref updateTimeoutInterval, state);
                throw;
            }

            // Reached only when the save succeeds, since every handler rethrows.
            this.next();


        }
        /// <summary>
        /// Saves the object begin.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <param name="callback">The callback.</param>
        /// <param name="asyncState">State of the async.</param>
        /// <returns></returns>
        public IAsyncResult SaveObjectBegin(object obj, AsyncCallback callback, object asyncState)
        {
            return this.CallSaveObjectBegin(this.user, obj, callback, asyncState);
        }
        /// <summary>
        /// Saves the object end.
        /// </summary>
        /// <param name="result">The result.</param>
        public void SaveObjectEnd(IAsyncResult result)
        {
            this.CallSaveObjectEnd(result);
        }

        /// <summary>
        /// Deletes the object.
        /// </summary>
        /// <param name="obj">The obj.</param>
        public void DeleteObject(object obj)
        {
            // Captured before the object may be swapped for its wrapped data object below, so the
            // state is that of the object the caller passed.
            var oss = this.GetObjectState(obj);
            object[] args = new object[1];
            string typeName = obj.GetType().FullName;

            // Dynamic entities are sent as their underlying object plus a one-entry dictionary
            // that maps the proxy's full type name to its IMDataObject; plain objects go with a
            // null argument and their own type name.
            if (obj is Torsalin.EntityFramework.DynamicProxies.ITorsalinDynamicEntityObject)
            {
                // When the public OriginalObjectType field holds another dynamic entity, the call
                // targets that inner object, and the type name is read one level further down,
                // from the inner object's own OriginalObjectType field.
                if (GetFieldVal("OriginalObjectType", obj) is Torsalin.EntityFramework.DynamicProxies.ITorsalinDynamicEntityObject)
                {
                    var ioType = GetPropertyVal("IMDataObject", obj);
                    args[0] = new System.Collections.Generic.Dictionary<string, object> { { obj.GetType().FullName, ioType} };
                    obj = GetFieldVal("OriginalObjectType", obj);
                    typeName = GetFieldVal("OriginalObjectType", obj).GetType().FullName;
                }
                else
                {
                    // Otherwise the proxy's type name is kept, and the object is replaced by its
                    // DataObject only when that property is non-null.
                    var ioType = GetPropertyVal("IMDataObject", obj);
                    args[0] = new System.Collections.Generic.Dictionary<string, object> { { obj.GetType().FullName, ioType } };

                    var dynProp = GetPropertyVal("DataObject", obj);
                    if (dynProp != null)
                        obj = dynProp;
                }

            }
            else
                args[0] = null;

            try
            {
                // The object is first marked deleted through Client; RemoveObject then receives
                // the user, the type name and args, whose single element is the dictionary or
                // null.
                this.InvokeMethod("MarkObjectAsDeleted", this.Client, new object[] { obj });
                this.InvokeMethod("RemoveObject", this.Client, new object[] { this.user, typeName, args });
            }
            catch (ClientContextException ex)
            {
                HandleException(ex, ref updateTimeoutInterval, oss);
                throw;
            }
            catch (FaultException<ServerContextFault> ex)
            {
                HandleException(this.ParseServerException(ex), ref updateTimeoutInterval, oss);
                throw;
            }
            catch (CommunicationObjectAbortedException ex)
            {
                HandleException(ex, ref updateTimeoutInterval, oss);
                throw;
            }
            catch (EndpointNotFoundException ex)
            {
                HandleException(ex, ref updateTimeoutInterval, oss);
                throw;
            }
            catch (CommunicationException ex)
            {
                HandleException(ex, ref updateTimeoutInterval, oss);
                throw;
            }
            catch (Exception ex)
            {
                HandleException(ex, ref updateTimeoutInterval, oss);
                throw;
            }
        }

        /// <summary>
        /// Only Added, Modified and Deleted are passed on; Detached, Unchanged, a missing
        /// RIEntityDataAdapter property or a null adapter all report Unchanged. The state name is
        /// parsed case-insensitively, e.g. EntityState.Modified becomes ObjectState.Modified.
        /// </summary>
        private ObjectState GetObjectState(object obj)
        {
            var adapterProp = obj.GetType().GetProperty("RIEntityDataAdapter");

            if (adapterProp == null)
                return ObjectState.Unchanged;

            var prop = adapterProp.GetValue(obj, null) as Torsalin.Common.Data.EntityDataAdapter.RIEntityDataAdapter;

            if (prop == null)
                return ObjectState.Unchanged;

            if (prop.EntityState != System.Data.EntityState.Deleted && prop.EntityState != System.Data.EntityState.Added &&
                prop.EntityState != System.Data.EntityState.Modified)
                return ObjectState.Unchanged;

            return
                (ObjectState)Enum.Parse(typeof(ObjectState), prop.EntityState.ToString(), true);
        }

        /// <summary>
        /// Wraps the fault's detail together with this context; state defaults to Unchanged, as in
        /// the SaveObject and DeleteObject calls.
        /// </summary>
        private ClientContextException ParseServerException(FaultException<ServerContextFault> ex, ObjectState state = ObjectState.Unchanged)
        {
            //Failed at server site
            var serverEx = new ClientContextException(ex.Detail, this);

            serverEx.State = state;

            return serverEx;
        }

        #region validation
        /// <summary>
        /// Validates the object.
        /// </summary>
        /// <param name="obj">The obj.</param>
        public void ValidateObject(object obj)
        {
            // Local rules run first and throw before any server call, so an object that fails them
            // never reaches ValidateObjects.
            this.ValidateSimpleRules(obj);
            this.InvokeMethod("ValidateObjects", this.Client, new object[] { this.user, obj });
        }
        /// <summary>
        /// Validates the object begin.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <param name="callback">The callback.</param>
        /// <param name="asyncState">State of the async.</param>
        /// <returns></returns>
        public IAsyncResult ValidateObjectBegin(object obj, AsyncCallback callback, object asyncState)
        {
            // A local rule failure throws synchronously from the Begin call instead of surfacing
            // in ValidateObjectEnd.
            this.ValidateSimpleRules(obj);
            return this.CallValidateObjectBegin(this.user, obj, callback, asyncState);
        }
        /// <summary>
        /// Validates the object end.
        /// </summary>
        /// <param name="result">The result.</param>
        public void ValidateObjectEnd(IAsyncResult result)
        {
            this.CallValidateObjectEnd(result);
        }


        private void ValidateSimpleRules(object obj)
        {
            // Objects without an htDod entry skip local validation entirely; the cast accepts null
            // but throws if an entry holds another type.
            var objInterface = (RIAConfiguration.DOD.UserInterfaceDefinition)htDod[obj];
            if (objInterface != null)
            {
                var errorList = new List<Torsalin.Exceptions.ValidationException>();
                // The path is built from the public DODName and ObjectName properties, e.g. Sales
                // and Order give Sales.Order, and a missing ObjectName gives Sales. instead. Every
                // collected error is thrown together in one ValidationException.
                this.validateSimpleRules(obj, this.GetPropertyVal("DODName", obj) + "." + this.GetPropertyVal("ObjectName", obj), errorList);
                if (errorList.Count > 0)
                    throw new Torsalin.Exceptions.ValidationException(errorList);
            }
        }


        private void validateSimpleRules(object obj, string objPath, List<Torsalin.Exceptions.ValidationException> errorList)
        {
        }

        #endregion validation

        /// <summary>
        /// Processes the object.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <param name="methodName">Name of the method.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns></returns>
        public object ProcessObject(object obj, string methodName, Dictionary<object, object> parameters)
        {

            // Runs a named server-side method on obj with the given parameter dictionary and
            // returns the service's reply, or null when the client type has no ProcessObjects.
            var ret = this.InvokeMethod("ProcessObjects", this.Client, new object[] { this.user, obj, methodName, parameters });
            return ret;
        }

        /// <summary>
        /// Processes the object begin.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <param name="methodName">Name of the method.</param>
        /// <param name="parameters">The parameters.</param>
        /// <param name="callback">The callback.</param>
        /// <param name="asyncState">State of the async.</param>
        /// <returns></returns>
        public IAsyncResult ProcessObjectBegin(object obj, string methodName, Dictionary<object, object> parameters, AsyncCallback callback, object asyncState)
        {
            return this.CallProcessObjectBegin(this.user, obj, methodName, parameters, callback, asyncState);
        }

        /// <summary>
        /// Processes the object end.
        /// </summary>
        /// <param name="asyncResult">The async result.</param>
        /// <returns></returns>
        public object ProcessObjectEnd(IAsyncResult asyncResult)
        {
            return this.CallProcessObjectEnd(asyncResult);
        }

        /// <summary>
        /// Marks the object as unchanged.
        /// </summary>
        /// <param name="obj">The obj.</param>
        public void MarkObjectAsUnchanged(object obj)
        {
            this.InvokeMethod("MarkObjectAsUnchanged", this.Client, new object[] { obj });
        }

        /// <summary>
        /// Accepts the changes.
        /// </summary>
        /// <param name="obj">The obj.</param>
        public void AcceptChanges(object obj)
        {
            this.InvokeMethod("AcceptChanges", this.Client, new object[] { obj });
        }

        /// <summary>
        /// Marks the object as deleted.
        /// </summary>
        /// <param name="obj">The obj.</param>
        public void MarkObjectAsDeleted(object obj)
        {
            this.InvokeMethod("MarkObjectAsDeleted", this.Client, new object[] { obj });
        }
        public string SessionID { get; set; }

        public void Create(object obj)
        {
            // Creating is saving: it shares SaveObject's exception handling and its follow-up step
            // after success.
            this.SaveObject(obj);
        }

        public TResult PerformOperation<TResult>(ClientOperation<TResult> operation)
        {
            // The operation drives this context itself and returns its own result.
            return operation.Perform(this);
        }
        #endregion IClientContext data management methods
        #region IClientContext subscribtion methods

        /// <summary>
        /// Subscribes all workspace entities, to the specified listener. The listener gets updates for all entities in the workspace according to client's privileges.
        /// </summary>
        /// <param name="listener">The listener.</param>
        public void SubscribeAll(IContextListener listener)
        {
            this.SubscribeAllBegin(listener, null, null);
        }


        public IAsyncResult SubscribeAllBegin(IContextListener listener, AsyncCallback callback, object asyncState)
        {
            return null;
        }

        /// <summary>
        /// Subscribes all workspace entities, to the specified listener. The listener gets updates for all entities in the workspace according to client's privileges.
        /// </summary>
        /// <param name="result">The result.</param>
        public void SubscribeAllEnd(IAsyncResult result)
        {
            if (result != null)
                ((IDisposable)result.AsyncWaitHandle).Dispose();
        }

        /// <summary>
        /// Subscribes to updates of entities in memory, according to specified subscriber options.
        /// </summary>
        /// <param name="clientSubscribtion">The client subscribtion.</param>
        public void Subscribe(ClientSubscription clientSubscribtion)
        {
            // Begins the subscription and drops the handle, so no SubscribeEnd follows.
            this.SubscribeBegin(clientSubscribtion, null, null);
        }

        
        public IAsyncResult SubscribeBegin(ClientSubscription clientSubscribtion, AsyncCallback callback, object asyncState)
        {
            // Only subscriptions that pass the contract check are kept. Others are logged and
            // produce a null result, so callers must allow for null.
            if (this.CheckSubscribtionContract(clientSubscribtion))
            {
                // The first subscription starts the context: its notify thread hands the callback's
                // notices to the subscriptions.
                if (this.State == ClientContextState.Empty)
                    this.Start();
                // The subscription's query stays here and is applied to the notices of the
                // context's one subscription on the server, made with the first of them.
                lock (this.lockObject)
                {
                    // The reference comparison makes subscribing the same instance again harmless.
                    if (!this.clientSubscribtions.Any(s => ReferenceEquals(s, clientSubscribtion)))
                        this.clientSubscribtions.Add(clientSubscribtion);
                    // Only the first subscription since Start reaches the server; later ones are
                    // kept locally and return null, which leaves their callers nothing to pass to
                    // SubscribeEnd.
                    if (this.channelSubscription != null)
                        return null;
                    // The channel subscription takes only the first subscription's listener and
                    // stays bound to it even after that subscription is unsubscribed.
                    this.channelSubscription = new ClientSubscription(clientSubscribtion.Listener);
                }
                // The server call runs outside the lock, so slow networking does not hold up the
                // notify thread's snapshot.
                return this.CallSubscribeBegin(this.user, this.channelSubscription, callback, asyncState);
            }

            // {0} becomes DODName.ClassName, read through dynamic from the subscription's
            // Expression, so an expression without those members throws at run time; {1} is the
            // callback contract's type name. The ArgumentException receives the unformatted
            // template.
            var msg = "Provided notification listener does not implement {1} interface required to registrate for {0}. Subscription attempt will be ignored.";

            (new global::Torsalin.Common.Environment.ClientLogger()).LogError(string.Format(msg, ((dynamic)clientSubscribtion.Expression).DODName + "." + ((dynamic)clientSubscribtion.Expression).ClassName, typeof(ClientServiceMainContractCallback).Name), new ArgumentException(msg));

            return null;
        }

        /// <summary>
        /// Subscribe to updates of entities in memory, according to specified subscriber options.
        /// NOTE Call this methiod for instant connection clients only!
        /// </summary>
        /// <param name="result">The result.</param>
        public void SubscribeEnd(IAsyncResult result)
        {
            // Pass only a non-null result from SubscribeBegin; it returns null for rejected
            // subscriptions and for every subscription after the first.
            this.CallSubscribeEnd(result);
        }

        /// <summary>
        /// ReSubscribes the client and all listeners defined in the clients's list of subscribers list
        /// <remarks>This is useful for updating the client subscribed listeners list after disconnects, timeouts etc.</remarks>
        /// </summary>
        /// <param name="unsubscribeAll">if set to <c>true</c> [unsubscribe all].</param>
        private void ReSubscribe(bool unsubscribeAll = false)
        {
            // Runs under lockObject. The context's subscription on the server is unsubscribed
            // and then subscribed again, both without waiting for completion.
            if ((this.clientSubscribtions != null))
                lock (this.lockObject)
                {
                    // The ping recovery path calls this with the default false, so it skips
                    // UnsubscribeAll.
                    if (unsubscribeAll)
                        this.UnsubscribeAll();
                    // The subscriptions' queries stay here: the context's one subscription on the
                    // server is made again.
                    if (this.channelSubscription != null)
                    {
                        this.CallUnsubscribeBegin(this.user, this.channelSubscription, null, null);
                        this.CallSubscribeBegin(this.user, this.channelSubscription, null, null);
                    }
                }
        }

        /// <summary>
        /// Unsubscribes from events notification by listener.
        /// </summary>
        /// <param name="listener">The listener.</param>
        public void UnsubscribeListener(IContextListener listener)
        {

        }

        /// <summary>
        /// Begins unsubscribing from events notification by listener.
        /// </summary>
        /// <param name="listener">The listener.</param>
        /// <param name="callback">The callback.</param>
        /// <param name="asyncState">State of the async.</param>
        /// <returns></returns>
        public IAsyncResult UnsubscribeListenerBegin(IContextListener listener, AsyncCallback callback, object asyncState)
        {
            return null;
        }

        /// <summary>
        /// End unsubscribing from events notification by listener.
        /// </summary>
        /// <param name="result">The result.</param>
        public void UnsubscribeListenerEnd(IAsyncResult result)
        {

        }

        /// <summary>
        /// Unsubscribes from defferent entities events according to specified unsubscriber options.
        /// </summary>
        /// <param name="clientSubscribtion">The client subscribtion.</param>
        /// <param name="skipOpen">if set to <c>true</c> [skip open].</param>
        public void Unsubscribe(ClientSubscription clientSubscribtion, bool skipOpen = false)
        {
            // A rejected subscription returns here before UnsubscribeBegin, which checks the
            // contract again.
            if (!this.CheckSubscribtionContract(clientSubscribtion)) return;
            this.UnsubscribeBegin(clientSubscribtion, null, null);
        }

        /// <summary>
        /// Subscribe to updates of entities in memory, according to specified subscriber options.
        /// </summary>
        /// <param name="clientSubscribtion">The client subscribtion.</param>
        /// <param name="callback">The callback.</param>
        /// <param name="asyncState">State of the async.</param>
        /// <returns></returns>
        public IAsyncResult UnsubscribeBegin(ClientSubscription clientSubscribtion, AsyncCallback callback, object asyncState)
        {
            // The subscription leaves this context's list; the context's subscription on the
            // server stays for the others.
            if (this.CheckSubscribtionContract(clientSubscribtion))
                lock (this.lockObject)
                    this.clientSubscribtions.RemoveAll(s => ReferenceEquals(s, clientSubscribtion));
            return null;
        }

        /// <summary>
        /// Unsubscribe from events notification from request provider for listener, according to listener subscribtion options.
        /// </summary>
        /// <param name="result">The result.</param>
        public void UnsubscribeEnd(IAsyncResult result)
        {
            this.CallUnsubscribeEnd(result);
        }

        #endregion IClientContext subscribtion methods

        #region IClientContext Members

        /// <summary>
        /// Sends the message.
        /// </summary>
        /// <param name="to">To.</param>
        /// <param name="from">From.</param>
        /// <param name="subject">The subject.</param>
        /// <param name="obj">The obj.</param>
        public void SendMessage(string to, string from, string subject, object obj)
        {
            // A null clientId is passed as the fifth argument; the body travels as a TypedObject.
            this.InvokeMethod("SendMessage", this.Client, new object[] { to, from, subject, new TypedObject(obj), null });
        }

        /// <summary>
        /// Sends the message.
        /// </summary>
        /// <param name="to">To.</param>
        /// <param name="from">From.</param>
        /// <param name="subject">The subject.</param>
        /// <param name="obj">The obj.</param>
        /// <param name="clientId">The client id.</param>
        public void SendMessage(string to, string from, string subject, object obj, string clientId)
        {
            // clientId travels as the fifth argument, and no UserInfo goes with messages.
            this.InvokeMethod("SendMessage", this.Client, new object[] { to, from, subject, new TypedObject(obj), clientId });
        }

        /// <summary>
        /// Notifies the specified entry.
        /// </summary>
        /// <param name="entry">The entry.</param>
        public void Notify(EntityStateEntry entry)
        {
            // Pushes one change entry to the server together with the user; NotifyBegin is the
            // non-blocking form.
            this.InvokeMethod("Notify", this.Client, new object[] { this.user, entry });
        }

        public IAsyncResult NotifyBegin(EntityStateEntry entry, AsyncCallback callback, object asyncState)
        {
            return this.CallNotifyBegin(this.user, entry, callback, asyncState);
        }

        public void NotifyEnd(IAsyncResult asyncResult)
        {
            this.CallNotifyEnd(asyncResult);
        }

        #endregion

        #region Data Evaluators for binding

        /// <summary>
        /// Resolves one data-binding definition to a value according to its SourceType. dataDef
        /// must be a DataSourceDefinition, since the switch casts it. Property, field and method
        /// sources also need a non-null dataObject, while constants ignore it. Unhandled types, and
        /// Custom types that are not an IDataSourceEvaluator, yield null.
        /// </summary>
        public object GetDataByDefinition(Torsalin.MetaData.Interfaces.IDataDefinition dataDef, object dataObject = null, FilterGroup extraFilters = null)
        {

            object retVal = null;
            switch (((RIAConfiguration.DataSourceDefinition)dataDef).SourceType)
            {
                case RIAConfiguration.DataSourceDefinition.SourceTypeEnum.Constant:
                    return (dataDef as global::Torsalin.MetaData.Configuration.ConstantBindingDefinition).Value;
                case RIAConfiguration.DataSourceDefinition.SourceTypeEnum.ConstantList:
                    return (dataDef as global::Torsalin.MetaData.Configuration.ConstantListDefinition).Value;
                case RIAConfiguration.DataSourceDefinition.SourceTypeEnum.CurrentUser:
                    // Starts from the user converted by ToType, then overrides that value when
                    // UserDataSource has the form Property.Name.
                    retVal = Torsalin.Common.Util.ToType((dataDef as global::Torsalin.MetaData.Configuration.CurrentUserBindingDefinition).UserDataSource, this.CurrentUser);
                    var properties = this.CurrentUser.GetPropertyValues();
                    // Accepts letters, digits, underscore and hyphen after the eight-character
                    // prefix, e.g. Property.Email yields Email; the dot is unescaped, so
                    // PropertyXEmail matches the same way.
                    var prop3 = System.Text.RegularExpressions.Regex.Match((dataDef as global::Torsalin.MetaData.Configuration.CurrentUserBindingDefinition).UserDataSource, "^Property.([a-zA-Z0-9_-]{1,})$");
                    if (prop3.Success)
                    {
                        // The name is cut from UserDataSource at the group's index and length; a
                        // name missing from the user's property values gives null, not the ToType
                        // result.
                        var propname = ((RIAConfiguration.DataSourceDefinition)dataDef).UserDataSource.Substring(prop3.Groups[1].Index, prop3.Groups[1].Length);
                        if (properties.ContainsKey(propname)) retVal = properties[propname];
                        else retVal = null;
                    }
                    return retVal;
                case RIAConfiguration.DataSourceDefinition.SourceTypeEnum.EntityFramework:
                case RIAConfiguration.DataSourceDefinition.SourceTypeEnum.LocalProperty:
                case RIAConfiguration.DataSourceDefinition.SourceTypeEnum.RelatedProperty:
                    // A group binding loads every entity of ValueTypeAssembly.ValueType, e.g.
                    // Sales.Model and Order give Sales.Model.Order, through the untyped getList
                    // with an empty QueryArgs.
                    if (dataDef is Torsalin.MetaData.Configuration.GroupBindingDefinition)
                    {
                        var objectDef = (dataDef as Torsalin.MetaData.Configuration.GroupBindingDefinition);
                        return getList(Type.GetType(objectDef.ValueTypeAssembly + "." + objectDef.ValueType), new global::Torsalin.Common.Querying.QueryArgs());
                    }
                    else
                    {
                        // Other property bindings read the named public property of dataObject,
                        // which throws ArgumentException when the property is missing.
                        var type = dataObject.GetType();
                        if (extraFilters == null)
                            extraFilters = new FilterGroup();

                        object retObj = GetPropertyValue(type, (dataDef as global::Torsalin.MetaData.Configuration.LocalPropertyBindingDefinition).UserDataSource, dataObject);
                        var retList = retObj as IList;
                        // A list result is filtered: its element type is inferred,
                        // FilterUtils.ApplyFilters is closed over that type by reflection, and it
                        // is applied with extraFilters, which default to an empty group.
                        if (retList != null)
                        {
                            var type2 = retList.InferType();

                            var method = typeof(Torsalin.Common.Querying.Filters.FilterUtils).GetMethod("ApplyFilters");
                            var tp = method.MakeGenericMethod(type2);

                            return
                                    tp.Invoke(null, new object[]
                                    {
                                        retList, extraFilters
                                    });
                        }
                        // A value that is not a list comes back unfiltered.
                        return (retVal = retObj);
                    }
                case RIAConfiguration.DataSourceDefinition.SourceTypeEnum.LocalField:
                    var field = (dataDef as global::Torsalin.MetaData.Configuration.LocalFieldBindingDefinition).UserDataSource;
                    // A missing field gives null, unlike a missing property above.
                    retVal = GetFieldVal(field, dataObject);
                    return retVal;
                case RIAConfiguration.DataSourceDefinition.SourceTypeEnum.Method:
                    // Each parameter of the named method is filled from the matching parameter
                    // definition, evaluated against dataObject.
                    return InvokeMethod(dataObject.GetType(), (dataDef as global::Torsalin.MetaData.Configuration.MethodBindingDefinition).UserDataSource, dataObject, (dataDef as global::Torsalin.MetaData.Configuration.MethodBindingDefinition).Parameters);
                case RIAConfiguration.DataSourceDefinition.SourceTypeEnum.EnumMember:
                    var enumString = (dataDef as global::Torsalin.MetaData.Configuration.CustomBindingDefinition).UserDataSource;
                    // Splits at the first dot: Color.Red gives the enum type Color and the member
                    // Red, while A.B.C gives type A and member B.C. A string without a dot makes
                    // Substring throw ArgumentOutOfRangeException.
                    int dotIndex = enumString.IndexOf('.');
                    var objType = global::Torsalin.Common.Util.EnumTypeByName(enumString.Substring(0, dotIndex));
                    return global::Torsalin.Common.Util.EnumMemberByName(objType, enumString.Substring(dotIndex + 1, enumString.Length - dotIndex - 1));
                case RIAConfiguration.DataSourceDefinition.SourceTypeEnum.Custom:
                    // A Custom source names a type that is instantiated and then asked for the
                    // value itself.
                    var vm = DataContextUtils.typeInstanceByName(((dataDef as global::Torsalin.MetaData.Configuration.CustomBindingDefinition).UserDataSource)) as global::Torsalin.Interfaces.Data.IDataSourceEvaluator;

                    if (vm != null)
                    {
                        var result = vm.GetDataByDefinition(dataDef,
                            dataObject);
                        return result;
                    }
                    break;
            }
            return null;
        }

        /// <summary>
        /// Turns a configured filter group into a FilterGroup, recursing into nested groups so
        /// their nesting is kept. For each leaf the left data source is evaluated first, and the
        /// result, read dynamically, names the property to filter on.
        /// </summary>
        public FilterGroup GetFilterFromConfiguration(Torsalin.MetaData.Configuration.DataSourceFilterGroupDefinition filterDef, object dataObject = null)
        {
            var retVal = new FilterGroup();
            foreach (var f in filterDef.Filters)
            {
                if (f is Torsalin.MetaData.Configuration.DataSourceFilterGroupDefinition)
                {
                    retVal.Add(this.GetFilterFromConfiguration(f as RIAConfiguration.DataSourceFilterGroupDefinition, dataObject));
                    continue;
                }
                // tVal is dynamic, so member access on it binds at run time and throws when the
                // value lacks UserDataSource or Name.
                dynamic tVal = this.GetDataByDefinition(f.LeftValueDataSource, dataObject);
                switch (f.LeftValueDataSource.SourceType)
                {
                    case RIAConfiguration.DataSourceDefinition.SourceTypeEnum.LocalProperty:
                    case RIAConfiguration.DataSourceDefinition.SourceTypeEnum.RelatedProperty:
                    case RIAConfiguration.DataSourceDefinition.SourceTypeEnum.LocalField:
                    case RIAConfiguration.DataSourceDefinition.SourceTypeEnum.Custom:
                        // For property, field and custom sources the evaluated value must itself
                        // carry UserDataSource; the filter compares that property, using
                        // f.Condition, with the first entry of f.DataSources evaluated against
                        // dataObject.
                        var propDef = new Torsalin.MetaData.Configuration.CustomBindingDefinition() { UserDataSource = tVal.UserDataSource, Name = tVal.Name, SourceType = RIAConfiguration.DataSourceDefinition.SourceTypeEnum.LocalProperty };
                        retVal.Add(new FilterDescriptor(propDef.UserDataSource,
                            f.Condition,
                            this.GetDataByDefinition(f.DataSources.FirstOrDefault(), dataObject as object)));
                        break;
                    default:
                        // For other source types the evaluated value must be a
                        // ConditionalDataSourceDefinition: its DataSource names the property and
                        // supplies the compared value, and its PredicateType takes the place of
                        // f.Condition.
                        propDef = new Torsalin.MetaData.Configuration.CustomBindingDefinition() { UserDataSource = ((Torsalin.MetaData.Configuration.ConditionalDataSourceDefinition)tVal).DataSource.UserDataSource, Name = ((Torsalin.MetaData.Configuration.ConditionalDataSourceDefinition)tVal).DataSource.Name, SourceType = RIAConfiguration.DataSourceDefinition.SourceTypeEnum.LocalProperty };
                        retVal.Add(new FilterDescriptor(propDef.UserDataSource, ((Torsalin.MetaData.Configuration.ConditionalDataSourceDefinition)tVal).PredicateType, this.GetDataByDefinition(((Torsalin.MetaData.Configuration.ConditionalDataSourceDefinition)tVal).DataSource, dataObject as object)));
                        break;
                }

            }
            return retVal;
        }

        private object InvokeMethod(Type type, string methodName, object obj, IEnumerable<Torsalin.MetaData.Interfaces.IDataDefinition> parameters)
        {
            // Parameters are mapped by position: the i-th method parameter gets the i-th
            // definition evaluated against obj, e.g. a two-parameter method with definitions
            // [Constant 5, LocalField Total] is called with 5 and obj.Total. GetMethod throws
            // AmbiguousMatchException for an overloaded name.
            var meth = type.GetMethod(methodName);

            if (meth == null)
                return null;

            var pp = meth.GetParameters()
                .Select((t, ind) => this.GetDataByDefinition(parameters.ElementAtOrDefault(ind),
                    obj)).ToArray();

            var ret = meth.Invoke(obj, pp);
            return ret;
        }

        private object InvokeMethod(Type type, string methodName, object obj, IEnumerable<Torsalin.MetaData.Interfaces.IDataDefinition> parameters, object dataobj)
        {
            var meth = type.GetMethod(methodName);
            if (meth == null)
                return null;
            var pp = meth.GetParameters()
                .Select((t, ind) => this.GetDataByDefinition(parameters.ElementAtOrDefault(ind),
                    obj)).ToArray();

            var ret = meth.Invoke(obj, pp);
            return ret;
        }

        /// <summary>
        /// Unlike GetPropertyVal, a missing property throws an ArgumentException that names the
        /// type and property; propertyName is converted with ToString, so it need not be a string.
        /// </summary>
        private static object GetPropertyValue(Type type, object propertyName, object obj)
        {
            var prop = type.GetProperty(propertyName.ToString());
            if (prop == null)
                throw new global::System.ArgumentException(string.Format("Property {0}.{1} does not exist", type, propertyName));
            return prop.GetValue(obj, null);
        }
        private object GetFieldValue(Type type, string filedName, object obj)
        {
            var fld = type.GetField(filedName);

            var pp = fld.GetValue(obj);
            return pp;
        }

        private object GetEnumValue(Type type, string enumMemberName, object obj)
        {
            var prop = type.GetMember(enumMemberName).FirstOrDefault();

            return prop;
        }
        #endregion

        #region IGenUIConfigurationManager Members

        /// <summary>
        /// Gets the data object definition.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        public RIAConfiguration.DOD.ObjectDefinition GetDOD(string name)
        {
            // Synchronous form: Begin is called without a callback and End immediately after,
            // which blocks until the reply arrives.
            return (RIAConfiguration.DOD.ObjectDefinition)this.CallGetDODEnd(this.CallGetDODBegin(this.user, name, null, null));
        }

        public IAsyncResult GetDODBegin(string name, AsyncCallback callback, object asyncState)
        {
            return this.CallGetDODBegin(this.user, name, callback, asyncState);
        }

        public RIAConfiguration.DOD.ObjectDefinition GetDODEnd(IAsyncResult asyncResult)
        {
            return (RIAConfiguration.DOD.ObjectDefinition)this.CallGetDODEnd(asyncResult);
        }

        /// <summary>
        /// Gets the data objects definitions.
        /// </summary>
        /// <returns></returns>
        public List<string> GetDODs()
        {
            // Same blocking Begin-then-End pattern as GetDOD; the reply is cast to List<string>.
            return (List<string>)this.CallGetDODsEnd(this.CallGetDODsBegin(this.user, null, null));
        }

        public IAsyncResult GetDODsBegin(AsyncCallback callback, object asyncState)
        {
            return this.CallGetDODsBegin(this.user, callback, asyncState);
        }

        public List<string> GetDODsEnd(IAsyncResult asyncResult)
        {
            return (List<string>)this.CallGetDODsEnd(asyncResult);
        }

        /// <summary>
        /// Gets the data object view.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        public RIAConfiguration.UI.ViewDefinition GetDODView(string name)
        {
            // Same blocking Begin-then-End pattern, with the reply cast to ViewDefinition.
            return (RIAConfiguration.UI.ViewDefinition)this.CallGetDODViewEnd(this.CallGetDODViewBegin(this.user, name, null, null));
        }

        public IAsyncResult GetDODViewBegin(string name, AsyncCallback callback, object asyncState)
        {
            return this.CallGetDODViewBegin(this.user, name, callback, asyncState);
        }

        public RIAConfiguration.UI.ViewDefinition GetDODViewEnd(IAsyncResult asyncResult)
        {
            return (RIAConfiguration.UI.ViewDefinition)this.CallGetDODViewEnd(asyncResult);
        }

        /// <summary>
        /// Gets a specific data object configuration.
        /// </summary>
        /// <param name="dodName">Name of the dod.</param>
        /// <param name="configurationName">Name of the configuration.</param>
        /// <returns></returns>
        public global::Torsalin.MetaData.Interfaces.IConfiguration GetConfiguration(RIAConfiguration.ConfigurationConsumerType consumer, string dodName, string configurationName)
        {
            // Same blocking Begin-then-End pattern, with the reply cast to IConfiguration.
            return (global::Torsalin.MetaData.Interfaces.IConfiguration)this.CallGetConfigurationEnd(this.CallGetConfigurationBegin(this.user, consumer, dodName, configurationName, null, null));
        }

        public IAsyncResult GetConfigurationBegin(RIAConfiguration.ConfigurationConsumerType consumer, string dodName, string configurationName, AsyncCallback callback, object asyncState)
        {
            return this.CallGetConfigurationBegin(this.user, consumer, dodName, configurationName, callback, asyncState);
        }

        public global::Torsalin.MetaData.Interfaces.IConfiguration GetConfigurationEnd(IAsyncResult asyncResult)
        {
            return (global::Torsalin.MetaData.Interfaces.IConfiguration)this.CallGetConfigurationEnd(asyncResult);
        }
        #endregion
        #region Open/Close/Start/Stop
        /// <summary>
        /// Clears every local subscription and the channel subscription before opening.
        /// SubscribeBegin calls this before it adds, so the new subscription survives, but calling
        /// it directly drops all existing ones. The threads are background threads, so they do not
        /// keep the process alive.
        /// </summary>
        public void Start()
        {
            this.notifyThread = new Thread(this.NotifyThreadProc);
            this.notifyThread.IsBackground = true;
            this.pingThread = new Thread(this.PingThreadProc);
            this.pingThread.IsBackground = true;
            this.clientSubscribtions.Clear();
            this.channelSubscription = null;
            this.Open();
        }

        /// <summary>
        /// Each Join waits at most waitTimeout milliseconds, 300 by default, and returns even if
        /// the thread is still running; errors are swallowed so that UnsubscribeAll and
        /// CloseConnection always run.
        /// </summary>
        public void Stop(int waitTimeout = 300)
        {
            //Don't Unsubscribe, because it will be done in Close() method
            try
            {
                if (this.stopEvent != null)
                {
                    this.stopEvent.Set();
                    if (this.pingThread != null) {
                        this.pingThread.Join(waitTimeout);
                    }
                    if (this.notifyThread != null)
                        this.notifyThread.Join(waitTimeout);
                }

            }
            catch (Exception)
            {
            }
            this.UnsubscribeAll();
            this.CloseConnection();
        }

        /// <summary>
        /// The loop ends only when stopEvent is set, and then only after the ping thread has
        /// finished.
        /// </summary>
        private void NotifyThreadProc()
        {
            while (true)
            {
                // WaitOne(0) polls the event without blocking.
                if (this.stopEvent != null && this.stopEvent.WaitOne(0, false))
                {
                    // Joins without a timeout, so the notify thread outlives the ping thread.
                    if (this.pingThread != null) this.pingThread.Join();
                    break;
                }
                // While the context is closed, notices stay in the callback and are polled again
                // every 100 ms.
                if (this.State == ClientContextState.Closed)
                {
                    Thread.Sleep(100);
                    continue;
                }

                try
                {
                    //Notify Listeners
                    foreach (EntityStateEntry entry in this.TakeChangeEvents())
                    {
                        if (this.lastSavedEntry == entry) continue;

                        this.lastSavedEntry = null;

                        // Each subscription of this context applies its own query to the entry and
                        // hands what passes to its listener.
                        ClientSubscription[] subscriptions;
                        // A snapshot taken under the lock lets subscriptions be added or removed
                        // while listeners run, without blocking them.
                        lock (this.lockObject)
                            subscriptions = this.clientSubscribtions.ToArray();
                        foreach (var subscription in subscriptions)
                            subscription.Update(entry);
                        try
                        {
                            // The entry's changes are accepted only after every subscription has
                            // seen it; a failure here is ignored so the remaining notices are
                            // still delivered.
                            entry.AcceptChanges();
                        }
                        catch (Exception)
                        {
                        }
                    }
                    //Apply Queued Subscriptions
                    if (this.needUpdateSubscribtionsList)
                    {
                        // The flag is checked again under the lock because another thread may have
                        // applied the update between the first check and taking the lock.
                        lock (this.lockObject)
                            if (needUpdateSubscribtionsList)
                            {
                                // Keeps only the subscriptions also found in tmpSubscribtions,
                                // compared with ==: with [A, B, C] here and [A, C] there, B is
                                // removed.
                                this.clientSubscribtions.RemoveAll(subcription =>
                                    (from tmp in tmpSubscribtions
                                     where tmp == subcription
                                     select tmp).DefaultIfEmpty(null).FirstOrDefault() == null);
                                needUpdateSubscribtionsList = false;
                            }
                    }
                }
                catch (Exception)
                {
                }

                // Waits for the callback's next notice (or 100 ms) between polling passes.
                var updateEvent = this.GetPropertyVal("UpdateEvent", this.callbackInstance) as WaitHandle;
                if (updateEvent != null)
                    updateEvent.WaitOne(100);
                else
                    Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Takes the notices the model's callback (ClientContextCallback) has received so far.
        /// </summary>
        private List<EntityStateEntry> TakeChangeEvents()
        {
            // callbackInstance is read by property name; when ChangeEvents or
            // ChangeEventsSyncObject is missing or null, nothing is taken.
            var events = this.GetPropertyVal("ChangeEvents", this.callbackInstance) as List<EntityStateEntry>;
            var syncObject = this.GetPropertyVal("ChangeEventsSyncObject", this.callbackInstance);
            if (events == null || syncObject == null)
                return new List<EntityStateEntry>();
            // The copy and the clear happen under the callback's own lock, so a notice added
            // concurrently lands in the next take rather than being lost or seen twice.
            lock (syncObject)
            {
                var taken = new List<EntityStateEntry>(events);
                events.Clear();
                return taken;
            }
        }


        /// <summary>
        /// Each round starts with a timed wait of pingTimerPeriodInterval on stopEvent; once it is
        /// signalled, the thread unsubscribes everything and exits. stopEvent must exist before
        /// this thread runs, because it is used without a null check.
        /// </summary>
        private void PingThreadProc()
        {
            while (true)
            {
                if (this.stopEvent.WaitOne(this.pingTimerPeriodInterval, false))
                {
                    this.UnsubscribeAll();
                    break;
                }

                try
                {
                    this.continuePingEvent.Set();
                    // Pings go out only while the state is Open; otherwise the round ends at once.
                    if (this.State == ClientContextState.Empty) continue;
                    if (this.State != ClientContextState.Open) continue;

                    // Sends one ping per local subscription in parallel. Each worker blocks on its
                    // own event until the ping callback finishes, so the round ends only when
                    // every ping has answered or failed.
                    Parallel.ForEach(this.clientSubscribtions, clientSubscribtion =>
                    {
                        if (clientSubscribtion == null) return;
                        using (var mut = new global::System.Threading.ManualResetEvent(false))
                        {
                            try
                            {
                                // If BeginPing throws synchronously, control jumps to the catch
                                // below and skips mut.WaitOne, so the worker is not left waiting.
                                this.CallPingBegin(this.user, 5,
                                    ar =>
                                    {
                                        try
                                        {
                                            // AliveCheckCount falls by one per answered ping and
                                            // rises by one per failure.
                                            if (clientSubscribtion != null)
                                                clientSubscribtion.AliveCheckCount -= 1;
                                            // The server's reply sets the wait used after this
                                            // round.
                                            updateTimeoutInterval = this.CallPingEnd(ar);
                                            // The remote version is fetched once, by the first
                                            // successful ping, through a ClientContextVersion
                                            // method on Client called with no parameters.
                                            if (this.remoteVersion == null)
                                                this.remoteVersion = this.InvokeMethod<ClientContextParameters>("ClientContextVersion", this.Client, null);
                                            this.continuePingEvent.Set();
                                            this.CallEndState(ClientContextState.Open);
                                            mut.Set();
                                        }
                                        catch (Exception ex)
                                        {
                                            this.continuePingEvent.Set();
                                            mut.Set();
                                            if (clientSubscribtion != null)
                                                clientSubscribtion.AliveCheckCount += 1;
                                            // An aborted channel starts recovery: the state moves
                                            // to Closed, next() runs, the channel subscription is
                                            // renewed on the server, and each local subscription
                                            // is passed to Subscribe again, with errors ignored so
                                            // one failure does not stop the rest.
                                            if (ex is CommunicationObjectAbortedException)
                                            {

                                                this.CallBeginState(ClientContextState.Closed);

                                                this.next();

                                                this.ReSubscribe();

                                                foreach (var subscription in this.clientSubscribtions)
                                                {
                                                    try
                                                    {
                                                        this.Subscribe(subscription);
                                                    }
                                                    catch (Exception)
                                                    {
                                                    }
                                                }
                                            }
                                        }
                                    }, null);
                                // The worker stays blocked until the callback sets this event,
                                // which happens on both the success and failure paths.
                                mut.WaitOne();
                            }
                            catch (Exception)
                            {
                            }
                        }
                    });
                    // A pending set from this round lets the auto-reset wait return at once and
                    // resets the event; otherwise it waits up to updateTimeoutInterval
                    // milliseconds, and 0 means no wait.
                    this.continuePingEvent.WaitOne(this.updateTimeoutInterval, false);
                }
                catch (Exception)
                {
                }

                // Yields the rest of the time slice before the next round.
                Thread.Sleep(0);
            }
        }

        /// <summary>
        /// Fire and forget: the Begin result is dropped, so no End call follows.
        /// </summary>
        private void UnsubscribeAll()
        {
            this.UnsubscribeAllBegin(null, null);
        }

        private IAsyncResult UnsubscribeAllBegin(AsyncCallback callback, object asyncState)
        {
            return CallUnsubscribeAllBegin(this.user, callback, asyncState);
        }

        private void UnsubscribeAllEnd(IAsyncResult result)
        {
            this.CallUnsubscribeAllEnd(result);
        }

        /// <summary>
        /// Both callers pass ref updateTimeoutInterval as restTryCount, so the parameter aliases
        /// the field being updated.
        /// </summary>
        private void HandleException(Exception ex, ref int restTryCount, ObjectState state = ObjectState.Unchanged)
        {
            // A non-positive count is raised by one, e.g. 0 becomes 1, which keeps the product
            // below from staying at zero.
            if (restTryCount <= 0)
                ++restTryCount;

            // The exception is reduced to its innermost cause, and the switch matches that cause
            // by its simple type name.
            var te = ex.GetBaseException();

            while (te.InnerException != null)
                te = te.InnerException;
            
            switch (te.GetType().Name)
            {
                // An aborted channel marks the context Closed and runs next() without touching the
                // interval.
                case "CommunicationObjectAbortedException":
                    {
                        CallBeginState(ClientContextState.Closed);
                        next();
                        break;
                    }
                default:
                    // Because restTryCount is the interval itself, the interval is squared and
                    // capped: 0 becomes 1 and then 1, 200 becomes 40000, and 300 gives 90000,
                    // which is capped at 50000. The comparison uses long, so an interval such as
                    // 100000, whose square overflows int, still hits the cap.
                    updateTimeoutInterval = (long)restTryCount*updateTimeoutInterval > 50000 ? 50000 : restTryCount*updateTimeoutInterval;
                    break;
            }
        }
        #endregion
        #region Event Handlers and Properties
        /// <summary>
        /// Occurs when state changed.
        /// </summary>
        public event StateEventHandler StateChanges;

        /// <summary>
        /// Gets or sets the current state of the user.
        /// </summary>
        /// <value>The state of the user.</value>
        public Torsalin.Interfaces.Environment.IUser CurrentUser
        {
            get
            {
                return this.currentUser;
            }
            set
            {
                this.currentUser = value;
            }
        }
        /// <summary>
        /// Gets or sets the object instance that owns the service.
        /// </summary>
        /// <value>The client.</value>
        internal object Client
        {
            // Target of every reflective service call; InvokeMethod calls GetType on it, so it
            // must be set before any operation.
            get;
            private set;
        }
        #endregion


        #region IDisposable Members
        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        private void Dispose(bool disposing)
        {
            // Repeat calls return at once; with disposing true the context is stopped, which can
            // take up to 300 ms for each thread join.
            if (this.disposed) return;
            this.beginDisposing = true;
            if (disposing)
                this.Stop();
            this.disposed = true;
        }
        #endregion

        /// <summary>
        /// The flag values are powers of two and differ from System.Data.EntityState's numbers
        /// (Unchanged 2, Added 4, Deleted 8, Modified 16), so GetObjectState converts by name:
        /// EntityState.Modified maps to Modified = 4, whereas a numeric cast of 16 would give no
        /// defined member.
        /// </summary>
        [Flags]
        private enum ObjectState
        {
            Unchanged = 1,
            Added = 2,
            Modified = 4,
            Deleted = 8
        }
    }
    
}
