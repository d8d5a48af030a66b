/*
 * Creates and shows the main window after authentication, and points the server notification
 * service at the address in the common config. Nothing is created unless the security service
 * reports that AFS authentication succeeded; otherwise a default ScreenInitStruct is returned. If
 * the config can't be read or has no Notification block, an error message box is constructed and
 * window setup still goes on. The tray icon is created next and is disposed when the window
 * closes. A dispatcher delegate then waits for the window's LoadFlag, fades the window in and
 * shows the icon.
 */
using System;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Torsalin.UI.Authentication;

namespace Torsalin.UI.StartClient
{
    public class MainWindowRibbonNotificationProgressHelpButtonsInitialization : IScreenInitialization
    {
        #region Implementation of IScreenInitialization

        public string Name
        {
            get { return "Основная рабочая форма, панели уведомлений и индикаторов выполнения"; }
        }

        /// <summary>
        /// The result keeps ScreenInitStruct's defaults unless window setup throws. In that case it
        /// becomes Stop.
        /// </summary>
        public ScreenInitStruct Execute(IAuthenticationForm form)
        {
            var ret = new ScreenInitStruct();
            var tokenService = ServiceProvider.EnsureService<ISecurityServices>();
            if (tokenService.Get().IsAfsAuthSucceed)
            {
                var window = new MainWindow();
                NotificationTrayIcon tricon = null;
                CommonConfigFile config;
                // The three branches exclude each other, and only the last one sets the
                // notification URI.
                if (!this.TryGetCommonConfigFile(out config))
                {
                    TorsalinMessageBox e = new TorsalinMessageBox("Ошибка", "Архивы тревог недоступны невозможно прочитать настройки COM-сервера.", System.Windows.MessageBoxButton.OK, global::Torsalin.UI.Properties.Settings.Default, "Настройки", "Показания", System.Windows.MessageBoxImage.Hand);
                }
                else if (null == config.Notification)
                {
                    TorsalinMessageBox e = new TorsalinMessageBox("Ошибка", "Архивы тревог недоступны. " + config.NoNotificationBlockErrorMessage, System.Windows.MessageBoxButton.OK, global::Torsalin.UI.Properties.Settings.Default, "Настройки", "Показания", System.Windows.MessageBoxImage.Hand);
                }
                else
                {
                    var notifiication = ServiceProvider.EnsureService<ITorsalinServerNotificationsService>();
                    notifiication.UriString = String.Format("tcp://{0}:{1}/{2}", config.Notification.Ip, config.Notification.Port, config.Notification.Path);
                }
                try
                {
                    // The handler captures the local tricon, so it disposes whatever icon
                    // TryCreate assigned. Nulling it afterwards stops a second close from
                    // disposing the icon twice.
                    window.Closed += delegate
                    {
                        if (null != tricon)
                        {
                            tricon.Dispose();
                            tricon = null;
                        }
                    };
                    // On failure tricon is reset to null, so the later Show and the close handler
                    // both skip it.
                    if(NotificationTrayIcon.TryCreate(window,out tricon))
                    {
                        tricon.Left = 560;
                        tricon.Top = 722;
                    }
                    else
                    {
                        tricon = null;
                    }
                    // The window starts fully transparent so that the storyboard below can fade it
                    // from 0 to 1.
                    window.Opacity = 0.0;
                    // Invoke is synchronous: Execute does not return until this delegate has run
                    // on the window's dispatcher at ApplicationIdle priority.
                    window.Dispatcher.Invoke(
                        DispatcherPriority.ApplicationIdle,
                        new Action(() =>
                        {
                            const int durationDefault = 3000;
                            // Polls LoadFlag up to 3000 times with a 1 ms sleep each, so it waits
                            // at least about three seconds. If the flag never becomes true, the
                            // window and icon are not shown.
                            for (int time = 0; time < durationDefault;time++)
                            {
                                if(window.LoadFlag)
                                {
                                    window.Show();  
                                    (new Storyboard() {Duration = new Duration(TimeSpan.FromSeconds(1.0))}).Animate(window, UIElement.OpacityProperty, 0.0, 1.0).Begin();
                                    if (null != tricon)
                                    {
                                        tricon.Show();
                                    }
                                    break;
                                }
                                else
                                {
                                    System.Threading.Thread.Sleep(1);
                                }
                            }
                            // Runs whether or not the loop showed the window.
                            // WindowInteropHelper.Handle is IntPtr.Zero while no window source
                            // exists.
                            IntPtr MainWindowHandle = new System.Windows.Interop.WindowInteropHelper(window).Handle;
                            RibbonLib.Interop.SendMessage.SendMessageAsync(MainWindowHandle, 0x0231, IntPtr.Zero, IntPtr.Zero);
                        }
                    ));
                }
                catch (Exception exce2)
                {
                    // Any exception from tray creation or from the dispatched delegate ends the
                    // sequence, and Progress then reports 99.
                    ret.Result = InitResult.Stop;
                    this._progress = 99;
                }
            }
            return ret;
        }

        public ScreenInitStruct TryRepair(IAuthenticationForm form)
        {
            return null;
        }

        private int _progress;
        public int Progress
        {
            get { return this._progress; }
        }

        /// <summary>
        /// Marks this step to run after authentication.
        /// </summary>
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
