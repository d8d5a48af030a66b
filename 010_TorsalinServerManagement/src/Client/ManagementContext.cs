/*
 * Wraps a WCF net.tcp proxy to a remote management server behind IManagementServer, turning each
 * Begin/End pair of the proxy into a blocking call. Construction connects at once through Start.
 * Each remote-operation method first runs Check, which reconnects when the channel is missing,
 * closed or faulted. It then opens an OperationContextScope so that ApplyHeadersToContext can
 * attach the user's session id as a message header. Typed authorisation and management faults
 * become a ManagementException at once; any other failure is retried up to tryOpenCount times,
 * after which the channel is stopped and the error is wrapped.
 */
using Torsalin.Common.Management;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Channels;
using Torsalin.Server.Management.ManagementServerReference;
using System.Threading;
using Torsalin.Common.WCF;
using Torsalin.Common.Querying;
using Torsalin.Interfaces.Environment;

namespace Torsalin.Server.Management.Client
{
    /// <summary>
    /// The managementServer field is the one channel that all operations share. It is null between
    /// a Stop and the next successful Start, which is why the operation methods always go through
    /// Check before they use it.
    /// </summary>
    public class ManagementContext : IManagementServer, IDisposable
    {
        #region Конструкторы

        /// <summary>
        /// Both arguments are required, and an empty address also raises ArgumentNullException. The
        /// connection is opened here, so a server that cannot be reached within tryOpenCount
        /// attempts makes the constructor itself throw ManagementException.
        /// </summary>
        public ManagementContext(String address, IUser currentUser)
        {
            if (String.IsNullOrEmpty(address)) throw new ArgumentNullException("address");
            if (currentUser == null) throw new ArgumentNullException("currentUser");

            this.address = address;
            this._currentUser = currentUser;

            Start();
        }

        /// <summary>
        /// Runs the same teardown as Dispose, so a context that was never disposed still has its
        /// channel closed or aborted when the finalizer runs.
        /// </summary>
        ~ManagementContext()
        {            
            Dispose(false);
        }

        #endregion

        #region Свойства и переменные

        /// <summary>
        /// Set by the first Dispose so that later calls skip the teardown.
        /// </summary>
        private bool disposed = false;
        /// <summary>
        /// Stop sets this to true and a successful Start sets it back to false. Dispose reads it so
        /// it does not stop a channel a second time.
        /// </summary>
        private bool stoped = false;
        String address = null;
        /// <summary>
        /// One shared limit: it is the number of connection attempts in Start and also the number
        /// of attempts each remote operation makes. With 3, a call that keeps failing is sent at
        /// most three times.
        /// </summary>
        private int tryOpenCount = 3;

        /// <summary>
        /// Start replaces this with a new proxy on each connection attempt, and every Stop sets it
        /// back to null.
        /// </summary>
        internal ManagementServerReference.RemoteManagementServerClient managementServer = null;
        /// <summary>
        /// Supplies the session id sent with every request; only the constructor assigns it.
        /// </summary>
        IUser _currentUser;

        #endregion

        #region Публичный Интерфейс

        #region Методы

        /// <summary>
        /// Standard dispose pattern: once the channel has been stopped here, the finalizer is
        /// suppressed.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Методы

        /// <summary>
        /// The disposing flag changes nothing. Both the Dispose path and the finalizer path stop
        /// the channel, unless it is already stopped or the object was already disposed.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (!stoped)
                    Stop();
            }
            // Set even when there was nothing to stop, so a second call does nothing.
            disposed = true;
        }

        #endregion

        #region Методы
        
        /// <summary>
        /// Registers the object under the given name on the server. A successful call leaves
        /// through the break. A typed server fault leaves at once as a ManagementException, and any
        /// other exception uses up one attempt.
        /// </summary>
        public void RegisterManageableObject(String name, Object obj)
        {

            // With tryOpenCount at 3, failures on the first and second attempts are swallowed and
            // the loop sends the call again. The third failure stops the channel and throws, with
            // the last exception as the inner one.
            int tryCount = tryOpenCount;
            while (tryCount > 0)
            {
                // Check sits outside the try. If reconnecting fails, the ManagementException from
                // Start escapes directly instead of using up an attempt.
                Check();

                try
                {
                    // The scope makes OperationContext.Current the context of the proxy channel,
                    // which ApplyHeadersToContext needs. Headers added inside it apply only to the
                    // message sent within this scope.
                    using (OperationContextScope scope = new OperationContextScope(managementServer.InnerChannel))
                    {
                        // Must run before the Begin call so the session header is already in place
                        // when the request is sent.
                        ApplyHeadersToContext();

                        var result = managementServer.BeginRegisterManageableObject(new RegisterManageableObjectRequest(name, obj, null), null, null);
                        // Blocks until the asynchronous operation completes. End then returns the
                        // reply or rethrows any fault or communication error, and the catches
                        // below sort these out.
                        result.AsyncWaitHandle.WaitOne();
                        managementServer.EndRegisterManageableObject(result);
                    }
                    break;
                }
                catch (FaultException<AuthorisationFault> ex)
                {
                    // These typed faults are reported by the server, so they are converted at
                    // once, with no retry and without stopping the channel.
                    throw new ManagementException(ex.Message, ex);
                }
                catch (FaultException<ManagementExceptionFault> ex)
                {
                    throw new ManagementException(ex.Message, ex);
                }
                catch (Exception ex)
                {
                    // Any other exception, including timeouts and communication errors, costs one
                    // attempt. On the next pass, Check reconnects only if the channel ended up
                    // Faulted or Closed; otherwise the same proxy is used again.
                    tryCount--;
                    if (tryCount == 0)
                    {
                        // The channel is stopped before throwing, so the next call on this context
                        // starts from a fresh connection through Check.
                        Stop();
                        throw new ManagementException(String.Format("Ошибка регистрации управляемого объекта."), ex);
                    }
                }
            }
        }

        #endregion

        #region Методы

        /// <summary>
        /// Same retry and fault handling as RegisterManageableObject; it removes the registration
        /// stored under the name.
        /// </summary>
        public void UnregisterManageableObject(String name)
        {
            int tryCount = tryOpenCount;
            while (tryCount > 0)
            {
                Check();

                try
                {
                    using (OperationContextScope scope = new OperationContextScope(managementServer.InnerChannel))
                    {
                        ApplyHeadersToContext();

                        var result = managementServer.BeginUnregisterManageableObject(new UnregisterManageableObjectRequest(name, null), null, null);
                        result.AsyncWaitHandle.WaitOne();
                        managementServer.EndUnregisterManageableObject(result);
                    }
                    break;
                }
                catch (FaultException<AuthorisationFault> ex)
                {
                    throw new ManagementException(ex.Message, ex);
                }
                catch (FaultException<ManagementExceptionFault> ex)
                {
                    throw new ManagementException(ex.Message, ex);
                }
                catch (Exception ex)
                {
                    tryCount--;
                    if (tryCount == 0)
                    {
                        Stop();
                        throw new ManagementException(String.Format("Ошибка удаления регистрации управляемого объекта."), ex);
                    }
                }
            }
        }

        #endregion

        #region Методы

        /// <summary>
        /// Asks the server to create an object of the named class under the given name, and returns
        /// whatever the server sends back as the result.
        /// </summary>
        public object CreateManageableObject(String name, String className)
        {

            int tryCount = tryOpenCount;
            while (tryCount > 0)
            {
                Check();

                try
                {
                    using (OperationContextScope scope = new OperationContextScope(managementServer.InnerChannel))
                    {
                        ApplyHeadersToContext();
                        
                        var result = managementServer.BeginCreateManageableObject(new CreateManageableObjectRequest(name, className, null), null, null);
                        result.AsyncWaitHandle.WaitOne();
                        // Returning from inside the using still disposes the scope before the
                        // value reaches the caller.
                        return managementServer.EndCreateManageableObject(result).CreateManageableObjectResult;
                    }
                }
                catch (FaultException<AuthorisationFault> ex)
                {
                    throw new ManagementException(ex.Message, ex);
                }
                catch (FaultException<ManagementExceptionFault> ex)
                {
                    throw new ManagementException(ex.Message, ex);
                }
                catch (Exception ex)
                {
                    tryCount--;
                    if (tryCount == 0)
                    {
                        Stop();
                        throw new ManagementException(String.Format("Ошибка создания управляемого объекта."), ex);
                    }
                }
            }
            throw new ManagementException("Ошибка создания управляемого объекта.");
        }
        
        #endregion

        #region Методы

        /// <summary>
        /// Does the same as CreateManageableObject but also sends an argument array, which is
        /// copied into a List for the request.
        /// </summary>
        public object CreateManageableObjectWhithParameters(String name, String className, object[] parameters)
        {
            int tryCount = tryOpenCount;
            while (tryCount > 0)
            {
                Check();

                try
                {
                    using (OperationContextScope scope = new OperationContextScope(managementServer.InnerChannel))
                    {                        
                        ApplyHeadersToContext();

                        // A null parameters array makes the List constructor throw
                        // ArgumentNullException inside the try. The general catch then treats it
                        // like a transport error, retries it and reports it as a wrapped
                        // ManagementException after the last attempt.
                        var result = managementServer.BeginCreateManageableObjectWhithParameters(new CreateManageableObjectWhithParametersRequest(name, className, new List<object>(parameters), null), null, null);
                        result.AsyncWaitHandle.WaitOne();
                        return managementServer.EndCreateManageableObjectWhithParameters(result).CreateManageableObjectWhithParametersResult;
                    }
                }
                catch (FaultException<AuthorisationFault> ex)
                {
                    throw new ManagementException(ex.Message, ex);
                }
                catch (FaultException<ManagementExceptionFault> ex)
                {
                    throw new ManagementException(ex.Message, ex);
                }
                catch (Exception ex)
                {
                    tryCount--;
                    if (tryCount == 0)
                    {
                        Stop();
                        throw new ManagementException(String.Format("Ошибка создания управляемого объекта с параметрами."), ex);
                    }
                }
            }
            throw new ManagementException("Ошибка создания управляемого объекта с параметрами.");
        }

        #endregion

        #region Методы

        /// <summary>
        /// Returns the names of the objects the server reports, converting the collection in the
        /// reply to an array.
        /// </summary>
        public String[] GetManageableObjectNames()
        {
            int tryCount = tryOpenCount;
            while (tryCount > 0)
            {
                Check();

                try
                {
                    using (OperationContextScope scope = new OperationContextScope(managementServer.InnerChannel))
                    {
                        ApplyHeadersToContext();

                        var result = managementServer.BeginGetManageableObjectNames(new GetManageableObjectNamesRequest(), null, null);
                        result.AsyncWaitHandle.WaitOne();
                        return managementServer.EndGetManageableObjectNames(result).GetManageableObjectNamesResult.ToArray();
                    }
                }
                catch (FaultException<AuthorisationFault> ex)
                {
                    throw new ManagementException(ex.Message, ex);
                }
                catch (FaultException<ManagementExceptionFault> ex)
                {
                    throw new ManagementException(ex.Message, ex);
                }
                catch (Exception ex)
                {
                    tryCount--;
                    if (tryCount == 0)
                    {
                        Stop();
                        throw new ManagementException(String.Format("Ошибка получения списка управляемых объектов."), ex);
                    }
                }
            }
            throw new ManagementException("Ошибка получения списка управляемых объектов.");
        }

        #endregion

        #region Методы

        /// <summary>
        /// Asks the server whether a name is registered; a false answer is a normal result, not an
        /// error.
        /// </summary>
        public bool IsRegistered(String name)
        {
            int tryCount = tryOpenCount;
            while (tryCount > 0)
            {
                Check();

                try
                {
                    using (OperationContextScope scope = new OperationContextScope(managementServer.InnerChannel))
                    {
                        ApplyHeadersToContext();

                        var result = managementServer.BeginIsRegistered(new IsRegisteredRequest(name, null), null, null);
                        result.AsyncWaitHandle.WaitOne();
                        return managementServer.EndIsRegistered(result).IsRegisteredResult;
                    }
                }
                catch (FaultException<AuthorisationFault> ex)
                {
                    throw new ManagementException(ex.Message, ex);
                }
                catch (FaultException<ManagementExceptionFault> ex)
                {
                    throw new ManagementException(ex.Message, ex);
                }
                catch (Exception ex)
                {
                    tryCount--;
                    if (tryCount == 0)
                    {
                        Stop();
                        throw new ManagementException(String.Format("Ошибка проверки регистрации управляемого объекта."), ex);
                    }
                }
            }
            throw new ManagementException("Ошибка проверки регистрации управляемого объекта.");
        }

        #endregion

        #region Методы

        /// <summary>
        /// Fetches the server's description of the named object as a ManageableObjectInfo.
        /// </summary>
        public ManageableObjectInfo GetManageableObjectInfo(String name)
        {
            int tryCount = tryOpenCount;
            while (tryCount > 0)
            {
                Check();

                try
                {
                    using (OperationContextScope scope = new OperationContextScope(managementServer.InnerChannel))
                    {
                        ApplyHeadersToContext();

                        var result = managementServer.BeginGetManageableObjectInfo(new GetManageableObjectInfoRequest(name, null), null, null);
                        result.AsyncWaitHandle.WaitOne();
                        return managementServer.EndGetManageableObjectInfo(result).GetManageableObjectInfoResult;
                    }
                }
                catch (FaultException<AuthorisationFault> ex)
                {
                    throw new ManagementException(ex.Message, ex);
                }
                catch (FaultException<ManagementExceptionFault> ex)
                {
                    throw new ManagementException(ex.Message, ex);
                }
                catch (Exception ex)
                {
                    tryCount--;
                    if (tryCount == 0)
                    {
                        Stop();
                        throw new ManagementException(String.Format("Ошибка получения информации об управляемом объекте."), ex);
                    }
                }
            }
            throw new ManagementException("Ошибка получения информации об управляемом объекте.");
        }

        #endregion

        #region Методы

        /// <summary>
        /// Returns the object that the proxy deserialized from the server's reply for the given
        /// name.
        /// </summary>
        public object GetManageableObject(String name)
        {
            int tryCount = tryOpenCount;
            while (tryCount > 0)
            {
                Check();

                try
                {
                    using (OperationContextScope scope = new OperationContextScope(managementServer.InnerChannel))
                    {
                        ApplyHeadersToContext();

                        var result = managementServer.BeginGetManageableObject(new GetManageableObjectRequest(name, null), null, null);
                        result.AsyncWaitHandle.WaitOne();
                        return managementServer.EndGetManageableObject(result).GetManageableObjectResult;
                    }
                }
                catch (FaultException<AuthorisationFault> ex)
                {
                    throw new ManagementException(ex.Message, ex);
                }
                catch (FaultException<ManagementExceptionFault> ex)
                {
                    throw new ManagementException(ex.Message, ex);
                }
                catch (Exception ex)
                {
                    tryCount--;
                    if (tryCount == 0)
                    {
                        Stop();
                        throw new ManagementException(String.Format("Ошибка получения управляемого объекта."), ex);
                    }
                }
            }
            throw new ManagementException("Ошибка получения управляемого объекта.");
        }

        #endregion

        #region Методы

        /// <summary>
        /// Reads one property of the named object, looked up by property name.
        /// </summary>
        public Property GetProperty(String name, string propertyName)
        {
            int tryCount = tryOpenCount;
            while (tryCount > 0)
            {
                Check();

                try
                {
                    using (OperationContextScope scope = new OperationContextScope(managementServer.InnerChannel))
                    {
                        ApplyHeadersToContext();

                        var result = managementServer.BeginGetProperty(new GetPropertyRequest(name, propertyName, null), null, null);
                        result.AsyncWaitHandle.WaitOne();
                        return managementServer.EndGetProperty(result).GetPropertyResult;
                    }
                }
                catch (FaultException<AuthorisationFault> ex)
                {
                    throw new ManagementException(ex.Message, ex);
                }
                catch (FaultException<ManagementExceptionFault> ex)
                {
                    throw new ManagementException(ex.Message, ex);
                }
                catch (Exception ex)
                {
                    tryCount--;
                    if (tryCount == 0)
                    {
                        Stop();
                        throw new ManagementException(String.Format("Ошибка получения значения свойства."), ex);
                    }
                }
            }
            throw new ManagementException("Ошибка получения значения свойства.");
        }

        #endregion

        #region Методы

        /// <summary>
        /// Reads several properties in one request. The names array is copied into a List, so a
        /// null array fails inside the try and is retried like a transport error.
        /// </summary>
        public List<Property> GetProperties(String name, string[] properties)
        {
            int tryCount = tryOpenCount;
            while (tryCount > 0)
            {
                Check();


                try
                {
                    using (OperationContextScope scope = new OperationContextScope(managementServer.InnerChannel))
                    {
                        ApplyHeadersToContext();

                        var result = managementServer.BeginGetProperties(new GetPropertiesRequest(name, new List<string>(properties), null), null, null);
                        result.AsyncWaitHandle.WaitOne();
                        // The reply is copied into a new List, so the caller gets a list of its
                        // own.
                        return new List<Property>(managementServer.EndGetProperties(result).GetPropertiesResult);
                    }
                }
                catch (FaultException<AuthorisationFault> ex)
                {
                    throw new ManagementException(ex.Message, ex);
                }
                catch (FaultException<ManagementExceptionFault> ex)
                {
                    throw new ManagementException(ex.Message, ex);
                }
                catch (Exception ex)
                {
                    tryCount--;
                    if (tryCount == 0)
                    {
                        Stop();
                        throw new ManagementException(String.Format("Ошибка получения значений свойств."), ex);
                    }
                }
            }
            throw new ManagementException("Ошибка получения значений свойств.");
        }

        #endregion

        #region Методы

        /// <summary>
        /// Writes one property on the named object; after success the method leaves through the
        /// return once the scope has closed.
        /// </summary>
        public void SetProperty(String name, Property property)
        {
            int tryCount = tryOpenCount;
            while (tryCount > 0)
            {
                Check();

                try
                {
                    using (OperationContextScope scope = new OperationContextScope(managementServer.InnerChannel))
                    {
                        ApplyHeadersToContext();

                        var result = managementServer.BeginSetProperty(new SetPropertyRequest(name, property, null), null, null);
                        result.AsyncWaitHandle.WaitOne();
                        managementServer.EndSetProperty(result);
                    }
                    return;
                }
                catch (FaultException<AuthorisationFault> ex)
                {
                    throw new ManagementException(ex.Message, ex);
                }
                catch (FaultException<ManagementExceptionFault> ex)
                {
                    throw new ManagementException(ex.Message, ex);
                }
                catch (Exception ex)
                {
                    tryCount--;
                    if (tryCount == 0)
                    {
                        Stop();
                        throw new ManagementException(String.Format("Ошибка установки значений свойства."), ex);
                    }
                }
            }
            throw new ManagementException("Ошибка установки значений свойства.");
        }

        #endregion

        #region Методы

        /// <summary>
        /// Writes several properties in one request; the caller's list goes into the request
        /// without being copied.
        /// </summary>
        public void SetProperties(String name, List<Property> properties)
        {
            int tryCount = tryOpenCount;
            while (tryCount > 0)
            {
                Check();

                try
                {
                    using (OperationContextScope scope = new OperationContextScope(managementServer.InnerChannel))
                    {
                        ApplyHeadersToContext();

                        var result = managementServer.BeginSetProperties(new SetPropertiesRequest(name, properties, null), null, null);
                        result.AsyncWaitHandle.WaitOne();
                        managementServer.EndSetProperties(result);
                    }
                    return;
                }
                catch (FaultException<AuthorisationFault> ex)
                {
                    throw new ManagementException(ex.Message, ex);
                }
                catch (FaultException<ManagementExceptionFault> ex)
                {
                    throw new ManagementException(ex.Message, ex);
                }
                catch (Exception ex)
                {
                    tryCount--;
                    if (tryCount == 0)
                    {
                        Stop();
                        throw new ManagementException(String.Format("Ошибка установки значений свойств."), ex);
                    }
                }
            }
            throw new ManagementException("Ошибка установки значений свойств.");
        }

        #endregion

        #region Методы

        /// <summary>
        /// Calls an operation on the named object and returns its result. Unlike
        /// CreateManageableObjectWhithParameters and GetProperties, this method accepts a null
        /// array and sends it as null.
        /// </summary>
        public object InvokeOperation(String name, String operationName, object[] parameters)
        {
            int tryCount = tryOpenCount;
            while (tryCount > 0)
            {
                Check();

                try
                {
                    using (OperationContextScope scope = new OperationContextScope(managementServer.InnerChannel))
                    {
                        ApplyHeadersToContext();

                        var result = managementServer.BeginInvokeOperation(new InvokeOperationRequest(name, operationName, parameters != null ? new List<object>(parameters) : null, null), null, null);
                        result.AsyncWaitHandle.WaitOne();
                        return managementServer.EndInvokeOperation(result).InvokeOperationResult;
                    }
                }
                catch (FaultException<AuthorisationFault> ex)
                {
                    throw new ManagementException(ex.Message, ex);
                }
                catch (FaultException<ManagementExceptionFault> ex)
                {
                    throw new ManagementException(ex.Message, ex);
                }
                catch (Exception ex)
                {
                    tryCount--;
                    if (tryCount == 0)
                    {
                        Stop();
                        throw new ManagementException(String.Format("Ошибка вызова операции."), ex);
                    }
                }
            }
            throw new ManagementException("Ошибка вызова операции.");
        }

        #endregion

        #region Методы

        /// <summary>
        /// Returns the remote server's own name; the request carries nothing but the session
        /// header.
        /// </summary>
        public string GetName()
        {
            int tryCount = tryOpenCount;
            while (tryCount > 0)
            {
                Check();

                try
                {
                    using (OperationContextScope scope = new OperationContextScope(managementServer.InnerChannel))
                    {
                        ApplyHeadersToContext();

                        var result=managementServer.BeginGetName (new GetNameRequest (), null, null);
                        result.AsyncWaitHandle.WaitOne();
                        return managementServer.EndGetName(result).GetNameResult;
                    }
                }
                catch (FaultException<AuthorisationFault> ex)
                {
                    throw new ManagementException(ex.Message, ex);
                }
                catch (FaultException<ManagementExceptionFault> ex)
                {
                    throw new ManagementException(ex.Message, ex);
                }
                catch (Exception ex)
                {
                    tryCount--;
                    if (tryCount == 0)
                    {
                        Stop();
                        throw new ManagementException(String.Format("Ошибка получения имени сервера."), ex);
                    }
                }
            }
            throw new ManagementException("Ошибка получения имени сервера.");
        }

        #endregion
        
        #region Методы

        /// <summary>
        /// Builds a net.tcp binding with raised size limits and tries up to tryOpenCount times to
        /// open a new proxy to the stored address. A failed attempt is stopped and followed by a 10
        /// ms wait. When every attempt fails, the field is cleared and ManagementException is
        /// thrown.
        /// </summary>
        public void Start()
        {
            // EndpointAddress parses the address here, before the retry loop. A malformed string
            // therefore throws at once and is not wrapped in ManagementException.
            EndpointAddress endpoint = new EndpointAddress(address);
            NetTcpBinding netTcpBinding = new NetTcpBinding();
            netTcpBinding.Security.Mode = SecurityMode.None;
            netTcpBinding.Security.Message.ClientCredentialType = MessageCredentialType.Windows;
            // Message size and array length are raised to int.MaxValue, and string content to
            // 1024*1024*1024 - 1 = 1,073,741,823 characters.
            netTcpBinding.MaxReceivedMessageSize = int.MaxValue;
            netTcpBinding.ReaderQuotas.MaxArrayLength = int.MaxValue;
            netTcpBinding.ReaderQuotas.MaxStringContentLength = (1024 * 1024 * 1024) - 1;

            bool opened = false;
            int tryCount = tryOpenCount;
            while (tryCount > 0)
            {
                // A new client is built on each pass because the Stop in a failed attempt has set
                // the field to null.
                managementServer = new RemoteManagementServerClient(netTcpBinding, endpoint);
                
                // Raises the serializer's object-count limit to int.MaxValue on every contract
                // operation that has a DataContractSerializerOperationBehavior; operations without
                // one are left as they are.
                foreach (var op in managementServer.Endpoint.Contract.Operations)
                {
                    var dataContractBehavior = op.Behaviors.Find<DataContractSerializerOperationBehavior>() as DataContractSerializerOperationBehavior;
                    if (dataContractBehavior != null)
                    {
                        dataContractBehavior.MaxItemsInObjectGraph = int.MaxValue;
                    }
                }
                // The cycle-aware serializer goes on the operations before the open: Mono builds the client operations
                // without the contract's behaviors
                new CyclicReferencesAwareAttribute(true).ApplyClientBehavior(managementServer.Endpoint.Contract, managementServer.Endpoint, null);

                try
                {                    
                    // Open blocks until the connection is established or fails.
                    managementServer.Open();
                    opened = true;
                }
                catch (EndpointNotFoundException)
                {
                    // All three catches do the same thing. Stop closes or aborts the half-opened
                    // proxy and clears the field; one attempt is used up; the loop waits 10 ms
                    // before building a new client. Because Stop runs here, stoped stays true
                    // until a later attempt succeeds.
                    Stop();                    
                    tryCount--;
                    Thread.Sleep(10);
                    continue;
                }
                catch (CommunicationException)
                {
                    Stop();                    
                    tryCount--;
                    Thread.Sleep(10);
                    continue;
                }
                catch (Exception)
                {
                    Stop();                    
                    tryCount--;
                    Thread.Sleep(10);
                    continue;
                }
                // Reached only after Open has succeeded.
                break;
            }

            if (!opened)
            {
                // The last failed attempt's Stop has already set this to null; it is cleared again
                // before the failure is reported.
                managementServer = null;
                throw new ManagementException(String.Format("Не удалось подключиться к удалённому серверу управления по адресу: {0}", address));
            }

            // Marks the context as running, so Dispose will stop this new channel.
            stoped = false;
        }

        #endregion

        #region Методы

        /// <summary>
        /// Closes the channel gracefully unless it is Faulted; a faulted channel is aborted,
        /// because Close on it would throw. Communication and timeout errors during Close fall back
        /// to Abort and are swallowed. Any other exception is rethrown after Abort, and stoped then
        /// stays unchanged. When no channel exists, the method only sets stoped.
        /// </summary>
        public void Stop()
        {
            try
            {
                if (managementServer != null)
                {
                    if (managementServer.State != CommunicationState.Faulted)
                        managementServer.Close();
                    else
                        managementServer.Abort();
                }
            }
            catch (CommunicationException)
            {
                managementServer.Abort();
            }
            catch (TimeoutException)
            {
                managementServer.Abort();
            }
            catch (Exception)
            {
                managementServer.Abort();

                throw;
            }
            finally
            {
                // Cleared in every case, including the rethrow, so the next Check always calls
                // Start.
                managementServer = null;
            }
            stoped = true;
        }

        #endregion
        
        #endregion

        #region Внутренний интерфейс

        #region Методы

        /// <summary>
        /// Runs before every remote operation. With no proxy it connects; with a Faulted or Closed
        /// proxy it tears it down and reconnects. A proxy in any other state, such as Opening or
        /// Closing, is used as it is. Start may throw ManagementException, which reaches the caller
        /// unchanged.
        /// </summary>
        internal void Check()
        {
            if (managementServer != null)
            {
                if (managementServer.State == CommunicationState.Faulted || managementServer.State == CommunicationState.Closed)
                {
                    Stop();
                    Start();
                }
            }
            else
            {
                Start();
            }
        }

        #endregion

        #endregion

        #region Закрытый интерфейс

        #region Методы

        /// <summary>
        /// Adds the current user's session id to the outgoing message headers. It needs an active
        /// OperationContext, which each caller supplies through its OperationContextScope; with no
        /// scope on the client, OperationContext.Current is null.
        /// </summary>
        private void ApplyHeadersToContext()
        {
            if (this._currentUser != null)
            {
                var _s = this._currentUser.SessionId;
            }
            else
            {
                // This runs inside the callers' try blocks, so their general catch receives it,
                // retries it and finally reports it as a wrapped ManagementException.
                throw new ClientContextException("Вы не авторизованы. Доступ к данным закрыт.");
            }
            try
            {
                // The session id becomes the Guid value of a typed header. GetUntypedHeader then
                // gives it the fixed name "Guid" and namespace "ns" before it is added to the
                // outgoing headers.
                var _a = new MessageHeader<Guid>(_currentUser.SessionId);
                MessageHeader _g = _a.GetUntypedHeader("Guid", "ns");
                System.ServiceModel.OperationContext.Current.OutgoingMessageHeaders.Add(_g);
            }
            catch (Exception)
            {
                throw;
            }
        }

        #endregion

        #endregion
    }
}
