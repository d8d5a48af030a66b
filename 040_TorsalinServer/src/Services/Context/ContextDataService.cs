/*
 * Turns configuration values into an entity-context setup for one named service. InitializeService
 * resolves ContextType by name, checks the resolved type, takes ContextScheme from SchemeAttribute
 * when the config leaves it empty, and appends the type to the static AllLoadedContextTypes list.
 * Unless DisableListening is set, it then builds a SqlHelper and an EfContextFactory from the
 * connection properties. Finally it registers the service and any factory in RC.
 * UnInitializeService removes those registrations and disposes the factory; Start and Stop do
 * nothing.
 */
#region Using

using System;
using System.Collections.Generic;
using System.Data.Objects;
using System.Data.SqlClient;
using System.Linq;
using Torsalin.Common;
using Torsalin.Common.Logging;
using Torsalin.ReferenceCollector;
using SameSchema;

#endregion

namespace Torsalin.Server.Services.Context
{
    public class ContextDataService : ServiceBasis, IContextDataService
    {
        /// <summary>
        /// Static, so it is shared by all instances. Each successful initialization appends its
        /// type, duplicates included, and no shown code removes entries.
        /// </summary>
        public static List<Type> AllLoadedContextTypes = new List<Type>();
        private Torsalin.Common.Logging.Logger _log = Torsalin.Common.Logging.Logger.GetLogger(typeof (ContextDataService));
        /// <summary>
        /// Stays null when DisableListening is true, and the EfContextFactory property then returns
        /// null.
        /// </summary>
        private IEfContextFactory _efContextFactory;
        private ISqlHelper _sqlHelper;

        private string _contextScheme;
        private string _contextType;
        private string _contextAssemblyName;

        private string _dataSource;
        private string _initialCatalog;
        private string _integratedSecurity;
        private string _userID;
        private string _password;
        private string _provider;

        /// <summary>
        /// These are only handed on to the EfContextFactory constructor.
        /// </summary>
        private int _flushInterval;
        private int _maxBufferSize;
        /// <summary>
        /// When true, InitializeService builds neither the SqlHelper nor the factory, but the
        /// service itself is still registered under Name.
        /// </summary>
        public bool DisableListening { get; set; }

        public IEfContextFactory EfContextFactory
        {
            get { return _efContextFactory; }
            private set { _efContextFactory = value; }
        }

        public ISqlHelper SqlHelper
        {
            get { return _sqlHelper; }
            private set { _sqlHelper = value; }
        }

        public string DataSource
        {
            get { return _dataSource; }
            set { _dataSource = value; }
        }

        public string InitialCatalog
        {
            get { return _initialCatalog; }
            set { _initialCatalog = value; }
        }

        public string IntegratedSecurity
        {
            get { return _integratedSecurity; }
            set { _integratedSecurity = value; }
        }

        public string UserID
        {
            get { return _userID; }
            set { _userID = value; }
        }

        public string Password
        {
            get { return _password; }
            set { _password = value; }
        }

        public string Provider
        {
            get { return _provider; }
            set { _provider = value; }
        }

        public int FlushInterval
        {
            get { return _flushInterval; }
            set { _flushInterval = value; }
        }

        public int MaxBufferSize
        {
            get { return _maxBufferSize; }
            set { _maxBufferSize = value; }
        }

        public string ContextScheme
        {
            get { return _contextScheme; }
            set { _contextScheme = value; }
        }

        public string ContextType
        {
            get { return _contextType; }
            set { _contextType = value; }
        }

        public string ContextAssemblyName
        {
            get { return _contextAssemblyName; }
            set { _contextAssemblyName = value; }
        }

        /// <summary>
        /// A missing ContextType is not an exception. The status becomes NotRunning, the error is
        /// logged, and the method returns before any registration. A name that resolves to nothing,
        /// or to the wrong kind of type, throws instead.
        /// </summary>
        protected override void InitializeService()
        {
            if (string.IsNullOrWhiteSpace(ContextType))
            {
                Status = ServiceStatus.NotRunning;
                _log.Error("Context type is not defined in config file");
                return;
            }

            // Пытаемся загрузить контекст автоматически
            Type contextType = Type.GetType(ContextType, false);
            // With throwOnError false, Type.GetType returns null for a name it cannot resolve. A
            // name without an assembly part is looked up only in the calling assembly and
            // mscorlib.
            if (contextType == null)
            {
                throw new ArgumentException(string.Format("{0} is not context type", ContextType));
            }

            // Only a direct ObjectContext subclass passes (the models are EF4 ObjectContexts). A
            // context that derives from another ObjectContext subclass is rejected.
            if (contextType.BaseType != typeof(ObjectContext))
            {
                throw new ArgumentException(String.Format("{0} is not context type", ContextType),"Wrong context type");;
            }

            // A ContextScheme given in the config stands; else the type must carry the scheme attribute.
            if (string.IsNullOrEmpty(ContextScheme))
            {
                // With inherit false, a SchemeAttribute on a base class does not count. If several
                // are returned, First picks the first one.
                if (contextType.GetCustomAttributes(typeof(SchemeAttribute), false).Length == 0)
                {
                    throw new ArgumentException(String.Format("{0} must be marked with scheme attribute",contextType.FullName),"Wrong context type");

                }
                SchemeAttribute schemeAttribute = (SchemeAttribute)contextType.GetCustomAttributes(typeof(SchemeAttribute), false).First();
                ContextScheme = schemeAttribute.Scheme;
            }

            // The type is appended before the DisableListening check, so a service with listening
            // disabled still lists it.
            AllLoadedContextTypes.Add(contextType);


            if (!DisableListening)
            {

                _sqlHelper = new SqlHelper(Provider, DataSource, InitialCatalog, IntegratedSecurity, UserID, Password);
                // Connections open lazily, when a context or command first needs one.
                bool integratedSecurity;
                // TryParse accepts only "true" or "false", ignoring case and surrounding spaces.
                // Any other value, such as "SSPI" or null, gives false, while SqlHelper still
                // receives the raw string.
                bool.TryParse(IntegratedSecurity, out integratedSecurity);
                _efContextFactory = new EfContextFactory(Name, DataSource, InitialCatalog, integratedSecurity, contextType,
                                               ContextScheme, UserID, Password, Provider, MaxBufferSize, FlushInterval);
            }

            // Callers find the service by its name (RC.Get<IContextDataService>(name)), a processing
            // centre its factory by the name of its data source, the modules by the context type
            // (RC.Get<IEfContextFactory>(typeof(YasenOldEntities).FullName)).
            RC.Register<IContextDataService>(this, Name);
            // The factory gets two keys: the service name and the context type's full name.
            // Without a factory, only the service is registered.
            if (_efContextFactory != null)
            {
                RC.Register<IEfContextFactory>(_efContextFactory, Name);
                RC.Register<IEfContextFactory>(_efContextFactory, contextType.FullName);
            }
        }

        protected override void StartService()
        {
        }

        protected override void StopService()
        {
        }

        /// <summary>
        /// Removes both factory keys before disposing the factory, so RC stops handing it out
        /// before it is disposed.
        /// </summary>
        protected override void UnInitializeService()
        {
            RC.Unregister<IContextDataService>(Name);
            if (_efContextFactory != null)
            {
                RC.Unregister<IEfContextFactory>(Name);
                RC.Unregister<IEfContextFactory>(_efContextFactory.ContextType.FullName);
                _efContextFactory.Dispose();
            }
        }
    }
}
