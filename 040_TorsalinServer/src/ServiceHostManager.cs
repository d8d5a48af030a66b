namespace Torsalin.Server
{
    using System;
    using System.Collections.Generic;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using System.ServiceModel.Description;
    using Torsalin.Common.WCF;
    using Torsalin.ReferenceCollector;

    /// <summary>
    /// Сервис, публикующий WCF-сервисы других сервисов под адресом ServiceUrl.
    /// Запускается раньше них (depend-on) и регистрируется в RC под своим именем,
    /// по которому сервисы находят его (свойство ServiceHostName).
    /// </summary>
    public class ServiceHostManager : ServiceBasis, IServiceHostManager
    {
        private readonly Dictionary<string, ServiceHost> hosts = new Dictionary<string, ServiceHost>();

        /// <summary>
        /// Базовый адрес сервисов, например net.tcp://127.0.0.1:17010/
        /// </summary>
        public string ServiceUrl { get; set; }

        protected override void InitializeService()
        {
        }

        protected override void StartService()
        {
            RC.Register<IServiceHostManager>(this, Name);
        }

        protected override void StopService()
        {
            foreach (string addressName in new List<string>(hosts.Keys))
            {
                CloseEndpoint(addressName);
            }

            RC.Unregister<IServiceHostManager>(Name);
        }

        protected override void UnInitializeService()
        {
        }

        /// <summary>
        /// basicHttpBinding, webHttpBinding or (by default) netTcpBinding without security.
        /// </summary>
        public Binding ResolveBinding(string name)
        {
            string kind = (name ?? string.Empty).ToLowerInvariant();
            if (kind.Contains("basichttp"))
            {
                return new BasicHttpBinding { MaxReceivedMessageSize = int.MaxValue };
            }

            if (kind.Contains("webhttp"))
            {
                return new WebHttpBinding { MaxReceivedMessageSize = int.MaxValue };
            }

            if (kind.Contains("streamed"))
            {
                // the client's loader binds streamed; a buffered endpoint would make its calls hang
                return new NetTcpBinding(SecurityMode.None) { TransferMode = TransferMode.Streamed, MaxReceivedMessageSize = long.MaxValue };
            }

            // the reader quotas as large as the messages, as the clients bind (the file manager's uploads come in one message)
            NetTcpBinding tcp = new NetTcpBinding(SecurityMode.None) { MaxReceivedMessageSize = int.MaxValue };
            tcp.ReaderQuotas.MaxArrayLength = int.MaxValue;
            tcp.ReaderQuotas.MaxStringContentLength = int.MaxValue;
            return tcp;
        }

        public List<object> ResolveEndpointBehavior(string name)
        {
            return new List<object>();
        }

        public void PublishDataServiceHost(Type implementationType, string bindingNames, string behaviorName, string addressName)
        {
            Open(new ServiceHost(implementationType, new Uri(new Uri(ServiceUrl), addressName)), addressName);
        }

        public void PublishEndpoint(Type contractType, object implementationObject, string bindingNames, string behaviorName, string addressName)
        {
            PublishEndpoint(contractType, implementationObject, bindingNames, behaviorName, addressName, null);
        }

        public void PublishEndpoint(Type contractType, Type implementationType, string bindingNames, string behaviorName, string addressName)
        {
            PublishEndpoint(contractType, implementationType, bindingNames, behaviorName, addressName, null);
        }

        public void PublishEndpoint(Type contractType, object implementationObject, string bindingNames, string behaviorName, string addressName, string realServerIp)
        {
            Publish(new ServiceHost(implementationObject), contractType, bindingNames, addressName, realServerIp);
        }

        public void PublishEndpoint(Type contractType, Type implementationType, string bindingNames, string behaviorName, string addressName, string realServerIp)
        {
            Publish(new ServiceHost(implementationType), contractType, bindingNames, addressName, realServerIp);
        }

        public void CloseEndpoint(string addressName)
        {
            ServiceHost host;
            lock (hosts)
            {
                if (!hosts.TryGetValue(addressName, out host))
                {
                    return;
                }

                hosts.Remove(addressName);
            }

            if (host.State == CommunicationState.Faulted)
            {
                host.Abort();
            }
            else
            {
                host.Close();
            }
        }

        public void CloseDataServiceHost(string addressName)
        {
            CloseEndpoint(addressName);
        }

        /// <summary>
        /// One endpoint per binding name (the names are separated by commas or semicolons).
        /// </summary>
        private void Publish(ServiceHost host, Type contractType, string bindingNames, string addressName, string realServerIp)
        {
            UriBuilder address = new UriBuilder(new Uri(new Uri(ServiceUrl), addressName));
            if (!string.IsNullOrEmpty(realServerIp))
            {
                address.Host = realServerIp;
            }

            foreach (string bindingName in (bindingNames ?? string.Empty).Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                ServiceEndpoint endpoint = host.AddServiceEndpoint(contractType, ResolveBinding(bindingName.Trim()), address.Uri);
                // the contract's behavior attributes (CyclicReferencesAware), which Mono leaves out of the description
                foreach (IContractBehavior behavior in contractType.GetCustomAttributes(typeof(IContractBehavior), true))
                {
                    if (!endpoint.Contract.Behaviors.Contains(behavior.GetType()))
                        endpoint.Contract.Behaviors.Add(behavior);
                }
            }

            Open(host, addressName);
        }

        private void Open(ServiceHost host, string addressName)
        {
            var behavior = host.Description.Behaviors.Find<ServiceBehaviorAttribute>();
            if (behavior != null && host.SingletonInstance != null)
            {
                behavior.InstanceContextMode = InstanceContextMode.Single;
            }

            host.Open();
            lock (hosts)
            {
                hosts[addressName] = host;
            }
        }
    }
}
