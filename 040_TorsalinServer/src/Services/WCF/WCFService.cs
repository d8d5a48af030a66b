/*
 * Hosts WCF services inside the server's service lifecycle. WCFService opens every host known to a
 * ServiceHostManager built over WcfServiceHosts. WCFStarter opens only the one host named by
 * ServiceHostName, after building its XML configuration from string properties set beforehand.
 * Both wrap start failures in WCFServicesStartException. Both keep the manager in a field that
 * only StartService assigns, so StopService depends on an earlier successful start.
 */
using Torsalin.Common.Logging;
using Torsalin.Common.Utils;
using Torsalin.Common.WCF;
using Torsalin.Server.Infrastructure.IoC;
using Torsalin.Server.Services.WCF.ServiceContracts;
using System;
using System.Timers;
using System.Xml;
using Torsalin.Server.Management.StatusStore;
using Torsalin.Server.Services.WCF.EndpointBehaviors;
using Torsalin.Server.Services.WCF.EndpointBindings;
using Torsalin.Server.Services.WCF.ServiceBehaviors;
using Torsalin.Server.Services.WCF.ServiceDispacthers;

namespace Torsalin.Server.Services.WCF
{
    //Действительно, я не знаю как назвать данный сервис. 
    //Данный сервис реализует контракт, однако его основная функция - аггрегировать другие сервисы. т.е. "агрегатор сервисов"
    public class WCFService: AsynchronousServiceBasis
    {
        private Logger log;
        private ServiceHostManager hostManager = null;

        public WCFService()
        {
        }

        public XmlElement Configuration { get; set; }

        /// <summary>
        /// Reports true whether or not the hosts were ever opened or have since been closed.
        /// </summary>
        public bool IsWorking
        {
            get { return true; }
        }
        public String ServiceUrl { get; set; }
        protected override void InitializeService()
        {
        }


        protected override void StartService()
        {
            try
            {
                // Each start builds a fresh manager and replaces any earlier one held in the
                // field.
                hostManager = new ServiceHostManager(new WcfServiceHosts());
                hostManager.OpenAll();
            }
            catch (Exception exception)
            {
                // The rethrown exception carries the caught exception's message and inner
                // exception, so callers see every start failure under one exception type.
                throw new WCFServicesStartException(exception.Message, exception.InnerException);
            }
        }

        protected override void StopService()
        {
            // Relies on StartService having assigned hostManager; until then the field is null.
            hostManager.CloseAll();
        }

        protected override void UnInitializeService()
        {
        }
    }

    /// <summary>
    /// Configures and opens one named host. The properties are read only in StartService: seven of
    /// them fill the configuration XML templates, and ServiceHostName selects which manager item is
    /// configured and opened.
    /// </summary>
    public class WCFStarter : ServiceBasis
    {
        private string _assemblyName = null;
        private string _className = null;
        private string _interfaceName = null;
        private string _instanceContextMode = null;
        private string _serviceHostName = null;
        private string _bindingName = null;
        private string _behaviorName = null;
        private string _addressName = null;
        private ServiceHostManager _hostManager = null;

        public string AssemblyName
        {
            get { return _assemblyName; }
            set { _assemblyName = value; }
        }

        public string ClassName
        {
            get { return _className; }
            set { _className = value; }
        }

        public string InterfaceName
        {
            get { return _interfaceName; }
            set { _interfaceName = value; }
        }

        public string InstanceContextMode
        {
            get { return _instanceContextMode; }
            set { _instanceContextMode = value; }
        }

        public string ServiceHostName
        {
            get { return _serviceHostName; }
            set { _serviceHostName = value; }
        }

        public string BindingName
        {
            get { return _bindingName; }
            set { _bindingName = value; }
        }

        public string BehaviorName
        {
            get { return _behaviorName; }
            set { _behaviorName = value; }
        }

        public string AddressName
        {
            get { return _addressName; }
            set { _addressName = value; }
        }

        protected override void InitializeService()
        {
        }

        /// <summary>
        /// Выполняем старт сервиса
        /// </summary>
        protected override void StartService()
        {
            // The XML built next nests binding inside endpoint inside host. The three Begin
            // templates are joined in that order and the End fragments close them in reverse, so
            // the concatenation order must be kept.
            _hostManager = new ServiceHostManager(new WcfServiceHosts());

            //формируем xml конфигурацию из данных выставленных в конфигурационном файле (данный файл указывает IIS) 
            string configXML = string.Format(WcfServiceHosts.HostConfigXMLBegin, _assemblyName, _className,
                                             _interfaceName, _instanceContextMode)
                               + string.Format(WcfServiceHosts.EndpointConfigXMLBegin, _interfaceName, _bindingName,
                                               _behaviorName, _addressName)
                               + string.Format(WcfServiceHosts.BindingConfigXMLBegin, _bindingName)
                               + WcfServiceHosts.BindingConfigXMLEnd + WcfServiceHosts.EndpointConfigXMLEnd +
                               WcfServiceHosts.HostConfigXMLEnd;
            try
            {
                // The new ServiceHost is created from item.Context and stored on the item before
                // it is configured. Open receives only the name, so the configured host has to be
                // in place on the item first.
                ServiceHostListItem item = _hostManager.GetItem(_serviceHostName);
                item.Host = new System.ServiceModel.ServiceHost(item.Context);
                // Configuration is applied before Open because a WCF host's description cannot be
                // changed once it is opened.
                ServiceHelper.ConfigureWithExceptions(item.Host, configXML);
                _hostManager.Open(_serviceHostName);
            }
            catch (Exception exception)
            {
                throw new WCFServicesStartException(exception.Message, exception.InnerException);
            }
        }

        /// <summary>
        /// Выполняем стоп сервиса
        /// </summary>
        protected override void StopService()
        {
            // Calls ClearAll, not the CloseAll used by WCFService, and likewise depends on
            // StartService having assigned _hostManager.
            _hostManager.ClearAll();
        }

        protected override void UnInitializeService()
        {
        }
    }
}
