/*
 * Checks for updates as soon as the control loads, shows the result, and lets the user download an
 * update while a progress bar tracks it. After a successful download, the actual file replacement
 * waits until the WinForms application exits. The user triggers that exit with the second button.
 * On exit, ReplaceCallback lists the running processes returned by the loader, kills them after
 * the user confirms, and asks the loader to replace again. IsUpdateDownload links the download
 * result to later checks. Services come from RC.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Torsalin.Common;
using Torsalin.Common.Logging;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using Torsalin.Updater.Loader.UpdateSystem;

namespace Torsalin.Updater.Loader.Controls
{
    public partial class UpdaterManager : UserControl
    {
        /// <summary>
        /// Becomes true only after a successful download, so UpdatesChecked keeps showing the
        /// restart state instead of offering the download again.
        /// </summary>
        public bool IsUpdateDownload = false;

        public UpdaterManager()
        {
            InitializeComponent();
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                UpdateProgramInfo progInfo = RC.Get<UpdateProgramInfo>();
                // Progress and completion come back through the two callbacks. An exception from
                // resolving the services or from the call itself is logged instead of escaping the
                // click handler.
                RC.Get<ILoader>().GetUpdates(progInfo, UpdateDownloaded, Updater_LoaderProgress);
            }
            catch (Exception exception)
            {
                RC.Get<ILog>().Error(exception, true);
            }
        }

        void Updater_LoaderProgress(int obj)
        {
            // The value goes straight to the bar, so it has to fit prBar's Minimum..Maximum range;
            // WPF coerces anything outside that range to the bounds.
            prBar.Value = obj;
        }

        public void UpdateDownloaded(bool success)
        {
            if (success)
            {
                IsUpdateDownload = true;
                textBlock1.Text = "Обновление загружено, требуется перезапуск системы";
                // Replacement is deferred to application exit because the files can't be swapped
                // while the program runs.
                System.Windows.Forms.Application.ApplicationExit += Application_ApplicationExit;
                button2.IsEnabled = true;
                button1.IsEnabled = false;
            }
            else
                textBlock1.Text = "Обновление завршено с ошибками";
        }

        void Application_ApplicationExit(object sender, EventArgs e)
        {
            RC.Get<ILoader>().Replace(true, ReplaceCallback);
        }

        void ReplaceCallback(IList<Process> processes)
        {
            // The message lists each process's main module path, one per line. After confirmation,
            // each kill is attempted on its own, so one failure is logged without stopping the
            // rest.
            if (MessageBox.Show(processes.Aggregate("", (current, process) => current + process.MainModule.FileName + "\n") + "Закройте программы, либо они закроются автоматически после Подтверждения", "Запущены программы", MessageBoxButton.OK) == MessageBoxResult.OK)
                foreach (Process process in processes)
                {
                    try
                    {
                        process.Kill();
                    }
                    catch (Exception exception)
                    {
                        RC.Get<ILog>().Error(exception, true);
                    }
                }

            // Replace is requested again with this same callback once the listed processes have
            // been handled.
            RC.Get<ILoader>().Replace(true, ReplaceCallback);
        }

        private void button2_Click(object sender, RoutedEventArgs e)
        {
            // Exiting raises ApplicationExit, which starts Replace if a download registered the
            // handler.
            System.Windows.Forms.Application.Exit();
        }

        public void UpdatesChecked(UpdateCheckResult updateCheckResult)
        {
            // A finished download takes priority over whatever the new check reports.
            if (IsUpdateDownload)
            {
                button2.IsEnabled = true;
                button1.IsEnabled = false;
                textBlock1.Text = "Обновления уже были загружены, требуется перезапуск системы";
            }
            else
            {
                if (updateCheckResult.ErrorState)
                {
                    textBlock1.Text = "Ошибка " + updateCheckResult.ErrorMessage;
                }
                else
                {
                    textBlock1.Text =  updateCheckResult.Size.ToString();
                    button1.IsEnabled = true;
                }

                // Runs after both branches. For example, Size 0 with no error shows "0", enables
                // the button, and then disables it here again.
                if (updateCheckResult.Size == 0)
                    button1.IsEnabled = false;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The check of the program's updates starts when the control is shown; its result comes to UpdatesChecked.
            try
            {
                RC.Get<ILoader>().CheckNeedUpdate(RC.Get<UpdateProgramInfo>(), UpdatesChecked);
            }
            catch (Exception exception)
            {
                RC.Get<ILog>().Error(exception, true);
            }
        }
    }
}
