/*
 * Holds the settings of a table synchronization service. It reads them from an XML element into
 * string fields and builds a list of SyncServer entries, each naming a target server, its access
 * addresses, the types to sync with their filters and output properties, and dependent types.
 * Configuration must be assigned, directly or through ConfigurationString, before StartService
 * runs, because StartService parses it into the fields and SyncServers. StopService and Dispose
 * clear SyncServers again. GetChangesInfo does no work of its own: it passes the request to a
 * remote ISyncTableService, chosen by DataSourceName, the user and ExecutorServiceName.
 */
namespace Torsalin.Server.Services.DataBase
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.ServiceModel;
    using System.ServiceModel.Description;
    using System.Xml;
    using Torsalin.Common;
    using Torsalin.Common.DataBase;
    using Torsalin.Interfaces.Environment;
    using Torsalin.MetaData.Configuration;
    using Torsalin.MetaData.Configuration.DOD;
    using Torsalin.MetaData.Interfaces;
    using System.Data.SqlClient;
    using Data.Common.Model;
    using System.Data.Entity;

    /// <summary>
    /// Данный сервис является связующим звеном между датацентров и удалёнными серверами. 
    /// </summary>
    public class SyncTableService : ServiceBasis, ISyncTableService, IDisposable
    {
        /// <summary>
        /// Буфер в котором хранится конфигурация.
        /// </summary>
        private XmlElement bufConfig;

        #region Свойства, значения которых извлекаются из конфигурации.

        /// <summary>
        /// Имя источника данных.
        /// </summary>
        private string dataSourceName;

        /// <summary>
        /// Наименование процесс. центра обработки данных.
        /// </summary>
        private string dataProcessingCenterName;

        /// <summary>
        /// Хранит имя элемента с конфигурацией(сервис WCF проксирования задания).
        /// </summary>
        private string serviceCommonName;

        /// <summary>
        /// Хранит имя элемента с конфигурацией(сервис для работы с клиентским контекстом).
        /// </summary>
        private string serviceClientType;

        /// <summary>
        /// Тип обратного вызова для работы с клиентским контекстом.
        /// </summary>
        private string serviceCallbackType;

        /// <summary>
        /// Хранит имя элемента с конфигурацией(our own service для работы с задачами).
        /// </summary>
        private string serviceRootWcf;

        /// <summary>
        /// Наименование процесс. центра, с которым ведется работа.
        /// </summary>
        private string executorServiceName;

        /// <summary>
        /// Обертка, вокруг WCF адреса, который был получен из дата центра на удаленном сервере и который обеспечивает работу с клиентским контекстом.
        /// </summary>
        private string remoteClientContextWcfAddress;

        /// <summary>
        /// Обертка, вокруг WCF адреса, который был получен из дата центра на удаленном сервере и который обеспечивает работу с аутентификацией пользователей.
        /// </summary>
        private string remoteAuthWcfAddress;

        /// <summary>
        /// Существующий тип аутентификации.
        /// </summary>
        private string clientAuthType;

        /// <summary>
        /// Создавать ли бриджи для вызовов методов удаленного сервера.
        /// </summary>
        private string createBridges;

        /// <summary>
        /// Управляемый процесс. центр, который будет создавать задачи.
        /// </summary>
        private string messageDrivenProcessingCenterName;

        /// <summary>
        /// Отключать триггера у таблиц на целевом сервере.
        /// </summary>
        private string disableTriggers;

        /// <summary>
        /// Конфигурация сервиса.
        /// </summary>
        public XmlElement Configuration
        {
            get { return this.bufConfig; }
            set { this.bufConfig = value; }
        }

        /// <summary>
        /// Строковое представление конфигурации сервиса.
        /// </summary>
        public string ConfigurationString
        {
            // Returns OuterXml, so the text includes the element's own tag, and assigning it back
            // through the setter rebuilds an equivalent root element.
            get { return this.bufConfig == null ? null : this.bufConfig.OuterXml; }
            set
            {
                // Null, empty or whitespace-only text clears the buffered configuration instead of
                // trying to parse it.
                if (string.IsNullOrWhiteSpace(value))
                {
                    this.bufConfig = null;
                    return;
                }
                // With XmlResolver set to null, the loader does not fetch external DTDs or
                // entities that the text refers to.
                var document = new XmlDocument { XmlResolver = null };
                // LoadXml throws XmlException on malformed text, and because the assignment comes
                // after it, bufConfig then keeps its previous value.
                document.LoadXml(value);
                // Only the root element is stored; its OwnerDocument stays reachable through it,
                // so the loaded document lives as long as the buffer does.
                this.bufConfig = document.DocumentElement;
            }
        }

        /// <summary>
        /// Имя источника данных.
        /// </summary>
        public string DataSourceName
        {
            get { return this.dataSourceName; }
            set { this.dataSourceName = value; }
        }

        /// <summary>
        /// Наименование процесс. центра обработки данных.
        /// </summary>
        public string DataProcessingCenterName
        {
            get { return this.dataProcessingCenterName; }
            set { this.dataProcessingCenterName = value; }
        }

        /// <summary>
        /// Наименование общего процесс. центра (сервис WCF проксирования задания).
        /// </summary>
        public string CommonProcessingCenterName
        {
            get { return this.serviceCommonName; }
            set { this.serviceCommonName = value; }
        }

        /// <summary>
        /// Тип клиента для работы с клиентским контекстом.
        /// </summary>
        public string ClientContextClientType
        {
            get { return this.serviceClientType; }
            set { this.serviceClientType = value; }
        }

        /// <summary>
        /// Тип обратного вызова для работы с клиентским контекстом.
        /// </summary>
        public string ClientContextCallbackType
        {
            get { return this.serviceCallbackType; }
            set { this.serviceCallbackType = value; }
        }

        /// <summary>
        /// Сервис для работы с задачами.
        /// </summary>
        public string RemoteRootWcf
        {
            get { return this.serviceRootWcf; }
            set { this.serviceRootWcf = value; }
        }

        /// <summary>
        /// Наименование процесс. центра, с которым ведется работа.
        /// </summary>
        public string ExecutorServiceName
        {
            get { return this.executorServiceName; }
            set { this.executorServiceName = value; }
        }

        /// <summary>
        /// WCF адрес для работы с клиентским контекстом.
        /// </summary>
        public string RemoteClientContextWcfAddress
        {
            get { return this.remoteClientContextWcfAddress; }
            set { this.remoteClientContextWcfAddress = value; }
        }

        /// <summary>
        /// WCF адрес для работы с аутентификацией пользователей.
        /// </summary>
        public string RemoteAuthWcfAddress
        {
            get { return this.remoteAuthWcfAddress; }
            set { this.remoteAuthWcfAddress = value; }
        }

        /// <summary>
        /// Существующий тип аутентификации.
        /// </summary>
        public string ClientAuthType
        {
            get { return this.clientAuthType; }
            set { this.clientAuthType = value; }
        }

        /// <summary>
        /// Создавать ли бриджи для вызовов методов удаленного сервера.
        /// </summary>
        public string CreateBridges
        {
            get { return this.createBridges; }
            set { this.createBridges = value; }
        }

        /// <summary>
        /// Управляемый процесс. центр, который будет создавать задачи.
        /// </summary>
        public string MessageDrivenProcessingCenterName
        {
            get { return this.messageDrivenProcessingCenterName; }
            set { this.messageDrivenProcessingCenterName = value; }
        }

        /// <summary>
        /// Отключать триггера у таблиц на целевом сервере.
        /// </summary>
        public string DisableTriggers
        {
            get { return this.disableTriggers; }
            set { this.disableTriggers = value; }
        }

        /// <summary>
        /// Коллекция серверов синхронизации.
        /// </summary>
        // ReSharper disable once MemberCanBeProtected.Global
        public IList<SyncServer> SyncServers { get; private set; }

        /// <summary>
        /// Passes info, user, page and pageSize through unchanged and returns the remote result as
        /// is; no paging or filtering happens locally.
        /// </summary>
        public List<SyncTableAnalyseResult> GetChangesInfo(List<SyncTableInfo> info, IUser user, int page, int pageSize)
        {
            // A new remote object is requested on every call and never cached, so DataSourceName
            // and ExecutorServiceName must already hold usable values whenever this runs.
            var obj = GetObject<ISyncTableService>(GetControlAddress(this.DataSourceName, user), this.ExecutorServiceName);
            return obj.GetChangesInfo(info, user, page, pageSize);
        }
        #endregion

        #region Реализация шаблонных методов.

        protected override void InitializeService()
        {
            //Не требуется инициализация при запуске.
        }

        /// <summary>
        /// Загрузка настроек сервиса.
        /// </summary>
        protected override void StartService()
        {
            // Configuration must be non-null here, otherwise the first SelectSingleNode call in
            // ParseConfiguration throws NullReferenceException and the service does not start.
            this.ParseConfiguration(this.Configuration);
        }

        /// <summary>
        /// Освобождение настроек сервиса.
        /// </summary>
        protected override void StopService()
        {
            //Очистка буфера.
            this.SyncServers = null;
        }

        protected override void UnInitializeService()
        {
            //Не требуется деинициализация при остановке.
        }

        #endregion

        /// <summary>
        /// Разобрать строковое представление сервера синхронизации.
        /// </summary>
        /// <param name="value">Xml-елемент с конфигурацией.</param>
        private void ParseConfiguration(XmlElement value)
        {
            //Парсим конфигурацию.
            this.bufConfig = value;
            // Each name is a relative XPath, so these elements must be direct children of the
            // configuration element. If one is missing, SelectSingleNode returns null and reading
            // InnerText throws, which stops the parse with the fields assigned so far kept. Values
            // are trimmed of surrounding whitespace.
            this.serviceCommonName = this.bufConfig.SelectSingleNode("ProcessingTaskProxyCommonServiceName").InnerText.Trim();
            this.serviceClientType = this.bufConfig.SelectSingleNode("ClientContextClientType").InnerText.Trim();
            this.serviceRootWcf = this.bufConfig.SelectSingleNode("RemoteRootWcf").InnerText.Trim();
            // ExecutorServiceName read here is the name GetChangesInfo later uses to pick the
            // remote service.
            this.executorServiceName = this.bufConfig.SelectSingleNode("ExecutorServiceName").InnerText.Trim();
            this.remoteClientContextWcfAddress = this.bufConfig.SelectSingleNode("RemoteClientContextWcfAddress").InnerText.Trim();
            this.remoteAuthWcfAddress = this.bufConfig.SelectSingleNode("RemoteAuthWcfAddress").InnerText.Trim();
            this.clientAuthType = this.bufConfig.SelectSingleNode("ClientAuthType").InnerText.Trim();
            // CreateBridges and DisableTriggers stay raw strings here; nothing in this class turns
            // them into booleans. dataSourceName, dataProcessingCenterName and serviceCallbackType
            // are not read from the XML at all and only change through their property setters.
            this.createBridges = this.bufConfig.SelectSingleNode("CreateBridges").InnerText.Trim();
            this.messageDrivenProcessingCenterName = this.bufConfig.SelectSingleNode("MessageDrivenProcessingCenterName").InnerText.Trim();
            this.disableTriggers = this.bufConfig.SelectSingleNode("DisableTriggers").InnerText.Trim();
            // Every direct SyncServer child becomes one SyncServer; with no such children the list
            // is empty, not null. In AdjustmentObjects, each AdjustmentTypeProperty text is split
            // on ';', its first part becomes the key and the rest the value, so
            // "Order;Status;Date" gives key "Order" with ["Status", "Date"]. Two entries with the
            // same first part make ToDictionary throw ArgumentException. AccessServers takes the
            // WcfAddress texts without trimming, and Name is not trimmed either.
            var nodes = this.bufConfig.SelectNodes("SyncServer");

            //Заполняем список серверов на которые необходимо синхронизировать данные.
            this.SyncServers = (from XmlNode node in nodes
                                let c = new SyncServer()
                                {
                                    AdjustmentObjects = (from sc in node.SelectSingleNode("AdjustmentObjects").SelectNodes("Objects").Cast<XmlNode>()
                                                         select sc.SelectSingleNode("AdjustmentTypeProperty").InnerText.Split(';').ToList()).
                                                             ToDictionary(x => x[0], x => x.Skip(1).ToList()),
                                    AccessServers = (from n in node.SelectSingleNode("AccessServers").SelectNodes("WcfAddress").Cast<XmlNode>()
                                                     select n.InnerText).ToList(),
                                    Name = node.SelectSingleNode("Name").InnerText,

                                    Types = (from n in node.SelectSingleNode("Objects").SelectNodes("Type").Cast<XmlNode>()
                                             let filters = n.SelectSingleNode("Filters")
                                             select new SyncTable()
                                             {
                                                 // Type.GetType is called here without throwOnError
                                                 // and without loading any assembly first, so a name
                                                 // it cannot resolve leaves Type null instead of
                                                 // throwing. Filter stays null when there is no
                                                 // Filters element, and OutputProperties when there
                                                 // is no OutputProperties element.
                                                 Type = Type.GetType(n.SelectSingleNode("ObjectName").InnerText),
                                                 Filter = filters == null ? null : new DataSourceFilterGroupDefinition(filters),
                                                 OutputProperties = n.SelectSingleNode("OutputProperties") == null ? null :
                                                                    n.SelectSingleNode("OutputProperties").SelectNodes("Property").Cast<XmlNode>().Select(
                                                                        d => new DataProperty(d)),
                                                 Deps = n.SelectSingleNode("DependetServices") == null ? null :
                                                                n.SelectSingleNode("DependetServices").SelectNodes("AssemblyQualifiedName").Cast<XmlNode>().Select(d =>
                                                                    {
                                                                        // The Deps and OutputProperties projections are
                                                                        // deferred Select calls. This lambda runs only when
                                                                        // Deps is enumerated, not during parsing, and runs
                                                                        // again on every enumeration, loading the assembly
                                                                        // and resolving the type each time; likewise new
                                                                        // DataProperty objects are built on each pass over
                                                                        // OutputProperties.
                                                                        string load = d.InnerText;
                                                                        // The assembly is loaded before the lookup so that
                                                                        // the assembly-qualified name on the next line can
                                                                        // resolve against it.
                                                                        MetaDataRepository.LoadAssembly(load);
                                                                        // With throwOnError set to true, a name that cannot
                                                                        // be resolved throws at enumeration time instead of
                                                                        // yielding null.
                                                                        return Type.GetType(load, true);
                                                                    })
                                             }).ToList()
                                } select c).ToList();
        }

        #region Dispose

        /// <summary>
        /// Выполняет определяемые приложением задачи, связанные с удалением, высвобождением или сбросом неуправляемых ресурсов.
        /// </summary>
        public void Dispose()
        {
            //Не забываем почистить буфер конфигурации.
            this.Dispose(true);
            // Tells the runtime not to run a finalizer for this instance once it has been disposed
            // explicitly, as in the standard dispose pattern.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Выполняет определяемые приложением задачи, связанные с удалением, высвобождением или сбросом неуправляемых ресурсов.
        /// </summary>
        protected virtual void Dispose(bool isdisposing)
        {
            // Only the explicit Dispose path does cleanup. Cleanup means calling StopService,
            // which only sets SyncServers to null and leaves Configuration and the string fields
            // as they are, so calling Dispose more than once has no further effect.
            if (isdisposing == false) return;
            //Чистим конфигурацию.
            this.StopService();
        }

        #endregion
    }
}
