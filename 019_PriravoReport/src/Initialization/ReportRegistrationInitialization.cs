using Torsalin.UI.Authentication;
using Torsalin.UI.StartClient;

namespace Priravo.Report.Initialization
{
    public class ReportRegistrationInitialization : IScreenInitialization
    {
        private int _progress = 0;

        public string Name => null;

        /// <summary>
        /// Returns success without doing any work, as TryRepair does.
        /// </summary>
        public ScreenInitStruct Execute(IAuthenticationForm form)
        {          
            return ScreenInitStruct.GetOk();
        }

        public ScreenInitStruct TryRepair(IAuthenticationForm form)
        {
            return ScreenInitStruct.GetOk();
        }

        /// <summary>
        /// Stays 0, because nothing assigns _progress after it is declared.
        /// </summary>
        public int Progress => _progress;

        public bool IsPostAuthentication => true;

        public void SettingsLinkClick(IAuthenticationForm form)
        {

        }
    }
}
