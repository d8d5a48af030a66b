/*
 * Hosts the video player page. On load it takes the registered VlcVideoManager, attaches its VLC
 * control to the button panel btnCtr and adds imgOutput as an output image control. On unload it
 * reverses both steps and saves the window's Topmost state into the manager settings, from which
 * the next load restores it. A missing manager stops loading with a UIException that points to the
 * VideoLib folder.
 */
using System.Windows;
using System.Windows.Controls;
using Torsalin.Exceptions;
using Torsalin.GenUI.Controls;
using Torsalin.ReferenceCollector;
using Vlc.DotNet.Forms;
using VlcControl = Vlc.DotNet.Wpf.VlcControl;

namespace Torsalin.VlcPlayer.Controls
{
    /// <summary>
    /// Interaction logic for VlcVideoControl.xaml
    /// </summary>
    public partial class VlcVideoControl : UIPageContent
    {
        #region methods

        public VlcVideoControl()
        {
            InitializeComponent();
        }

        public override string GetPageTitle()
        {
            return "Видеоплеер";
        }

        public override void PageContentLoaded()
        {
            base.PageContentLoaded();

            var vlcVideoManager = ReferenceCollector.RC.Get<VlcVideoManager>();

            if (vlcVideoManager == null)
                throw new UIException("VlcVideoManager не зарегистрирован. Проверьте наличие папки VideoLib в корне приложения.");

            btnCtr.AttachVlc(vlcVideoManager.VlcControl);
            vlcVideoManager.AddOutputImageControl(imgOutput);

            // When the page is the direct content of a Window, the panel shows the Topmost
            // checkbox and binds to that window. The window's Topmost is also restored from
            // settings. Otherwise the panel's dialogs are owned by the main window.
            var parentWindow = this.Parent as Window;
            if (parentWindow!=null)
            {
                this.btnCtr.ParentWindow = parentWindow;
                this.btnCtr.chkTopmost.Visibility = Visibility.Visible;
                btnCtr.DataContext = parentWindow;
                parentWindow.Topmost = vlcVideoManager.VlcManagerSettings.Topmost;
            }
            else
            {
                this.btnCtr.ParentWindow = Application.Current.MainWindow;
            }
        }

        public override void PageContentUnloaded()
        {
            var vlcVideoManager = ReferenceCollector.RC.Get<VlcVideoManager>();

            // With no manager registered, nothing is detached and only the base unload runs.
            if (vlcVideoManager != null)
            {
                btnCtr.DetachVlc();
                vlcVideoManager.RemoveOutputImageControl(imgOutput);

                var parentWindow = this.Parent as Window;
                if (parentWindow != null)
                {
                    vlcVideoManager.VlcManagerSettings.Topmost = parentWindow.Topmost;
                }
            }
            base.PageContentUnloaded();
        }


        #endregion
    }
}
