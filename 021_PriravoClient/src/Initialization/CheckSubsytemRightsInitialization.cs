/*
 * Marks subsystems as enabled or disabled for the start-up screen by writing boolean values, named
 * after each subsystem plus "Disabled", through RC.Register. Each name given to the constructor is
 * first set to true. Then each child of the first item of the "default" arrangement with the given
 * name is set to false, so a subsystem stays disabled unless the arrangement lists it.
 * LinkingInitialization reads one such value, "LinkingDisabled".
 */
using Priravo.Client.Logic;
using Torsalin.Exceptions;
using Torsalin.MetaData.Configuration;
using Torsalin.MetaData.Configuration.Arrangement;
using Torsalin.MetaData.Interfaces;
using Torsalin.ReferenceCollector;
using Torsalin.UI.Authentication;
using Torsalin.UI.StartClient;
using System;
using System.Linq;
namespace Priravo.Client.Initialization
{
    public class CheckSubsytemRightsInitialization : IScreenInitialization
    {
        private string arrangeName;
        private string[] subsystemNamesForCheck;
        public string Name
        {
            get
            {
                return "Проверка прав на подсистемы...";
            }
        }
        public CheckSubsytemRightsInitialization(string arrangeName, params string[] subsystemNamesForCheck)
        {
            this.arrangeName = arrangeName;
            this.subsystemNamesForCheck = subsystemNamesForCheck;
        }

        public ScreenInitStruct Execute(IAuthenticationForm form)
        {
            try
            {
                ArrangementItem rootItem = ((IGenUIConfigurationManager)RC.GetContext<Data.Galretia.Model.Old.YasenOldEntities>()).GetConfiguration(ConfigurationConsumerType.Arrangement, "default", arrangeName) as ArrangementItem;
                // Written before the arrangement values, so for a name present in both, false is
                // written last. For example, checking "Linking" against an arrangement child named
                // "Linking" writes true and then false for "LinkingDisabled".
                subsystemNamesForCheck.ToList().ForEach(x => RC.Register<bool>(true, x + "Disabled"));
                // A missing configuration, a result that is not an ArrangementItem, or one with no
                // items leaves every checked name at true; only the first item's children are
                // read.
                if (rootItem != null && rootItem.Items.Count > 0)
                    rootItem.Items[0].Items.ForEach(x => RC.Register<bool>(false, x.Name + "Disabled"));
            }
            catch (UIException e)
            {
                return new ScreenInitStruct { ErrorMessage = e.UIMessage, Result = false };
            }
            catch (Exception e)
            {
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(e,true);
                return new ScreenInitStruct { Result = false, ErrorMessage = "Ошибка проверки прав на подсистемы." };
            }
            return new ScreenInitStruct { Result = true };
        }
        public ScreenInitStruct TryRepair(IAuthenticationForm form)
        {
            return Execute(form);
        }
        /// <summary>
        /// Constant, so the screen shows this stage as half done for its whole run.
        /// </summary>
        public int Progress { get { return 50; } }
        public bool IsPostAuthentication { get { return false; } }
        public void SettingsLinkClick(IAuthenticationForm form) { }
    }
}
