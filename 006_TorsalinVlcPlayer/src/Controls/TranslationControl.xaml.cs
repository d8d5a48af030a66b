/*
 * Handles the two buttons of the translation panel. One asks the VlcVideoManager registered in
 * ReferenceCollector.RC to translate the current media. The other lets the user pick a folder and
 * writes its path into txtFileName. Errors from the translate request appear in message boxes
 * owned by the application's main window.
 */
using Torsalin.Exceptions;
using Torsalin.Interfaces.Logging;
using System;
using System.Windows;
using System.Windows.Controls;
using Application = System.Windows.Application;

namespace Torsalin.VlcPlayer.Controls
{
    /// <summary>
    /// Interaction logic for TranslationControl.xaml
    /// </summary>
    public partial class TranslationControl : UserControl
    {
        public TranslationControl()
        {
            InitializeComponent();
        }

        private void BtnStartTranslateClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // A null result means no manager is registered, and the click then does nothing.
                VlcVideoManager vlcVideoManager = ReferenceCollector.RC.Get<VlcVideoManager>();
                if (vlcVideoManager != null)
                {
                    vlcVideoManager.TranslateCurrent();
                }
            }
            catch (UIException ex)
            {
                // UIException already carries text meant for the user, so it is shown as is and
                // not logged.
                MessageBox.Show(Application.Current.MainWindow, ex.UIMessage, "Ошибка", MessageBoxButton.OK,
                                MessageBoxImage.Hand);
            }
            catch (Exception ex)
            {
                // Any other exception is logged through the registered ILog and replaced by a
                // generic message.
                ReferenceCollector.RC.Get<ILog>().Error(ex, true);
                MessageBox.Show(Application.Current.MainWindow, "Нераспознанная ошибка.", "Ошибка", MessageBoxButton.OK,
                                MessageBoxImage.Hand);
            }
        }
        private void BtnSaveFileClick1(object sender, RoutedEventArgs e)
        {
            using (var dialog = new System.Windows.Forms.FolderBrowserDialog())
            {
                dialog.ShowNewFolderButton = true;

                dialog.Description = "Выберите папку для сохранения видео файлов...";

                // Only an OK result writes the path, so cancelling leaves txtFileName unchanged.
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    this.txtFileName.Text = dialog.SelectedPath;
                }
            }
        }
    }
}
