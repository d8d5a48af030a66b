/*
 * An About window that shows product name, version, description and logo, and optionally a
 * database version fetched from a management server. Each constructor stores its inputs and
 * subscribes AboutFormLoaded, which fills the controls from the entry assembly's file version info
 * unless an explicit product name or description overrides it. The hyperlink and OK handlers close
 * the window, and the link handlers then start a mail or web link built from the clicked
 * hyperlink's Name. The update link runs a check through UpdateHelper, blocks briefly, then
 * reports the shared loader's state and may offer to download and apply an update.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using Torsalin.Common.Management;
using Torsalin.Forms.StartClient;
using Torsalin.UI.WPF.Classes;

namespace Torsalin.UI.StartClient
{
    public partial class AboutForm
    {
        ImageSource logo;
        IManagementServer managementContext = null;
        /// <summary>
        /// Read once when the form is created; launchUpdateCheck and launchUpdatesWait both query
        /// this loader's flags.
        /// </summary>
        IUpdateLauncher _updateLoader = UpdateHelper.Loader;

        string productName;
        string description;
        /// <summary>
        /// Set before each Close call so StartFormMouseLeftButtonDown does not call DragMove on a
        /// closing window.
        /// </summary>
        bool isClosed = false;

        public AboutForm(Uri icoUri, IManagementServer serverManagementContext = null)
        {
            var tmp = new BitmapImage();
            tmp.BeginInit();
            var str = Assembly.GetExecutingAssembly().GetName();
            tmp.UriSource = new Uri("pack://application:,,,/" + str.Name + ";component/" + icoUri.OriginalString, UriKind.Absolute);
            // OnLoad decodes the whole image during EndInit instead of on first display.
            tmp.CacheOption = BitmapCacheOption.OnLoad;
            tmp.EndInit();

            InternalConstructor(tmp, serverManagementContext);
        }

        public AboutForm(ImageSource logo, IManagementServer serverManagementContext = null) 
        {
            InternalConstructor(logo, serverManagementContext);
        }

        public AboutForm(ImageSource logo, string productName, string description, IManagementServer serverManagementContext = null)
        {
            this.productName = productName;
            this.description = description;

            InternalConstructor(logo, serverManagementContext);
        }

        /// <summary>
        /// Shared by all three constructors; the stored fields are read later in AboutFormLoaded,
        /// after InitializeComponent has created the named controls.
        /// </summary>
        private void InternalConstructor(ImageSource logo, IManagementServer serverManagementContext = null)
        {
            this.managementContext = serverManagementContext;
            this.logo = logo;

            InitializeComponent();

            Loaded += AboutFormLoaded;
        }

        void AboutFormLoaded(object sender, RoutedEventArgs e)
        {

            #region Info

            var systemName = "";
            var systemVersion = "";
            var systemDescription = "";

            var versionInfo = FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetEntryAssembly().Location);
            var applicationAddress = Path.GetFileName(versionInfo.FileName);
            systemName = versionInfo.ProductName;
            systemVersion = versionInfo.ProductVersion;
            systemDescription = versionInfo.Comments;
            // A non-blank productName wins; otherwise the file's ProductName is used with ".exe"
            // removed, so "Start.exe" becomes "Start".
            lblSystemName.Text = String.IsNullOrWhiteSpace(productName) ? systemName.Replace(".exe", "") : productName;
            lblVersion.Text = "Версия " + (String.IsNullOrWhiteSpace(systemVersion) ? "0.0.1.0" : systemVersion);
            lblSystemDescription.Text = String.IsNullOrWhiteSpace(description) ? systemDescription : description;

            try
            {
                // The XML file name is the executable's file name with ".exe" swapped for ".xml",
                // given without a folder, so File.Exists resolves it against the current
                // directory.
                var assemblyInfoFileName = applicationAddress.Replace(".exe", ".xml");
                if (System.IO.File.Exists(applicationAddress.Replace(".exe", ".xml")))
                {
                    var xdoc = XElement.Load(assemblyInfoFileName);
                    var phones = from str in xdoc.Elements("Phone") select new AssemblyPhoneAttribute(str);

                }

            }
            catch (Exception error) { }
            #endregion

            // A null logo leaves both image controls with their XAML sources.
            if (logo != null)
                logoImage.Source = torsalinImage.Source = logo;

            if (managementContext != null)
            {
                try
                {
                    // The running process's product name is passed to the server; any exception,
                    // including one from the server call, makes the field show the fallback text
                    // instead.
                    var versionInfo1 = FileVersionInfo.GetVersionInfo(Process.GetCurrentProcess().MainModule.FileName);
                    dbVersion.Text = managementContext.VersionStringGet(versionInfo1.ProductName);
                }
                catch (Exception ex)
                {
                    dbVersion.Text = "Не определена";
                }
            }
            else
            {
                dbVersionLabel.Visibility = Visibility.Collapsed;
                dbVersion.Visibility = Visibility.Collapsed;
            }

            // The Escape handler is attached to ctr4Duty, so Escape closes the window only while
            // that control has keyboard focus.
            ctr4Duty.IsDefault = true;
            ctr4Duty.Focus();
            ctr4Duty.KeyDown += delegate(object sender1, System.Windows.Input.KeyEventArgs e1)
            {
                if (e1.Key == Key.Escape)
                {
                    Close();
                    btnOK.Focus();
                }
            };
        }

        private void EmailClick(object sender, RoutedEventArgs e)
        {
            isClosed = true;
            Close();
            // The hyperlink's Name becomes the local part of the mail address; the window is
            // closed before the mail link is started.
            Process.Start("mailto:" + ((Hyperlink)sender).Name + "@vendor.example");
        }

        private void UriClick(object sender, RoutedEventArgs e)
        {
            isClosed = true;
            Close();
            Process.Start("http://" + ((Hyperlink)sender).Name);
        }

        private void BtnOkClick(object sender, RoutedEventArgs e)
        {
            isClosed = true;
            Close();
        }


        private void ctrUpdateLink_Click(object sender, RoutedEventArgs e)
        {
            // Both steps run synchronously on the UI thread, so the window stays unresponsive
            // until the wait and any prompts finish.
            launchUpdateCheck();
            launchUpdatesWait();
        }

        private void StartFormMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!isClosed)
                DragMove();
        }

        private void launchUpdateCheck()
        {
            string error = null;

            MessageBoxResult result = MessageBoxResult.None;

            try
            {
                // A new check starts only when the loader is neither checking nor downloading;
                // otherwise the user is only informed.
                if (!_updateLoader.IsChecking && !_updateLoader.IsDownloading)
                {
                    result = UpdateHelper.UpdateCheck();
                    if (result == MessageBoxResult.Yes)
                        System.Threading.Thread.Sleep(500);
                }
                else
                {
                    MessageBox.Show("Проверка обновления уже выполняется.", "Проверка обновления", MessageBoxButton.OK,
                                    MessageBoxImage.Information);
                }
            }
            catch (Exception ex)
            {
                // Only the message is kept and shown below in an error box, so no exception leaves
                // this method.
                error = ex.Message;
            }

            // if error occured show it in MessageBox
            if (error != null)
            {
                string msg = string.Format("При проверке обновления возникла непредвиденная ошибка: {0}",
                                           error);
                MessageBox.Show(msg, "Start Client", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void launchUpdatesWait()
        {
            var isErr = false;
            var updateSize = 0;
            // Blocks the calling thread for three seconds before the loader's state is read.
            Thread.Sleep(3000);

            // All four conditions must hold: nothing required, available or failed, and no check
            // error; the link is then disabled and "no updates" is reported.
            if (!_updateLoader.IsUpdateRequired && !_updateLoader.IsUpdateAvailable && !_updateLoader.IsUpdateFailed &&
                _updateLoader.CheckUpdateError == null)
            {
                ctrUpdateLink.IsEnabled = false;
                ctrUpdateLinkLabel.Content = "Выполнить проверку обновления";
                MessageBox.Show("Нет доступных обновлений.", "Проверка обновления", MessageBoxButton.OK,
                                MessageBoxImage.Information);
            }

            // A check error is shown as a warning and also disables the link; isErr is set here.
            if (_updateLoader.CheckUpdateError != null)
            {
                ctrUpdateLink.IsEnabled = false;
                ctrUpdateLinkLabel.Content = "Не удалось получить информацию об обновлении";
                MessageBox.Show(_updateLoader.CheckUpdateError, "Проверка обновления", MessageBoxButton.OK,
                                MessageBoxImage.Warning);
                isErr = true;
            }

            // Availability is read from UpdateHelper, not from the loader; the prompt lists
            // UpdatesDescription, or when that is blank the entry assembly's last write time.
            if (UpdateHelper.IsUpdateAvailable)
            {
                ctrUpdateLink.IsEnabled = false;

                if (
                    MessageBox.Show(
                        String.IsNullOrWhiteSpace(_updateLoader.UpdatesDescription) ? String.Format("Доступно обновление от {0}. Загрузить?", System.IO.File.GetLastWriteTime(Assembly.GetEntryAssembly().Location)) : String.Format("Доступны обновления:\n{0}. Загрузить?", _updateLoader.UpdatesDescription),
                        "Проверка обновления", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    // Runs only on Yes, with the download called before the apply.
                    launchUpdateDownload();
                    launchUpdateApply();
                }
            }
        }
    }
}
