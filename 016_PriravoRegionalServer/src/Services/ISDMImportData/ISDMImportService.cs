/*
 * Wraps an ISDM import manager in the service lifecycle of its base class. The constructor turns
 * on all six auto-load flags. The public properties hold the settings until InitializeService
 * creates the log and the manager, copies every setting into the manager, and registers it under
 * IISDMManagerImport. StartService and StopService then add and remove the manager's scheduler
 * tasks. UnInitializeService unregisters, disposes and drops the manager. The calls must come in
 * that order, because the log and the manager exist only between initialization and
 * uninitialization.
 */
using System.Diagnostics;
using System.IO.Compression;
using Torsalin.Common;
using Torsalin.Common.Enums;
using Torsalin.Common.Logging;
using Torsalin.Server;
using Torsalin.Server.Services;
using Torsalin.Server.ItkOs.Bridge;
using System.ServiceModel;
using Data.Galretia.Client;
using Data.Galretia.Model.Old;
using Data.Gis.Model;
using Data.GalnoLin.Model.Old;
namespace Priravo.Regional.Server.Services.ISDMImportData
{
	public class ISDMImportService : ServiceBasis
	{
        /// <summary>
        /// Stays null until InitializeService runs, so StartService relies on initialization having
        /// happened first.
        /// </summary>
        private Logger log;

        /// <summary>
        /// Exists only between InitializeService and UnInitializeService. StartService and
        /// StopService dereference it without a check, so calling either of them outside that
        /// window throws a NullReferenceException.
        /// </summary>
        private ISDMManagerImport manager;

        /// <summary>
        /// DebuggerBrowsable Never hides this and the following backing fields from debugger
        /// variable windows, which keeps login, password and proxy values out of the watch views.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string messageDrivenServiceName;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string processingCenterName;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string schedulerServiceName;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool doAutoLoadAll;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool autoLoadFires;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool autoLoadDetailFires;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool autoLoadForm28;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool autoLoadMeteo;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool autoLoadMeteoForecast;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string subjectsCodes;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string schedule;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string downloadFiresHostNames;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string downloadFiresLoginPath;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string downloadFiresPath;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string isdmLoginFires;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string isdmPasswordFires;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string proxyAddress;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string proxyUserName;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string proxyPassword;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string downloadMeteoHostNames;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string downloadMeteoPath;

        /// <summary>
        /// Initialization makes the import manager with the configured settings and registers it;
        /// start puts the automatic downloads on the schedule, stop takes them off again.
        /// </summary>
        protected override void InitializeService()
        {
            log = new Logger(GetType().Name);
            // The properties are read only here. A property set after initialization is not passed
            // on to an existing manager; it takes effect only when InitializeService builds a new
            // one.
            manager = new ISDMManagerImport(MessageDrivenServiceName, ProcessingCenterName, SchedulerServiceName)
            {
                DoAutoLoadAll = DoAutoLoadAll,
                AutoLoadFires = AutoLoadFires,
                AutoLoadDetailFires = AutoLoadDetailFires,
                AutoLoadForm28 = AutoLoadForm28,
                AutoLoadMeteo = AutoLoadMeteo,
                AutoLoadMeteoForecast = AutoLoadMeteoForecast,
                SubjectsCodes = SubjectsCodes,
                Schedule = Schedule,
                DownloadFiresHostNames = DownloadFiresHostNames,
                DownloadFiresLoginPath = DownloadFiresLoginPath,
                DownloadFiresPath = DownloadFiresPath,
                ISDMLoginFires = ISDMLoginFires,
                ISDMPasswordFires = ISDMPasswordFires,
                ProxyAddress = ProxyAddress,
                ProxyUserName = ProxyUserName,
                ProxyPassword = ProxyPassword,
                DownloadMeteoHostNames = DownloadMeteoHostNames,
                DownloadMeteoPath = DownloadMeteoPath
            };
            // Makes the manager available to other code through the IISDMManagerImport interface.
            // UnInitializeService undoes this with the matching Unregister call.
            Torsalin.ReferenceCollector.RC.Register<IISDMManagerImport>(manager);
        }

        protected override void StartService()
        {
            // Only the master DoAutoLoadAll flag is logged, not the per-source flags handed to the
            // manager.
            log.Info("Автоматическая загрузка данных ИСДМ: " + DoAutoLoadAll);
            // Which tasks get scheduled is left to the manager, based on the flags and Schedule
            // string it received at initialization.
            manager.AddTasksScheduler();
        }

        protected override void StopService()
        {
            // Undoes AddTasksScheduler from StartService. The manager stays registered and alive,
            // so a later StartService can schedule the tasks again.
            manager.RemoveTasksScheduler();
        }

        protected override void UnInitializeService()
        {
            // Unregistering before Dispose means the registry stops handing out the manager before
            // it is torn down.
            Torsalin.ReferenceCollector.RC.Unregister<IISDMManagerImport>();
            manager.Dispose();
            // Clearing the field releases the disposed manager. A StartService or StopService call
            // after this point fails until InitializeService runs again.
            manager = null;
        }

        /// <summary>
        /// Settings read from the service config and handed to the import manager at initialization.
        /// </summary>
        public string MessageDrivenServiceName
        {
            get
            {
                return messageDrivenServiceName;
            }
            set
            {
                messageDrivenServiceName = value;
            }
        }

        public string ProcessingCenterName
        {
            get
            {
                return processingCenterName;
            }
            set
            {
                processingCenterName = value;
            }
        }

        public string SchedulerServiceName
        {
            get
            {
                return schedulerServiceName;
            }
            set
            {
                schedulerServiceName = value;
            }
        }

        /// <summary>
        /// The service itself reads this flag only for the start-up log line. Its effect on loading
        /// comes from the manager, which also gets the five per-source flags below.
        /// </summary>
        public bool DoAutoLoadAll
        {
            get
            {
                return doAutoLoadAll;
            }
            set
            {
                doAutoLoadAll = value;
            }
        }

        public bool AutoLoadFires
        {
            get
            {
                return autoLoadFires;
            }
            set
            {
                autoLoadFires = value;
            }
        }

        public bool AutoLoadDetailFires
        {
            get
            {
                return autoLoadDetailFires;
            }
            set
            {
                autoLoadDetailFires = value;
            }
        }

        public bool AutoLoadForm28
        {
            get
            {
                return autoLoadForm28;
            }
            set
            {
                autoLoadForm28 = value;
            }
        }

        public bool AutoLoadMeteo
        {
            get
            {
                return autoLoadMeteo;
            }
            set
            {
                autoLoadMeteo = value;
            }
        }

        public bool AutoLoadMeteoForecast
        {
            get
            {
                return autoLoadMeteoForecast;
            }
            set
            {
                autoLoadMeteoForecast = value;
            }
        }

        /// <summary>
        /// The text goes to the manager unchanged; no parsing or validation happens in this class.
        /// </summary>
        public string SubjectsCodes
        {
            get
            {
                return subjectsCodes;
            }
            set
            {
                subjectsCodes = value;
            }
        }

        /// <summary>
        /// Passed as raw text to the manager when it is built. The manager's AddTasksScheduler uses
        /// its own copy, not this property.
        /// </summary>
        public string Schedule
        {
            get
            {
                return schedule;
            }
            set
            {
                schedule = value;
            }
        }

        /// <summary>
        /// The host names and paths for fire downloads travel together with ISDMLoginFires and
        /// ISDMPasswordFires as one set of connection settings for the manager.
        /// </summary>
        public string DownloadFiresHostNames
        {
            get
            {
                return downloadFiresHostNames;
            }
            set
            {
                downloadFiresHostNames = value;
            }
        }

        public string DownloadFiresLoginPath
        {
            get
            {
                return downloadFiresLoginPath;
            }
            set
            {
                downloadFiresLoginPath = value;
            }
        }

        public string DownloadFiresPath
        {
            get
            {
                return downloadFiresPath;
            }
            set
            {
                downloadFiresPath = value;
            }
        }

        public string ISDMLoginFires
        {
            get
            {
                return isdmLoginFires;
            }
            set
            {
                isdmLoginFires = value;
            }
        }

        /// <summary>
        /// Kept as a plain string in a field hidden from debugger views, and copied into the
        /// manager at initialization.
        /// </summary>
        public string ISDMPasswordFires
        {
            get
            {
                return isdmPasswordFires;
            }
            set
            {
                isdmPasswordFires = value;
            }
        }

        /// <summary>
        /// ProxyAddress, ProxyUserName and ProxyPassword are passed to the manager as three
        /// separate strings. This class does not check whether they are consistent.
        /// </summary>
        public string ProxyAddress
        {
            get
            {
                return proxyAddress;
            }
            set
            {
                proxyAddress = value;
            }
        }

        public string ProxyUserName
        {
            get
            {
                return proxyUserName;
            }
            set
            {
                proxyUserName = value;
            }
        }

        public string ProxyPassword
        {
            get
            {
                return proxyPassword;
            }
            set
            {
                proxyPassword = value;
            }
        }

        /// <summary>
        /// The meteo host names and path are kept apart from the fire download settings and go to
        /// the manager as their own pair.
        /// </summary>
        public string DownloadMeteoHostNames
        {
            get
            {
                return downloadMeteoHostNames;
            }
            set
            {
                downloadMeteoHostNames = value;
            }
        }

        public string DownloadMeteoPath
        {
            get
            {
                return downloadMeteoPath;
            }
            set
            {
                downloadMeteoPath = value;
            }
        }

        /// <summary>
        /// The automatic downloads are on unless the config turns them off.
        /// </summary>
        public ISDMImportService()
        {
            // The chained assignment sets all six flags to true. Without it they would start as
            // false, the default for bool fields. A setter called before InitializeService can
            // still turn any of them off, because initialization reads the properties, not these
            // starting values.
            doAutoLoadAll = autoLoadFires = autoLoadDetailFires = autoLoadForm28 = autoLoadMeteo = autoLoadMeteoForecast = true;
        }
    }
}
