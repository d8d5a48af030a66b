/*
 * Connects to an application server's management endpoint and reads or changes the state, settings
 * and configuration of the services running there. Every public method asks GetManagementContext
 * for a fresh context, does its reads, writes or operation calls, and disposes the context before
 * returning. The configuration-check methods parse a service's ConfigurationString as XML, edit
 * attributes, write the whole string back with SetProperty, and then stop and start that service.
 * GetUpdateLogin supplies the value that CheckUpdateConfig compares and writes.
 */
using Priravo.Client.Linking;
using Priravo.Common.Interfaces;
using Data.Galretia.Model.Old;
using Torsalin.Common.Data;
using Torsalin.Common.DataBase;
using Torsalin.Common.Management;
using Torsalin.Common.Querying;
using Torsalin.Exceptions;
using Torsalin.Interfaces.Environment;
using Torsalin.Server;
using Torsalin.Server.Management.Client;
using System;
using System.Data.Objects;
using System.Linq;
using System.Linq.Expressions;
using System.Xml.Linq;

namespace Priravo.Client.Logic
{
    /// <summary>
    /// Holds one of two kinds of credentials: a login and path pair, or an already authenticated
    /// user. Nothing is cached between calls, so each method opens and authenticates its own
    /// context.
    /// </summary>
    public class PriravoIASConfigurer
    {
        #region Конструкторы

        /// <summary>
        /// Leaves currentUser null, so every GetManagementContext call authenticates again with
        /// devLogin and devPath.
        /// </summary>
        public PriravoIASConfigurer(string rootWcfAddress, string devLogin, string devPath)
        {
            this.devLogin = devLogin;
            this.devPath = devPath;
            this.rootWcfAddress = rootWcfAddress;
        }

        /// <summary>
        /// Leaves devLogin and devPath null, so GetManagementContext always uses this user and
        /// skips authentication.
        /// </summary>
        public PriravoIASConfigurer(string rootWcfAddress, IUser user)
        {
            this.currentUser = user;
            this.rootWcfAddress = rootWcfAddress;
        }


        #endregion



        #region Public методы

        /// <summary>
        /// Checks currentUser first and the login pair second, then throws if neither is set. The
        /// caller owns the returned context and must dispose it. Every method here does so with
        /// using or finally.
        /// </summary>
        public ManagementContext GetManagementContext()
        {
            if(currentUser != null)
                return new ManagementContext(CCHelper.CombineUri(rootWcfAddress, "/Management"), currentUser);
            else
                if(!string.IsNullOrEmpty(devLogin) && !string.IsNullOrEmpty(devPath))
                {
                    IUser user;
                    ManagementContext context;
                    using(var auth = new ManagementAuthentication(rootWcfAddress))
                    {
                        // The authentication connection is opened before Authenticate and disposed
                        // as soon as the user is obtained. The returned context keeps only the
                        // user and its own address.
                        auth.Open();
                        user = auth.Authenticate(devLogin, devPath);
                        context = new ManagementContext(CCHelper.CombineUri(rootWcfAddress, "/Management"), user);
                    }
                    return context;
                }
                else
                    throw new TorsalinException("Не указаны пользователь или логин и пароль для авторизации.");
        }

        /// <summary>
        /// The direct cast throws if the property value is not a ServerState. Even then, using
        /// disposes the context.
        /// </summary>
        public ServerState GetServerState()
        {
            using(var mServer = GetManagementContext())
                return (ServerState)mServer.GetProperty("ApplicationServer", "ServerState").Value;
        }

        /// <summary>
        /// Only ManagementException becomes null. Other exceptions, including those thrown by
        /// GetManagementContext, propagate. A property whose value is null comes back as an empty
        /// string, because Convert.ToString of a null object returns string.Empty. So callers can
        /// tell "no value" apart from "management error".
        /// </summary>
        public string GetCurrentDbUpdateOperation()
        {
            try
            {
                using(var mServer = GetManagementContext())
                    return Convert.ToString(mServer.GetProperty("DataBaseManager", "CurrentOperation").Value);
            }
            catch(ManagementException)
            {
                return null;
            }
        }

        public ServiceState GetServiceState(string serviceName)
        {
            // The catch only rethrows, so a missing service or a non-ServiceState value reaches
            // the caller unchanged, and the context is still disposed.
            using(var mServer = GetManagementContext())
            {
                {
                    try
                    {
                        return (ServiceState)mServer.GetProperty(serviceName, "State").Value;
                    }
                    catch
                    {
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the raw property value without conversion. Any failure propagates to the caller
        /// after the context is disposed.
        /// </summary>
        public object GetManagementProperty(string managebleObjectName, string propertName)
        {
            using(var mServer = GetManagementContext())
                try
                {
                    return mServer.GetProperty(managebleObjectName, propertName).Value;
                }
                catch
                {
                    throw;
                }
        }

        /// <summary>
        /// Tries to start every manageable object whose State property reads as anything other than
        /// "Started". A failed start is logged and does not stop the remaining starts.
        /// </summary>
        public void CheckIASStoppedServices()
        {
            // Not wrapped in using. The finally block below disposes the context even when listing
            // or filtering throws.
            var mServer = GetManagementContext();
                try
                {
                    var manObjects = mServer.GetManageableObjectNames();


                    // ToList forces all State reads to finish before the first Start call. The
                    // list of targets therefore reflects the state before any service was started.
                    var services = manObjects.ToList().Where(x =>
                    {
                        try
                        {
                            return mServer.GetProperty(x, "State").Value.ToString() != "Started";
                        }
                        catch
                        {
                            // Objects whose State cannot be read are left out rather than started.
                            return false;
                        }
                    }).ToList();
                    foreach(var service in services)
                        try
                        {
                            mServer.InvokeOperation("ServiceManager", "Start", new object[] { service, true });
                        }
                        catch(Exception ex)
                        {
                            // Logging here keeps the loop going, so one service that refuses to
                            // start does not block the rest.
                            Torsalin.ReferenceCollector.RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex, true);
                        }
                }
                finally
                {
                    if(mServer != null)
                        mServer.Dispose();
                }
        }

        /// <summary>
        /// Counts objects that both declare a State property in their info and whose State value is
        /// not "Started". For example, with objects A (no State), B ("Started") and C ("Stopped"),
        /// only C passes, and the method returns 1.
        /// </summary>
        public int GetStoppedServiceCount()
        {
            using(var mServer = GetManagementContext())
            {
                var manObjects = mServer.GetManageableObjectNames().ToList();
                var services = manObjects.Where(x =>
                {
                    try
                    {
                        // The negated All is true when at least one property is named State. That
                        // check runs before GetProperty, so objects without State never trigger a
                        // property read.
                        return !mServer.GetManageableObjectInfo(x).Properties.All(y => y.Name != "State") &&
                               (mServer.GetProperty(x, "State").Value.ToString() != "Started");
                    }
                    catch
                    {
                        // An object whose info or State read fails counts as not stopped.
                        return false;
                    }
                }).ToList();

                return services.Count;
            }
        }

        /// <summary>
        /// Returns null instead of throwing when the operation's result is not a DataSourceSetting.
        /// </summary>
        public DataSourceSetting GetDataSourceSettings(string subSystemName)
        {
            using(var mServer = GetManagementContext())
                return mServer.InvokeOperation("RootContextService", "GetDataSourceSetting", new object[] { subSystemName }) as DataSourceSetting;
        }

        public DataBaseInfo GetDBInformation()
        {
            using(var mServer = GetManagementContext())
                return mServer.InvokeOperation("DataBaseManager", "GetDataBaseInfo", null) as DataBaseInfo;
        }

        public void CheckUpdateConfig()
        {
            using(var mServer = GetManagementContext())
            {
                //получить конфигурацию updateTaskService
                var updateConfigProp = mServer.GetProperty("UpdateTaskService2", "ConfigurationString");
                // Throws if the property value is not well-formed XML.
                var rootUpdate = XElement.Parse(Convert.ToString(updateConfigProp.Value));
                if(rootUpdate != null)
                {
                    var isModified = false;
                    //сравнить текущий и целевой логины на обновление
                    var authLogin = rootUpdate.Elements("parameter").FirstOrDefault(x => x.Attribute("name").Value == "AuthLogin");
                    if(authLogin != null)
                    {
                        // GetUpdateLogin returns "unknown" or "nologin" rather than an empty
                        // string. Those fallback values are written into AuthLogin like any real
                        // login.
                        var updateLogin = GetUpdateLogin();
                        //если изменился - внести в конфигурацию изменения
                        if(!string.IsNullOrEmpty(updateLogin))
                            if(authLogin.Attribute("value").Value != updateLogin)
                            {
                                authLogin.Attribute("value").Value = updateLogin;
                                // The whole XML document is serialized. A second SetProperty
                                // further down therefore carries both edits.
                                updateConfigProp = new Property("ConfigurationString", (rootUpdate.ToString()));
                                mServer.SetProperty("UpdateTaskService2", updateConfigProp);
                                isModified = true;
                            }
                    }
                    //сравнить пути на обновление, если изменился - внести в конфигурацию изменения
                    var updateServer = rootUpdate.Elements("parameter").FirstOrDefault(x => x.Attribute("name").Value == "UpdateServer");
                    if(updateServer != null && updateServer.Attribute("value").Value != "127.0.0.1")
                    {
                        updateServer.Attribute("value").Value = "127.0.0.1";
                        updateConfigProp = new Property("ConfigurationString", (rootUpdate.ToString()));
                        mServer.SetProperty("UpdateTaskService2", updateConfigProp);
                        isModified = true;
                    }

                    //если в конфигурацию сервиса что-либо изменилось, остановить сервис и пустить снова
                    if(isModified)
                    {
                        // Stop runs before Start so the service reloads the configuration that was
                        // just set.
                        mServer.InvokeOperation("ServiceManager", "Stop", new object[] { "UpdateTaskService2", true });
                        mServer.InvokeOperation("ServiceManager", "Start", new object[] { "UpdateTaskService2", true });
                    }
                }
            }
        }

        /// <summary>
        /// Reads the current data source for the subsystem and writes the requested one only when
        /// it differs. After writing, it restarts RootContextService. DataSource, InitialCatalog,
        /// IntegratedSecurity and UserID are compared case-insensitively, and Password is compared
        /// exactly. For example, "SRV\SQL" and "srv\sql" count as equal.
        /// </summary>
        public void SetDataSourceSetting(DataSourceSetting dsSet, string subSystemName)
        {
            using(var mServer = GetManagementContext())
                try
                {
                    var dsSetting = mServer.InvokeOperation("RootContextService", "GetDataSourceSetting", new object[] { subSystemName }) as DataSourceSetting;
                    if((dsSetting.DataSource.ToLower() != dsSet.DataSource.ToLower()) ||
                       (dsSetting.InitialCatalog.ToLower() != dsSet.InitialCatalog.ToLower()) ||
                       (dsSetting.IntegratedSecurity.ToLower() != dsSet.IntegratedSecurity.ToString().ToLower()) ||
                       (dsSetting.Password != dsSet.Password) ||
                       (dsSetting.UserID.ToLower() != dsSet.UserID.ToLower()))
                    {
                        dsSetting.DataSource = dsSet.DataSource;
                        dsSetting.InitialCatalog = dsSet.InitialCatalog;
                        dsSetting.IntegratedSecurity = dsSet.IntegratedSecurity.ToString();
                        dsSetting.Password = dsSet.Password;
                        dsSetting.UserID = dsSet.UserID;
                        mServer.InvokeOperation("RootContextService", "SetDataSourceSetting", new object[] { subSystemName, dsSetting });
                        // The settings are stored before the restart, so the service picks them up
                        // when it starts again.
                        mServer.InvokeOperation("ServiceManager", "Stop", new object[] { "RootContextService", true });
                        mServer.InvokeOperation("ServiceManager", "Start", new object[] { "RootContextService", true });
                    }
                }
                catch(Exception ex)
                {
                    // Any failure, including a null result from GetDataSourceSetting, is logged
                    // and then replaced by a UIException. That exception does not carry the
                    // original as its inner exception.
                    Torsalin.ReferenceCollector.RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex, true);
                    throw new UIException("Ошибка установки параметров RootContextService");
                }
        }

        /// <summary>
        /// Points the TableSync "Center" update server at the host from the parent centre's abonent
        /// record. If there is no such record, it is pointed at localhost. A parent code of zero or
        /// less leaves the configuration untouched.
        /// </summary>
        public void CheckTableSyncConfig()
        {
            using(var mServer = GetManagementContext())
            {
                Property syncConfigProp = null;
                XElement rootSync = null;
                try
                {
                    syncConfigProp = mServer.GetProperty("TableSync", "ConfigurationString");
                    rootSync = XElement.Parse(Convert.ToString(syncConfigProp.Value));
                    // The default abonent number of the linking client identifies the parent
                    // centre.
                    var parentCode = Torsalin.ReferenceCollector.RC.Get<ILinkingClient>().DefaultSendCenterAbonentNumber;
                    if(parentCode > 0)
                    {
                        // Pads the code to five digits to match cVip, so 46 becomes "00046".
                        var parentString = parentCode.ToString("00000");
                        var client = Torsalin.ReferenceCollector.RC.Get<Torsalin.Common.Querying.IClientContext>();
                        // Take(1) limits the query on the server side, and FirstOrDefault yields
                        // null when no channel "a" row matches.
                        var centerAbonent = client.GetList<C_AbonentChannel>(q => q.Where(x => x.C_ChannelSub.idChannel == "a" && x.C_Abonent.cVip == parentString).Take(1))
                            .FirstOrDefault();
                        //Если есть подсоединение к головному центру
                        if(centerAbonent != null)
                        {
                            //обновить информацию о головном центре
                            var centerServ = rootSync.Element("UpdateServers").Elements()
                                        .FirstOrDefault(x => x.Name == "UpdateServer" && x.Attribute("Name").Value == "Center");

                            // An empty cOptions never overwrites the host, and an identical value
                            // causes no restart.
                            if(centerServ.Attribute("Host").Value != centerAbonent.cOptions
                                && !string.IsNullOrEmpty(centerAbonent.cOptions))
                            {
                                centerServ.Attribute("Host").Value = centerAbonent.cOptions;

                                // Reuses the name of the property that was read, so the write
                                // targets the same setting.
                                var newSyncConfig = new Property(syncConfigProp.Name, rootSync.ToString());

                                mServer.SetProperty("TableSync", newSyncConfig);

                                // The order is stop, save the service config, then start. The new
                                // configuration is persisted while the service is stopped and
                                // loaded on restart.
                                mServer.InvokeOperation("ServiceManager", "Stop", new object[] { "TableSync", true });
                                mServer.InvokeOperation("ServiceManager", "SaveServiceConfig", new object[] { "TableSync" });
                                mServer.InvokeOperation("ServiceManager", "Start", new object[] { "TableSync", true });
                            }
                        }
                        //если нет - поставить Сервер пока localhost
                        else
                        {
                            var oldAbonentId = "";
                            var centerServ = rootSync.Element("UpdateServers").Elements()
                                        .FirstOrDefault(x => x.Name == "UpdateServer" && x.Attribute("Name").Value == "Center");

                            if(centerServ.Attribute("Host").Value != oldAbonentId)
                            {
                                // This goes through the same set, stop, save and start sequence as
                                // the branch above.
                                centerServ.Attribute("Host").Value = "localhost";

                                var newSyncConfig = new Property(syncConfigProp.Name, rootSync.ToString());

                                mServer.SetProperty("TableSync", newSyncConfig);

                                mServer.InvokeOperation("ServiceManager", "Stop", new object[] { "TableSync", true });
                                mServer.InvokeOperation("ServiceManager", "SaveServiceConfig", new object[] { "TableSync" });
                                mServer.InvokeOperation("ServiceManager", "Start", new object[] { "TableSync", true });
                            }
                        }
                    }

                }
                catch(Exception ex)
                {
                    // Errors are logged and rethrown as a TorsalinException with the original as
                    // its inner exception.
                    Torsalin.ReferenceCollector.RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex, true);
                    throw new Torsalin.Exceptions.TorsalinException("Ошибка настройки сервиса синхронизации таблиц.", ex);
                }
            }
        }

        #endregion

        #region Private методы

        /// <summary>
        /// определить каталог обновления в системе обновлений по коду региона субъекта
        /// </summary>
        private string GetUpdateLogin()
        {
            // Maps the trimmed SubjectCode to an update folder name. For example, " 46 " trims to
            // "46" and gives "Msk". Codes match as whole strings, so "71100" maps to "RENTENEX"
            // and is not treated as "71". An unlisted code gives "unknown", and a missing
            // association gives "nologin".
            var assoc = Torsalin.ReferenceCollector.RC.Get<IPriravoAssociation>();
            if(assoc != null)
                switch(assoc.SubjectCode.Trim())
                {
                    //выяснить по коду региона подпапку с обновлениями
                    case "01": //Алтайский
                        { return "Altai"; }
                    case "05": //Владивостокский
                        { return "Vladivostok"; }
                    case "32": //Кемеровский
                        { return "Kemerovo"; }
                    case "41": //Северо-Западный
                        { return "Spb"; }
                    case "46": //Московский
                        { return "Msk"; }
                    case "50": //Новосибирский
                        { return "Nsk"; }
                    case "60": //Ростовский
                        { return "Rostov"; }
                    case "65": //Екатеринбургский
                        { return "Ekaterinburg"; }
                    case "69": //Томский
                        { return "Tomsk"; }
                    case "71": //Тюменский
                        { return "Tyumen"; }
                    case "71100": //Ханты-Мансийский
                        { return "RENTENEX"; }
                    case "73": //Ульяновский
                        { return "Ulyanovsk"; }
                    case "76": //Читинский
                        { return "Chita"; }
                    case "81": //Улан-Удэ
                        { return "UlanUde"; }
                    case "98": //Якутский
                        { return "Yakut"; }
                    default: return "unknown";
                }
            else return "nologin";
        }

        #endregion

        #region Поля

        /// <summary>
        /// Base address: "/Management" is appended for contexts, and the address is passed
        /// unchanged to ManagementAuthentication.
        /// </summary>
        private string rootWcfAddress;
        /// <summary>
        /// These credentials are used only while currentUser is null, and both must be non-empty.
        /// </summary>
        private string devLogin;
        private string devPath;

        /// <summary>
        /// When set, this user takes priority over the login pair in GetManagementContext.
        /// </summary>
        private IUser currentUser;

        #endregion
    }
}
