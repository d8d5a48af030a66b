/*
 * Fills in the regional service's subject codes on the server when they are still empty. Execute
 * opens a management context at "uriWcfRoot" combined with "/Management" for the current user. If
 * the server lists a "RegionalLogic" object with no usable SubjectCodes, it writes every ter1 code
 * for the current year and saves that service's configuration. When "EmergencyWatcherService" is
 * also present, it then starts that service's analysis tasks. Codes already set are left alone,
 * and a server without "RegionalLogic" only produces a warning while the stage still succeeds.
 */
using Priravo.Client.Logic;
using Data.Galretia.Model;
using Data.Galretia.Model.Old;
using Torsalin.Common.Data;
using Torsalin.Common.Querying;
using Torsalin.Exceptions;
using Torsalin.ReferenceCollector;
using Torsalin.Server.Management.Client;
using Torsalin.UI.Authentication;
using Torsalin.UI.StartClient;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Priravo.Client.Initialization
{
    public class RegionalServicesConfigureInitialization : IScreenInitialization
    {
        public string Name { get { return "Настройка серверов под текущего пользователя..."; } }
        private int _progress;
        public ScreenInitStruct Execute(IAuthenticationForm form)
        {
            try
            {
                _progress = 10;
                // The using block disposes the management context both on success and when an
                // exception leaves it.
                using (var managementContext = new ManagementContext(CCHelper.CombineUri(RC.Get<Torsalin.Environment.IPathManager>().GetPath("uriWcfRoot"), "/Management"), RC.Get<Torsalin.Interfaces.Environment.IUser>()))
                {
                    // Queried before the server is checked, so a failure here fails the stage even
                    // when nothing would be written.
                    var tersCodeAndShortOne = ReportFiltersDataProvider.GetTers(DateTime.Now.Year);

                    //Только с этой сессионностью работает загрузчик событий по карте,
                    //чтоб берегового региона не было
                    var managementNames = managementContext.GetManageableObjectNames();
                    if (managementNames.Contains("RegionalLogic"))
                    {
                        var allRegions = ((IList<string>)managementContext.GetProperty("RegionalLogic", "SubjectCodes").Value);
                        // A list that is null, empty or made only of blank entries counts as
                        // unset, since All returns true for an empty list.
                        if (allRegions == null || allRegions.All(string.IsNullOrWhiteSpace))
                        {
                            managementContext.SetProperty("RegionalLogic",
                                new Torsalin.Common.Management.Property("SubjectCodes", tersCodeAndShortOne.Select(x => x.ter1).ToList()));

                            // Saving runs after the new property is set, and the watcher's tasks
                            // start only on this path, never when codes were already present.
                            managementContext.InvokeOperation("ServiceManager", "SaveServiceConfig", new object[] { "RegionalLogic" });

                            if (managementNames.Contains("EmergencyWatcherService"))
                            {
                                managementContext.InvokeOperation("EmergencyWatcherService", "StartAnalysisTasks", new object[0]);
                            }
                        }
                    }
                    else
                    {
                        RC.Get<Torsalin.Interfaces.Logging.ILog>().Warn("Сервис 'RegionalLogic' не зарегистрирован!", true);
                    }
                }
                _progress = 100;
                return new ScreenInitStruct { Result = true };
            }
            catch (UIException e)
            {
                return new ScreenInitStruct { ErrorMessage = e.UIMessage, Result = false };
            }
            catch (Exception e)
            {
                // The generic message is returned whether or not an ILog is registered.
                if (RC.IsRegistered<Torsalin.Interfaces.Logging.ILog>())
                    RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(e,true);
                return new ScreenInitStruct { ErrorMessage = "Ошибка инициализации внутренней логики приложения.", Result = false };
            }
        }

        public Torsalin.UI.StartClient.ScreenInitStruct TryRepair(Torsalin.UI.Authentication.IAuthenticationForm form)
        {
            return Execute(form);
        }

        public int Progress
        {
            get { return _progress; }
        }

        public bool IsPostAuthentication { get { return true; } }

        public void SettingsLinkClick(IAuthenticationForm form) { }
    }
}
