namespace Torsalin.Common.Querying
{
    using System;
    using System.ServiceModel;
    using System.Threading;

    /// <summary>
    /// Connection state of the client context: the service client, Open/Close and state changes.
    /// </summary>
    public partial class ClientContext
    {
        private readonly object clientLock = new object();
        private ClientContextState state = ClientContextState.Empty;

        public ClientContextState State
        {
            get { return this.state; }
        }

        public bool IsOpen
        {
            get { return this.state == ClientContextState.Open; }
        }

        /// <summary>
        /// Opens the service client (making one if there is none) and starts the notify and ping
        /// threads that Start prepared.
        /// </summary>
        public void Open()
        {
            lock (this.clientLock)
            {
                if (this.Client == null)
                    this.next();
                var channel = (ICommunicationObject)this.Client;
                if (channel.State == CommunicationState.Faulted || channel.State == CommunicationState.Closed)
                {
                    this.next();
                    channel = (ICommunicationObject)this.Client;
                }
                if (channel.State == CommunicationState.Created)
                    channel.Open();
                if (this.stopEvent == null)
                    this.stopEvent = new ManualResetEvent(false);
                if (this.continuePingEvent == null)
                    this.continuePingEvent = new AutoResetEvent(false);
                StartThread(this.notifyThread);
                StartThread(this.pingThread);
                this.CallEndState(ClientContextState.Open);
            }
        }

        private static void StartThread(Thread thread)
        {
            // A background thread's state carries the Background flag beside Unstarted.
            if (thread != null && (thread.ThreadState & ThreadState.Unstarted) != 0)
                thread.Start();
        }

        /// <summary>
        /// Closes the service client; a client that cannot close cleanly is aborted.
        /// </summary>
        public void CloseConnection()
        {
            lock (this.clientLock)
            {
                var channel = this.Client as ICommunicationObject;
                if (channel != null)
                {
                    try
                    {
                        if (channel.State == CommunicationState.Opened)
                            channel.Close();
                        else
                            channel.Abort();
                    }
                    catch (Exception)
                    {
                        channel.Abort();
                    }
                }
                this.CallBeginState(ClientContextState.Closed);
            }
        }

        /// <summary>
        /// Replaces the service client with a new one on the same address and callback; the old
        /// one is aborted.
        /// </summary>
        private void next()
        {
            lock (this.clientLock)
            {
                var old = this.Client as ICommunicationObject;
                if (old != null)
                    old.Abort();
                var binding = new NetTcpBinding(SecurityMode.None) { MaxReceivedMessageSize = int.MaxValue };
                binding.ReaderQuotas.MaxArrayLength = int.MaxValue;
                binding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
                var address = new EndpointAddress(this.endPointAdress);
                this.Client = this.callbackInstance != null
                    ? Activator.CreateInstance(this.clientServiceType, new InstanceContext(this.callbackInstance), binding, address)
                    : Activator.CreateInstance(this.clientServiceType, binding, address);
            }
        }

        /// <summary>
        /// Calls a method of the generated service client. Its operations take one request
        /// message (plus callback and state for Begin*) and return a response message: the leading
        /// arguments build the request, and the response gives its single result field.
        /// </summary>
        private static object CallMessageContract(System.Reflection.MethodInfo meth, object obj, object[] parameters)
        {
            var formal = meth.GetParameters();
            if (parameters != null && formal.Length > 0 && formal[0].ParameterType.IsDefined(typeof(MessageContractAttribute), false)
                && (parameters.Length == 0 || !formal[0].ParameterType.IsInstanceOfType(parameters[0])))
            {
                int tail = formal.Length - 1;
                var requestArgs = new object[parameters.Length - tail];
                Array.Copy(parameters, requestArgs, requestArgs.Length);
                var args = new object[formal.Length];
                args[0] = Activator.CreateInstance(formal[0].ParameterType, requestArgs);
                Array.Copy(parameters, requestArgs.Length, args, 1, tail);
                parameters = args;
            }
            var result = meth.Invoke(obj, parameters);
            if (result != null && result.GetType().IsDefined(typeof(MessageContractAttribute), false))
            {
                var fields = result.GetType().GetFields();
                return fields.Length == 1 ? fields[0].GetValue(result) : null;
            }
            return result;
        }

        /// <summary>
        /// Marks the start of a move to a new state (such as Closed after a dropped channel).
        /// </summary>
        private void CallBeginState(ClientContextState newState)
        {
            this.SetState(newState);
        }

        /// <summary>
        /// Marks a state as reached (such as Open after a ping answered).
        /// </summary>
        private void CallEndState(ClientContextState newState)
        {
            this.SetState(newState);
        }

        private void SetState(ClientContextState newState)
        {
            if (this.state == newState)
                return;
            this.state = newState;
            var handler = this.StateChanges;
            if (handler != null)
                handler(this, new ClientContextStateChangedEventArgs(newState));
        }

        /// <summary>
        /// A subscription can be sent when it has a listener and this context has a callback to
        /// receive the server's notices.
        /// </summary>
        private bool CheckSubscribtionContract(ClientSubscription clientSubscribtion)
        {
            return clientSubscribtion != null && clientSubscribtion.Listener != null && this.callbackInstance != null;
        }

        /// <summary>
        /// The operating system's product name where the registry has it, else the platform name.
        /// </summary>
        private static string GetNameValueFromOS()
        {
            try
            {
                var name = Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion", "ProductName", null) as string;
                if (!string.IsNullOrEmpty(name))
                    return name;
            }
            catch (Exception)
            {
            }
            return System.Environment.OSVersion.Platform.ToString();
        }
    }
}
