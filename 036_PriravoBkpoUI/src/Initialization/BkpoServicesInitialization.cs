using System.Configuration;
using Data.Gis.Model.Gps;
using Priravo.Bkpo.UI.Logic;
using Priravo.Client.Logic;
using Torsalin.Common.Notification;
using Torsalin.Environment;
using Torsalin.Interfaces.Logging;
using Torsalin.Logging.Nlog;
using Torsalin.ReferenceCollector;
using Torsalin.UI.Authentication;
using Torsalin.UI.Notification;
using Torsalin.UI.StartClient;

namespace Priravo.Bkpo.UI.Initialization
{
    /// <summary>
    /// Службы БКПО, которые окна и панели берут из RC: журнал, менеджер путей (адрес сервера для входа
    /// в менеджмент), монитор сущностей и менеджер GPS-источников сервера
    /// </summary>
    public class BkpoServicesInitialization : IScreenInitialization
    {
        public string Name => "Службы и объекты приложения";

        public ScreenInitStruct Execute(IAuthenticationForm form)
        {
            RC.Register<ILog>(new Nlogger());
            var pathManager = new PathManager();
            pathManager.SetPath("uriWcfRoot", ConfigurationManager.AppSettings["RootWcfAddress"]);
            RC.Register<IPathManager>(pathManager);
            RC.Register<IEntityMonitor>(new EntityMonitor());
            // The management context is opened at the first call, after ManagementContextInitialization has logged in.
            RC.Register<IGpsSourceManager>(new GpsSourceManagerClient(() => RC.Get<PriravoIASConfigurer>().GetManagementContext()));
            progress = 100;
            return new ScreenInitStruct { Result = true };
        }

        public ScreenInitStruct TryRepair(IAuthenticationForm form)
        {
            return Execute(form);
        }

        private int progress;
        public int Progress => progress;
        public bool IsPostAuthentication => false;

        public void SettingsLinkClick(IAuthenticationForm form)
        {
        }
    }
}
