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
using Site = Data.Gis.Model.Site;
namespace Priravo.Regional.Server.Services.ISDMImportData
{
	public class ISDMImportService : ServiceBasis
	{
        /// <summary>
        /// Not assigned anywhere in this class, so it stays null and any use would need it set
        /// first.
        /// </summary>
        private Logger log;

        /// <summary>
        /// DebuggerBrowsable Never hides this and the following backing fields from debugger
        /// variable windows, which keeps login, password and proxy values out of the watch views.
        /// No code in this class reads or writes these fields, so each keeps its default: null for
        /// strings and false for bools.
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
        /// The four lifecycle overrides do nothing, so initialize, start, stop and uninitialize
        /// pass through this service without side effects and may be called in any order.
        /// </summary>
        protected override void InitializeService()
        {
        }

        protected override void StartService()
        {
        }

        protected override void StopService()
        {
        }

        protected override void UnInitializeService()
        {
        }

        /// <summary>
        /// Every string property below returns null and every bool property returns true. All
        /// setters ignore the assigned value, so configuration applied through these properties has
        /// no effect on later reads.
        /// </summary>
        public string MessageDrivenServiceName
        {
            get
            {
                // Always returns null, and the setter discards its value, so callers must not
                // expect a name assigned here to be readable later.
                return null;
            }
            set
            {
            }
        }

        public string ProcessingCenterName
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        public string SchedulerServiceName
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        public bool DoAutoLoadAll
        {
            get
            {
                // This getter returns true whatever was assigned, and the setter keeps nothing, so
                // reading the value back after setting false still gives true.
                return true;
            }
            set
            {
            }
        }

        public bool AutoLoadFires
        {
            get
            {
                // Always true here, independent of the autoLoadFires field and of any value given
                // to the setter.
                return true;
            }
            set
            {
            }
        }

        public bool AutoLoadDetailFires
        {
            get
            {
                return true;
            }
            set
            {
            }
        }

        public bool AutoLoadForm28
        {
            get
            {
                return true;
            }
            set
            {
            }
        }

        public bool AutoLoadMeteo
        {
            get
            {
                return true;
            }
            set
            {
            }
        }

        public bool AutoLoadMeteoForecast
        {
            get
            {
                return true;
            }
            set
            {
            }
        }

        public string SubjectsCodes
        {
            get
            {
                // Always null regardless of what was set; any code splitting or parsing this value
                // must handle null.
                return null;
            }
            set
            {
            }
        }

        public string Schedule
        {
            get
            {
                // Always null regardless of what was set; schedule parsing elsewhere must handle
                // null.
                return null;
            }
            set
            {
            }
        }

        public string DownloadFiresHostNames
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        public string DownloadFiresLoginPath
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        public string DownloadFiresPath
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        public string ISDMLoginFires
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        public string ISDMPasswordFires
        {
            get
            {
                // Always null; the setter stores nothing, so the field stays at its default.
                return null;
            }
            set
            {
            }
        }

        public string ProxyAddress
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        public string ProxyUserName
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        public string ProxyPassword
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        public string DownloadMeteoHostNames
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        public string DownloadMeteoPath
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        /// <summary>
        /// Sets no fields, so every backing field starts at its default value.
        /// </summary>
        public ISDMImportService()
        {

        }
    }
}
