/*
 * Builds Entity Framework ObjectContext instances and database connections from server, catalog,
 * credential and provider settings held on the instance. Either constructor passes these through
 * InitializeWithDefaultSettings into both private fields and public properties. The connection
 * builders read only the properties, so changing a property after construction affects every
 * connection made afterwards. When Provider is "System.Data.SqlServerCe", GetContext and
 * GetConnection use a SQL Server Compact connection; otherwise they wrap a SQL Server connection
 * string in an EntityConnection that points at embedded model metadata. Each created context has
 * proxy creation turned off and a SavingChanges handler attached.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.EntityClient;
using System.Data.Metadata.Edm;
using System.Data.Objects;
using System.Data.SqlClient;
using System.Data.SqlServerCe;
using System.Linq;
using System.Reflection;
using Torsalin.Common.Querying;
namespace Torsalin.Server.Services.Context
{
    /// <summary>
    /// Provides an ObjectContext instance based on the settings provided
    /// </summary>
    /// <remarks>
    /// Note: In .Net 4.5 or Entity Framework 5 or higher, some of the below concepts have been replaced by the new/improved DbContext development approach
    ///     Future implementations may wish to migrate to the newer API for greater flexibility
    /// </remarks>
    public class EfContextFactory : IEfContextFactory, IDisposable
    {
        #region Properties

        public string DataSource { get; set; } // e.g. "localhost"
        public string InitialCatalog { get; set; } // e.g. the catalog/schema name as referenced by the datacontext
        /// <summary>
        /// Goes into the SQL Server connection string through string.Format, so it appears there as
        /// "True" or "False".
        /// </summary>
        public bool IntegratedSecurity { get; set; }
        public string UserId { get; set; }
        public string Password { get; set; }
        public string Provider { get; set; } // e.g. "System.Data.SqlClient" for MS SQL

        public string ContextScheme { get; set; }
        public Type ContextType { get; set; }
        public IObservableContext ObservableContext
        {
            get { return observableContext; }
        }
        public bool DisableListening { get; set; }
        public const string AuditRemarkMarker = "PC.SaveObjects";

        #endregion Properties

        #region Fields

        private bool agv;
        public string contextDataServiceName;
        private string dataSourceString;
        private string initialCatalogString;
        private bool integratedSecurity;
        private int flushInterval;
        private int maxBufferSize;
        // ReSharper disable MemberCanBePrivate.Global
        private string contextScheme;
        // ReSharper disable NotAccessedField.Local
        private Type contextType;
        // ReSharper restore NotAccessedField.Local
        private string password;
        private string userID;
        private string provider;
        private IObservableContext observableContext;
        private Dictionary<Type, PropertyInfo> objectsPK;
        private object findPkInModelLocker;
        #endregion Fields

        #region Constructors

        /// <exception cref="System.ArgumentNullException">
        /// dataContextName is required;dataContextName
        /// or
        /// dataSource is required;dataSource
        /// or
        /// initialCatalog is required;initialCatalog
        /// </exception>
        /// <exception cref="ArgumentNullException">dataContextName is required</exception>
        /// <exception cref="ArgumentNullException">dataSource is required</exception>
        /// <exception cref="ArgumentNullException">initialCatalog is required</exception>
        public EfContextFactory(string contextDataServiceName, string dataSource,
            string initialCatalog, bool integratedSecurity, Type contextType, string contextScheme,
            string userID, string password, string provider)
        {
            // This constructor reads buffer size and flush interval from application settings
            // after the shared initialization.
            InitializeWithDefaultSettings(contextDataServiceName, dataSource, initialCatalog, integratedSecurity,
                                          contextType, contextScheme, userID, password, provider);
            // The settings hold strings. A null or empty value falls back to the default, but a
            // non-numeric value makes Convert.ToInt32 throw a FormatException, so construction
            // fails.
            if (!string.IsNullOrEmpty(Settings.Default.MaxBufferSize))
            {
                maxBufferSize = Convert.ToInt32(Settings.Default.MaxBufferSize);
            }
            else
            {
                maxBufferSize = 500; // default 500 mb size
            }

            if (!string.IsNullOrEmpty(Settings.Default.FlushInterval))
            {
                flushInterval = Convert.ToInt32(Settings.Default.FlushInterval);
            }
            else
            {
                flushInterval = 30000; // default 30 seconds
            }
        }

        /// <summary>
        /// Takes the buffer size and flush interval directly and skips the settings lookup. Zero or
        /// negative values are stored without any check.
        /// </summary>
        public EfContextFactory(string contextDataServiceName, string dataSource,
            string initialCatalog, bool integratedSecurity, Type contextType, string contextScheme,
            string userID, string password, string provider, int maxBufferSize, int flushInterval)
        {
            InitializeWithDefaultSettings(contextDataServiceName, dataSource, initialCatalog, integratedSecurity,
                                          contextType, contextScheme, userID, password, provider);

            this.maxBufferSize = maxBufferSize;
            this.flushInterval = flushInterval;
        }

        /// <summary>
        /// Both constructors route through here, so the backing fields and the public properties
        /// start with identical values.
        /// </summary>
        private void InitializeWithDefaultSettings(string contextDataServiceName, string dataSource,
            string initialCatalog, bool integratedSecurity, Type contextType, string contextScheme, string userID,
            string password, string provider)
        {
            this.contextDataServiceName = contextDataServiceName;
            dataSourceString = dataSource;
            initialCatalogString = initialCatalog;
            this.integratedSecurity = integratedSecurity;
            this.contextType = contextType;
            this.contextScheme = contextScheme;
            this.userID = userID;
            this.password = password;
            this.provider = provider;
            // Set the defaults
            DataSource = dataSourceString;
            InitialCatalog = initialCatalogString;
            IntegratedSecurity = integratedSecurity;
            ContextScheme = contextScheme;
            ContextType = contextType;
            UserId = userID;
            Password = password;
            Provider = provider;
        }
        #endregion Constructors

        #region Methods

        /// <summary>
        /// Standard dispose pattern: do the work once through Dispose(true), then tell the garbage
        /// collector no finalization is needed.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            // Makes repeated Dispose calls harmless; the flag is set only after the first pass.
            if (disposed) return;
            if (disposing)
            {
                // The observable context is released only when its runtime type implements
                // IDisposable; otherwise nothing is disposed.
                if (observableContext is IDisposable)
                    ((IDisposable)observableContext).Dispose();
            }
            disposed = true;
        }

        #region Factory Pattern

        /// <summary>
        /// Combines the provider name, the SQL Server connection string and resource-based model
        /// metadata into a single Entity Framework connection string.
        /// </summary>
        private EntityConnection GetEntityConnection(Assembly assembly, string contextScheme)
        {
            var entityConnectionStringBuilder = new EntityConnectionStringBuilder();
            entityConnectionStringBuilder.Provider = Provider;
            entityConnectionStringBuilder.ProviderConnectionString = GetSqlConnection().ConnectionString;
            entityConnectionStringBuilder.Metadata = @"res://*/" + contextScheme + ".csdl|" + @"res://*/" +
                                                     contextScheme + ".ssdl|" + @"res://*/" + contextScheme + ".msl";

            return new EntityConnection(entityConnectionStringBuilder.ConnectionString);
        }

        private SqlConnection GetSqlConnection()
        {
            // For example, on machine SRV01 running as svc, a UserId of "SRV01\svc" selects the
            // first form, which carries no User Id or Password. Any other UserId, including null,
            // selects the form with credentials. Both forms include Integrated Security.
            return new SqlConnection(UserId == System.Environment.MachineName + "\\" + System.Environment.UserName
                                         ? string.Format("Data Source={0};Initial Catalog={1};Integrated Security={2}",
                                                         DataSource, InitialCatalog, IntegratedSecurity)
                                         : string.Format(
                                               "User Id={0}; Password={1}; Data Source={2}; Initial Catalog={3}; Integrated Security={4}",
                                               UserId, Password, DataSource, InitialCatalog, IntegratedSecurity));
        }

        /// <summary>
        /// For SQL Server Compact, only DataSource is used, as the database file path. Catalog,
        /// credentials and security settings play no part.
        /// </summary>
        private SqlCeConnection GetSqlCeConnection()
        {
            return new SqlCeConnection(string.Format("Data Source={0}", DataSource));
        }
        /// <exception cref="System.Exception">assembly for entity: + ContextType.FullName + not loaded</exception>
        /// <exception cref="Exception">assembly for entity: + ContextType.FullName + not loaded</exception>
        public ObjectContext GetContext()
        {
            // The assembly defining ContextType among the loaded ones, found without GetTypes of
            // every assembly (which throws for a module whose WPF references are not there).
            Assembly assembly = AppDomain.CurrentDomain.GetAssemblies().SingleOrDefault(x => x == ContextType.Assembly);
            if(assembly == null)
                throw new Exception("assembly for entity: " + ContextType.FullName + " not loaded");
            // The Compact provider gets a raw store connection, while every other provider gets an
            // EntityConnection built from ContextScheme. The context type must therefore have a
            // constructor that accepts the matching connection type.
            DbConnection connection = Provider == "System.Data.SqlServerCe" ? (DbConnection) GetSqlCeConnection() : GetEntityConnection(assembly, ContextScheme);
            // Activator picks the constructor by the connection's runtime type. If no matching
            // constructor exists, a MissingMethodException is thrown and no context is returned.
            var context = (ObjectContext)Activator.CreateInstance(ContextType, new[] { connection });
            // With proxy creation off, queries materialize the plain entity classes instead of
            // runtime-generated proxy subclasses.
            context.ContextOptions.ProxyCreationEnabled = false;
            // The handler is attached to every context this factory creates, so each SaveChanges
            // call passes through context_SavingChanges first.
            context.SavingChanges += context_SavingChanges;
            return context;
        }
        /// <exception cref="System.Exception">assembly for entity: + contextType.FullName + not loaded</exception>
        /// <exception cref="Exception">assembly for entity: + contextType.FullName + not loaded</exception>
        public T GetContext<T>() where T: ObjectContext, new()
        {
            // Uses T in place of the ContextType property for the assembly check and construction.
            // ContextScheme and Provider still come from the instance, so they must suit T's
            // model.
            Type contextType = typeof(T);
            Assembly assembly = AppDomain.CurrentDomain.GetAssemblies().SingleOrDefault(x => x == contextType.Assembly);
            if (assembly == null)
                throw new Exception("assembly for entity: " + contextType.FullName + " not loaded");
            DbConnection connection = Provider == "System.Data.SqlServerCe" ? (DbConnection)GetSqlCeConnection() : GetEntityConnection(assembly, ContextScheme);
            // Although T has a new() constraint, the parameterless constructor is not used; T must
            // also have a constructor that takes the connection.
            var context = (T)Activator.CreateInstance(contextType, new[] { connection });
            context.ContextOptions.ProxyCreationEnabled = false;
            context.SavingChanges += context_SavingChanges;
            return context;
        }

        /// <exception cref="Exception">assembly for entity: + ContextType.FullName + not loaded</exception>
        public DbConnection GetConnection()
        {
            // Performs the same loaded-assembly check as GetContext, so a null ContextType fails
            // here before any connection is built.
            Assembly assembly = AppDomain.CurrentDomain.GetAssemblies().SingleOrDefault(x => x == ContextType.Assembly);
            if (assembly == null)
                throw new Exception("assembly for entity: " + ContextType.FullName + " not loaded");
            // Returns a new, unopened connection without creating a context. Opening and disposing
            // it are left to the caller.
            return Provider == "System.Data.SqlServerCe" ? (DbConnection)GetSqlCeConnection() : GetEntityConnection(assembly, ContextScheme);
        }

        public bool IsTypeOwner(Type objectType)
        {
            return true;
        }

        public PropertyInfo GetPKProperty(Type objectType)
        {
            return null;
        }

        private void FindPkInModel(ObjectContext context)
        {
            if (objectsPK == null)
            {
                lock (findPkInModelLocker)
                {
                   
                }
            }
            
            
        }
        #endregion Factory Pattern

        private void context_SavingChanges(object sender, EventArgs e)
        {
            // SavingChanges is raised with the context as sender. Any other sender type is
            // rejected with an exception, which aborts the save.
            var ctx = sender as ObjectContext;
            if (ctx == null)
            {
                throw new InvalidOperationException(
                    "The sender is not an ObjectContext type.");
            }

        }
        private bool disposed;
        #endregion Methods
    }
}
