/*
 * Registers a PipelinePathManager as the IPathManager service, built from the user's Documents
 * folder and a fixed relative file path. An IOException thrown while constructing or registering
 * it makes the result Stop. Any other exception leaves Execute uncaught. TryRepair returns null,
 * and Progress is always 0.
 */
using System;
using System.IO;
using Torsalin.UI.Authentication;

namespace Torsalin.UI.StartClient
{
    public class PathManagerInitialization : IScreenInitialization
    {
        #region Implementation of IScreenInitialization

        public string Name
        {
            get { return "Инициализация пути к настройкам"; }
        }

        public ScreenInitStruct Execute(IAuthenticationForm form)
        {
            var ret = new ScreenInitStruct();
            try
            {
                var pm = new PipelinePathManager(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), @"\Гидросфера_штаб\Гидросфера_штаб.сcg");
                ServiceManager.Instance().AddService<IPathManager>(pm);
            }
            catch (IOException)
            {
                ret.Result = InitResult.Stop;
            }
            return ret;
        }

        public ScreenInitStruct TryRepair(IAuthenticationForm form)
        {
            return null;
        }

        public int Progress
        {
            get { return 0; }
        }

        public bool IsPostAuthentication
        {
            get { return true; }
        }
        public void SettingsLinkClick(IAuthenticationForm form)
        {
            
        }
        #endregion
    }
}
