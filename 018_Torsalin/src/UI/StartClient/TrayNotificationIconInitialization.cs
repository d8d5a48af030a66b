/*
 * Tray-indicator startup step that does no work. Execute returns a default ScreenInitStruct,
 * TryRepair returns null, and SettingsLinkClick does nothing. Progress reads _progress, which
 * nothing in the class assigns, so it stays 0.
 */
using System;
using System.Windows;
using Torsalin.UI.Authentication;
using Torsalin.UI.Notification;
using Xceed.Wpf.DataGrid;
using Application = System.Windows.Application;

namespace Torsalin.UI.StartClient
{
    /// <summary>
    /// Библиотека работы с трей-индикацией для приема уведомлений от com-сервера
    /// </summary>
    public class TrayNotificationIconInitialization : IScreenInitialization
    {
        #region Implementation of IScreenInitialization

        public string Name
        {
            get { return "Запуск трей-индикатора уведомлений"; }
        }

        public ScreenInitStruct Execute(IAuthenticationForm form)
        {
            var ret = new ScreenInitStruct();
           
            return ret;
        }

        public ScreenInitStruct TryRepair(IAuthenticationForm form)
        {
            return null;
        }

        private int _progress;
        public int Progress
        {
            get { return _progress; }
        }

        public void SettingsLinkClick(IAuthenticationForm form)
        {
        }

        /// <summary>
        /// Runs only after authentication, like the other steps shown here.
        /// </summary>
        public bool IsPostAuthentication
        {
            get { return true; }
        }

        #endregion

        private void openNotificationsList()
        {
        }
    }
}
