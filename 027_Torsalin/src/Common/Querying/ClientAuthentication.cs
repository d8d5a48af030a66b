/*
 * Wraps a service client type given at construction: it creates that client by reflection on the
 * stored address and calls its operations by name. Open chooses a binding from the address scheme
 * and builds the client once into Client. It then applies the contract's cycle-aware serializer
 * attribute to the endpoint. The public Authenticate, AuthenticateByHash, DongleAuthenticate and
 * GetUsers methods each go through CallService, which opens on demand, wraps arguments into a
 * message contract if the operation takes one, and unwraps a single-field response.
 * CloseConnection and Dispose clear the client, so a later call opens a fresh one.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Reflection;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Web;
using Torsalin.Exceptions;
using Torsalin.Interfaces.Environment;
using System.Management;
using System.Data;
using NLog;

namespace Torsalin.Common.Querying
{
    public class ClientAuthentication: IClientAuthentication, IDisposable
    {
        #region Поля
        /// <summary>
        /// Holds the client instance created in Open; null means not open, which is what Open tests
        /// before building a new one.
        /// </summary>
        private object _client;
        /// <summary>
        /// Needs a public constructor taking a Binding and an EndpointAddress, since Open passes
        /// exactly those two values to Activator.CreateInstance.
        /// </summary>
        private Type _authenticationServiceType;
        private object _lockObject;
        private string _endPointAdress;
        #endregion
        #region Конструктор
        /// <summary>
        /// конструктор класса
        /// </summary>
        /// <param name="endPointAdress"> относительный адрес сервиса бизнес-логики </param>
        /// <param name="authenticationServiceType"> тип сервиса </param>
        public ClientAuthentication(Type authenticationServiceType, string endPointAdress)
        {
            _authenticationServiceType = authenticationServiceType;
            _lockObject = new object();
            _endPointAdress = endPointAdress;
        }
        #endregion
        #region Методы
        /// <summary>
        /// Creates the generated service client on the address: net.tcp as the data contexts
        /// use it (no security), http with a basic binding.
        /// </summary>
        public void Open()
        {
            // The early return lets CallService call Open before every operation without
            // recreating the client.
            if (Client != null)
                return;
            Binding binding;
            if (_endPointAdress.StartsWith("http", StringComparison.OrdinalIgnoreCase))
            {
                // int.MaxValue lifts the default limit on received message size.
                binding = new BasicHttpBinding { MaxReceivedMessageSize = int.MaxValue };
            }
            else
            {
                // Besides the size limit, the reader quotas for arrays and string content are
                // raised, since large messages would otherwise still hit those separate defaults.
                var tcp = new NetTcpBinding(SecurityMode.None) { MaxReceivedMessageSize = int.MaxValue };
                tcp.ReaderQuotas.MaxArrayLength = int.MaxValue;
                tcp.ReaderQuotas.MaxStringContentLength = int.MaxValue;
                binding = tcp;
            }
            // Activator picks the constructor matching a Binding and an EndpointAddress; a type
            // without one throws here and Client stays null.
            Client = Activator.CreateInstance(_authenticationServiceType, binding, new EndpointAddress(_endPointAdress));
            // the contract's cycle-aware serializer (CyclicReferencesAware) on its operations before the first call:
            // Mono leaves the attribute out of the description and builds the operations before the contract's behaviors
            var endpoint = Client.GetType().GetProperty("Endpoint")?.GetValue(Client, null) as ServiceEndpoint;
            // A client type without a public Endpoint property, or one returning another type,
            // keeps the client open but gets no serializer change.
            if (endpoint == null)
                return;
            // Each matching attribute on the contract type is applied as a client behavior, with
            // null passed for the client runtime.
            foreach (Torsalin.Common.WCF.CyclicReferencesAwareAttribute cyclic in endpoint.Contract.ContractType.GetCustomAttributes(typeof(Torsalin.Common.WCF.CyclicReferencesAwareAttribute), true))
            {
                cyclic.ApplyClientBehavior(endpoint.Contract, endpoint, null);
            }
        }

        /// <summary>
        /// Closes the service client; one that cannot close cleanly is aborted.
        /// </summary>
        public void CloseConnection() {
            // Client is cleared before closing, so even if closing throws, the next Open builds a
            // new client rather than returning early.
            var channel = Client as ICommunicationObject;
            Client = null;
            // A null client, or one that is not a communication object, leaves nothing to close.
            if (channel == null)
                return;
            try
            {
                // Close is tried only on an opened channel; a channel in any other state, such as
                // Faulted, is aborted, because Close on a faulted channel throws.
                if (channel.State == CommunicationState.Opened)
                    channel.Close();
                else
                    channel.Abort();
            }
            catch (Exception)
            {
                // If Close itself fails, for instance on timeout, Abort tears the channel down
                // without waiting.
                channel.Abort();
            }
        }

        private void ApplyHeadersToContext()
        {

        }

        private bool disposed = false;
        private readonly string systemDiskDriveID;
        /// <summary>
        /// Освобождение ресурсов
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Освобождение ресурсов
        /// </summary>
        /// <param name="disposing"></param>
        private void Dispose(bool disposing)
        {
            // The flag makes a repeated Dispose close the connection only once.
            if (!this.disposed)
            {
                if (disposing)
                {
                    CloseConnection();
                }

                disposed = true;
            }
        }

        /// <summary>
        /// Set by Open, cleared by CloseConnection.
        /// </summary>
        internal object Client
        {
            get { return _client; }
            private set { _client = value; }
        }

        public string EndPointAdress
        {
            get { return _endPointAdress; }
        }

        private void reopenConnection()
        {

            // CloseConnection sets Client to null first, so Open's early return does not fire and
            // a new client is built.
            CloseConnection();
                Open();
        }

        public IUser Authenticate(string login, string password)
        {
            var res = CallAuthenticate(login,password);
            return res;
        }

        public IUser AuthenticateByHash(string login, string passwordHash)
        {
            var res = CallAuthenticateByHash(login, passwordHash);
            return res;
        }

        public string DongleAuthenticate(byte[] data)
        {
            var res = CallDongleAuthenticate(data);

            return res;
        }

        public IList<IUser> GetUsers()
        {
            var res = CallGetUsers();
            return res;
        }

        #endregion
        #region Методы вспомогательные

        private T GetPropertyVal<T>(string propName, object obj)
        {
            return (T)GetPropertyVal(propName, obj);
        }

        /// <summary>
        /// Looks up a public property by name on the object's runtime type and reads it without
        /// index arguments.
        /// </summary>
        private object GetPropertyVal(string propName, object obj)
        {
            var type = obj.GetType();
            var prop = type.GetProperty(propName);
            var val = prop.GetValue(obj, null);
            return val;
        }

        private object GetFieldVal(string propName, object obj)
        {
            var type = obj.GetType();
            var prop = type.GetField(propName);
            var val = prop.GetValue(obj);
            return val;
        }

        private void SetPropertyVal(string propName, object obj, object val)
        {
            var type = obj.GetType();
            var prop = type.GetProperty(propName);
            prop.SetValue(obj, val, null);
        }

        private T InvokeMethod<T>(string methName, object obj, object[] parameters)
        {
            return (T)InvokeMethod(methName, obj, parameters);
        }

        private object InvokeMethod(string methName, object obj, object[] parameters)
        {
            var type = obj.GetType();
            var mi = type.GetMethod(methName);
            var r = mi.Invoke(obj, parameters);
            return r;
        }
        private void InvokeMethod(string methName, object obj)
        {
            InvokeMethod(methName, obj, null);
        }

        #endregion

        #region Вызовы методов

        /// <summary>
        /// Calls an operation of the generated client (opened on first use). Its operations take
        /// one request message built from the arguments and return a response message whose single
        /// field is the result.
        /// </summary>
        private object CallService(string methName, params object[] args)
        {
            Open();
            // The operation is found by exact name on the client's runtime type, so the names
            // passed by the Call methods must match the generated client's method names.
            var mi = Client.GetType().GetMethod(methName);
            var formal = mi.GetParameters();
            object[] parameters = args;
            // With a single message-contract parameter, the arguments go to that type's
            // constructor instead; e.g. Login with a login and a password becomes one request
            // object built from those two values in that order.
            if (formal.Length == 1 && formal[0].ParameterType.IsDefined(typeof(MessageContractAttribute), false))
                parameters = new[] { Activator.CreateInstance(formal[0].ParameterType, args) };
            var result = mi.Invoke(Client, parameters);
            // A message-contract response is unwrapped to its only public field; with zero or
            // several fields the result is null.
            if (result != null && result.GetType().IsDefined(typeof(MessageContractAttribute), false))
            {
                var fields = result.GetType().GetFields();
                return fields.Length == 1 ? fields[0].GetValue(result) : null;
            }
            return result;
        }

        /// <summary>
        /// The service's operation for sign-in by password is Login.
        /// </summary>
        private IUser CallAuthenticate(string login, string password)
        {
            return (IUser)CallService("Login", login, password);
        }

        private IUser CallAuthenticateByHash(string login, string passwordHash)
        {
            return (IUser)CallService("AuthenticateByHash", login, passwordHash);
        }

        private string CallDongleAuthenticate(byte[] data)
        {
            return (string)CallService("DongleAuthenticate", data);
        }



        private IList<IUser> CallGetUsers()
        {
            // A null or non-enumerable result yields null; otherwise each element is cast to
            // IUser, and an element of another type throws when ToList enumerates it.
            var users = CallService("GetUsers") as System.Collections.IEnumerable;
            return users == null ? null : System.Linq.Enumerable.ToList(System.Linq.Enumerable.Cast<IUser>(users));
        }

        #endregion
    }
}
