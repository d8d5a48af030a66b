/*
 * Hosts the processing center as a server service. The properties hold the data source,
 * configuration, metadata service name and base address, and they are set before initialization.
 * InitializeService creates a ProcessingCenter for this service and initializes it. It then
 * exposes that center through a ProcessingCenterHost with two unsecured net.tcp endpoints,
 * RemoteBridgeIn and Control. Start and stop do nothing, and deinitialization disposes the center.
 */
using System;
using System.Xml;
using System.ServiceModel;
using System.Data.Entity;
using Torsalin.Common.Collections;
using Torsalin.Common.Querying;
using Torsalin.Common.Data;
using Torsalin.Common.Logging;
using Ionic.Zip;
using System.Xml.Serialization;

namespace Torsalin.Server.Services.Processing
{
    /// <summary>
    /// Представляет сервис Процессингового Центра
    /// </summary>
    public class ProcessingCenterService : ServiceBasis
	{
        string dataSource;
        bool usePerdurableContext;
        XmlElement configElement;
        string mcsName;
        string address;
        Logger log = Logger.GetLogger(typeof(ProcessingCenterService));
        ProcessingCenter processingCenter;

        /// <summary>
        /// Возвращает или задаёт источник данных
        /// </summary>
        public string DataSource
        {
            get
            {
                return dataSource;
            }
            set
            {
                dataSource = value;
            }
        }

        /// <summary>
        /// Возвращает или задаёт признак использования для связи с БД долговременного процесса
        /// </summary>
        public bool UsePerdurableContext
        {
            get
            {
                return usePerdurableContext;
            }
            set
            {
                usePerdurableContext = value;
            }
        }

        /// <summary>
        /// Возвращает или задаёт конфигурацию
        /// </summary>
        public XmlElement Configuration
        {
            get
            {
                return configElement;
            }
            set
            {
                configElement = value;
            }
        }

        /// <summary>
        /// Возвращает или задаёт имя сервиса конфигурирования метаданных
        /// </summary>
        public string MetadataConfigurationServiceName
        {
            get
            {
                return mcsName;
            }
            set
            {
                mcsName = value;
            }
        }

        /// <summary>
        /// Возвращает или задаёт базовый адрес WCF-точек центра (RemoteBridgeIn, Control)
        /// </summary>
        public string Address
        {
            get
            {
                return address;
            }
            set
            {
                address = value;
            }
        }

        /// <summary>
        /// Инициализация сервиса.
        /// </summary>
        /// <remarks>
        /// При переопределении следует обязательно вызвать вызвать метода базового класса, в начале метода.
        /// </remarks>
        protected override void InitializeService()
        {
            // The center is given this service instance, so the properties above must be set
            // before this method runs for the center to be able to read them.
            processingCenter = new ProcessingCenter(this);
            processingCenter.Initialize();
            

            ServiceHost selfServiceHost = new ProcessingCenterHost(processingCenter);
            // "RemoteBridgeIn" is a relative address, resolved against the host's base address,
            // and SecurityMode.None turns off transport and message security.
            selfServiceHost.AddServiceEndpoint(typeof(IProcessingCenterBridgeIn), new NetTcpBinding(SecurityMode.None), "RemoteBridgeIn");
            // The Control endpoint raises the buffer and received-message limits to
            // Int32.MaxValue, so large management messages are not rejected by the default WCF
            // size limit.
            selfServiceHost.AddServiceEndpoint(typeof(IProcessingCenterManagement), new NetTcpBinding(SecurityMode.None) { MaxBufferSize = Int32.MaxValue, MaxReceivedMessageSize = Int32.MaxValue }, "Control");
                
            // The host is added to the base class's ServiceHosts collection, which holds it as
            // part of this service.
            ServiceHosts.Add(selfServiceHost);
        }

        /// <summary>
        /// Процедура запуска сервиса
        /// </summary>
        protected override void StartService()
        {
        }

        /// <summary>
        /// Процедура остановки сервиса
        /// </summary>
        protected override void StopService()
        {
        }

        /// <summary>
        /// Процедура деинициализации сервиса
        /// </summary>
        protected override void UnInitializeService()
        {
            // The null check lets this run when initialization never happened, and resetting the
            // field stops a second call from disposing the same center twice.
            if (processingCenter != null)
                processingCenter.Dispose();
            processingCenter = null;
        }
	}
}
