/*
 * Hosts a WinForms VLC control, kept on a registered VlcVideoManager, inside this WPF page and
 * connects the button panel to it. On load the control is created if the manager has none, placed
 * in winHost and attached to btnCtr, and the window's Topmost is restored from settings. On unload
 * playback stops and the control is disposed unless NoStopVideo is set, then the panel is detached
 * and Topmost saved back.
 */
using Torsalin.GenUI.Controls;
using Torsalin.Exceptions;
using Torsalin.ReferenceCollector;
using System.Windows;

namespace Torsalin.VlcPlayer.Controls
{
    /// <summary>
    /// Interaction logic for VlcVideoWinFormControl.xaml
    /// </summary>
    public partial class VlcVideoWinFormControl : UIPageContent
    {
        public VlcVideoWinFormControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Вернуть имя страницы
        /// </summary>
        /// <returns></returns>
        public override string GetPageTitle()
        {
            return "Видеоплеер";
        }

        /// <summary>
        /// Содержимое страницы загружено
        /// </summary>
        public override void PageContentLoaded()
        {
            base.PageContentLoaded();
            var mgr = RC.Get<VlcVideoManager>();
            // Loading stops here with a UIException rather than failing later on a null manager.
            if (mgr == null) throw new UIException("VlcVideoManager не зарегистрирован. Проверьте наличие папки VideoLib в корне приложения.");

            // The control is stored on the manager, not the page, so a new one is made only after
            // an unload disposed the previous one.
            if (mgr.VlcControl == null) mgr.VlcControl = new Vlc.DotNet.Forms.VlcControl();
            winHost.Child = (mgr.VlcControl as System.Windows.Forms.Control);

            this.btnCtr.AttachVlc(mgr.VlcControl);

            // Only when the page sits directly in a Window is the topmost checkbox shown and bound
            // to that window.
            Window parentWindow = (this.Parent as Window);
            if (parentWindow != null)
            {
                this.btnCtr.ParentWindow = parentWindow;
                this.btnCtr.chkTopmost.Visibility = Visibility.Visible;
                this.btnCtr.DataContext = parentWindow;
                parentWindow.Topmost = mgr.VlcManagerSettings.Topmost;
            }
            else
            {
                this.btnCtr.ParentWindow = Application.Current.MainWindow;
            }
        }

        /// <summary>
        /// Содержимое страницы закрыто
        /// </summary>
        public override void PageContentUnloaded()
        {
            var mgr = RC.Get<VlcVideoManager>();
            if (mgr != null)
            {
                // NoStopVideo keeps playback and the control alive for one unload only, since it
                // is reset to false right after.
                if (!mgr.NoStopVideo)
                {
                    mgr.Stop();
                    mgr.VlcControl.Dispose();
                    mgr.VlcControl = null;
                }
                mgr.NoStopVideo = false;

                this.btnCtr.DetachVlc();
                winHost.Child = null;

                Window parentWindow = (this.Parent as Window);
                if (parentWindow != null)
                {
                    // Saving the window's current Topmost lets the next load restore it.
                    mgr.VlcManagerSettings.Topmost = parentWindow.Topmost;
                }
            }
            base.PageContentUnloaded();
        }
    }
}
