using System;
using Priravo.Report.Reports.Common;
using Priravo.Report.Reports.Regional;
using Torsalin.Common.Reporting;
using Torsalin.ReferenceCollector;
using Torsalin.UI.Authentication;
using Torsalin.UI.StartClient;

namespace Priravo.Report.Initialization
{
    public class ReportRegistrationInitialization : IScreenInitialization
    {
        private int _progress = 0;

        public string Name => "Регистрация отчетов...";

        /// <summary>
        /// Registers the report generators of this assembly with the report generator manager,
        /// each under its class name and the group of its folder.
        /// </summary>
        public ScreenInitStruct Execute(IAuthenticationForm form)
        {          
            try
            {
                _progress = 10;
                // The manager is registered by the first step that needs it.
                if (!RC.IsRegistered<IReportGeneratorManager>())
                    RC.Register<IReportGeneratorManager>(new ReportGeneratorManager());
                var manager = RC.Get<IReportGeneratorManager>();
                manager.Register(nameof(Form67OIPReport), new[] { "Common" }, new Form67OIPReport());
                manager.Register(nameof(Form8AviaReport), new[] { "Regional" }, new Form8AviaReport());
                manager.Register(nameof(ParaborneServicesReport), new[] { "Regional" }, new ParaborneServicesReport());
                _progress = 100;
            }
            catch (Exception e)
            {
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(e, true);
                return new ScreenInitStruct { Result = false, ErrorMessage = "Ошибка регистрации отчетов." };
            }
            return new ScreenInitStruct { Result = true };
        }

        public ScreenInitStruct TryRepair(IAuthenticationForm form)
        {
            return Execute(form);
        }

        /// <summary>
        /// Goes from 10 to 100 as the generators are registered.
        /// </summary>
        public int Progress => _progress;

        public bool IsPostAuthentication => true;

        public void SettingsLinkClick(IAuthenticationForm form)
        {

        }
    }
}
