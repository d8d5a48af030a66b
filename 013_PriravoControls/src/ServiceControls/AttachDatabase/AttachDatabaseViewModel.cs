/*
 * View model for a dialog that attaches a database from an mdf and ldf file pair. The two browse
 * commands each show a WinForms open-file dialog on a new STA thread and store the chosen file in
 * MdfPath or LdfPath. The attach command clears the last result and shows the wait container. A
 * worker STA thread then checks the three fields, picks the data source and calls the remote
 * "DataBaseManager" operation through a management context. A returned text is shown in ErrorText;
 * otherwise AttachOk becomes true. All properties are set, and raise their notifications, from
 * those worker threads.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using Priravo.Client.Logic;
using Torsalin.Common.Data;
using Torsalin.Exceptions;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using Torsalin.Server.Management.Client;
using Torsalin.UI.MVVM;
using DialogResult = System.Windows.Forms.DialogResult;

namespace Priravo.Controls.ServiceControls.AttachDatabase
{
    public class AttachDatabaseViewModel : ViewModelBase
    {
        /// <summary>
        /// Read only when the attach runs: its DataSource, IntegratedSecurity, UserID and Password
        /// are what go to the server.
        /// </summary>
        public DataSourceSetting CsBuilder { get; set; }

        /// <summary>
        /// Raises only on a real change. AttachDatabase shows it, and the worker's finally block or
        /// the start-failure catch collapses it again.
        /// </summary>
        public Visibility WaitContainerVisibility
        {
            get => waitContainerVisibility;
            set
            {
                if (waitContainerVisibility != value)
                {
                    waitContainerVisibility = value;
                    RaisePropertyChanged("WaitContainerVisibility");
                }
            }
        }

        public string ErrorText
        {
            get => errorText;
            private set
            {
                errorText = value;
                RaisePropertyChanged("ErrorText");
            }
        }

        public string MdfPath
        {
            get => mdfPath;
            set
            {
                mdfPath = value;
                RaisePropertyChanged("MdfPath");
            }
        }

        public string LdfPath
        {
            get => ldfPath;
            set
            {
                ldfPath = value;
                RaisePropertyChanged("LdfPath");
            }
        }

        public string DatabaseName
        {
            get => databaseName;
            set
            {
                databaseName = value;
                RaisePropertyChanged("DatabaseName");
            }
        }

        /// <summary>
        /// Null before and during an attach, true on success, false only when a TorsalinException
        /// is caught. It stays null when validation fails, when the server returns an error text,
        /// or when another exception occurs.
        /// </summary>
        public bool? AttachOk
        {
            get => attachOk;
            private set
            {
                attachOk = value;
                RaisePropertyChanged("AttachOk");
            }
        }

        /// <summary>
        /// Each command is built on first access and then reused, so the view always binds to the
        /// same instance.
        /// </summary>
        public RelayCommand OpenDatabaseMdfCommand => openDatabaseMdfCommand ?? (openDatabaseMdfCommand = new RelayCommand(OpenDatabaseMdf));

        public RelayCommand OpenDatabaseLdfCommand => openDatabaseLdfCommand ?? (openDatabaseLdfCommand = new RelayCommand(OpenDatabaseLdf));

        public RelayCommand AttachDatabaseCommand => attachDatabaseCommand ?? (attachDatabaseCommand = new RelayCommand(AttachDatabase));

        private RelayCommand openDatabaseMdfCommand;
        private RelayCommand openDatabaseLdfCommand;
        private RelayCommand attachDatabaseCommand;

        private string mdfPath = "";
        private string ldfPath = "";
        private string databaseName = "";

        private Visibility waitContainerVisibility;
        private string errorText;
        private bool? attachOk;

        public AttachDatabaseViewModel(DataSourceSetting csBuilder)
        {
            // Set through the field, so no change notification is raised while the object is being
            // built.
            waitContainerVisibility = Visibility.Collapsed;
            CsBuilder = csBuilder;
        }

        private void OpenDatabaseMdf()
        {
            Task.Factory.StartNew(OpenDatabaseMdfInternal);
        }

        private void OpenDatabaseLdf()
        {
            Task.Factory.StartNew(OpenDatabaseLdfInternal);
        }

        private void AttachDatabase()
        {
            // Clearing the previous outcome first keeps an old success flag or error from showing
            // while the new attach runs.
            AttachOk = null;
            ErrorText = "";
            WaitContainerVisibility = Visibility.Visible;
            Task.Factory.StartNew(AttachDatabaseInternal);
        }

        private void OpenDatabaseMdfInternal()
        {
            try
            {
                // ShowDialog needs an STA thread, so a dedicated thread is created instead of
                // using the pool thread that runs this method. The catch below only sees failures
                // in creating or starting that thread, not failures inside the dialog.
                var thread = new Thread(() =>
                {
                    using (var openFileDialog = new OpenFileDialog())
                    {
                        openFileDialog.InitialDirectory = @"./";
                        openFileDialog.Filter = @"MDF Files|*.mdf";
                        openFileDialog.FilterIndex = 2;
                        openFileDialog.RestoreDirectory = true;
                        openFileDialog.Multiselect = false;
                        // Only OK stores a path; cancelling leaves the earlier MdfPath unchanged.
                        if (openFileDialog.ShowDialog() == DialogResult.OK)
                            MdfPath = openFileDialog.FileName;
                    }
                });
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
                ErrorText = ex.Message;
            }
        }

        private void OpenDatabaseLdfInternal()
        {
            try
            {
                var thread = new Thread(() =>
                {
                    using (var openFileDialog = new OpenFileDialog())
                    {
                        openFileDialog.InitialDirectory = @"./";
                        openFileDialog.Filter = @"LDF Files|*.ldf";
                        openFileDialog.FilterIndex = 2;
                        openFileDialog.RestoreDirectory = true;
                        openFileDialog.Multiselect = false;

                        // Same pattern as the mdf browse: a cancelled dialog keeps the current
                        // LdfPath.
                        if (openFileDialog.ShowDialog() == DialogResult.OK)
                            LdfPath = openFileDialog.FileName;
                    }
                });
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
                ErrorText = ex.Message;
            }
        }

        private void AttachDatabaseInternal()
        {
            try
            {
                var thread = new Thread(() =>
                {
                    try
                    {
                        ErrorText = "";
                        // Null and empty both count as missing, so a field holding only spaces
                        // still passes this check.
                        if (string.IsNullOrEmpty(DatabaseName) || string.IsNullOrEmpty(MdfPath) || string.IsNullOrEmpty(LdfPath))
                        {
                            ErrorText = "Должны быть заполнены все поля: имя базы данных и пути к файлам mdf и ldf.";
                            return;
                        }

                        // Falls back to "localhost" when there is no CsBuilder or it has no
                        // DataSource.
                        string dataSource = "localhost";
                        if (CsBuilder != null && CsBuilder.DataSource != null)
                            dataSource = CsBuilder.DataSource;
                        using (ManagementContext context = RC.Get<PriravoIASConfigurer>().GetManagementContext())
                        {
                            string result;
                            // IntegratedSecurity is held as text; bool.Parse accepts "True" or
                            // "False" in any letter case. Any other value throws FormatException,
                            // which the general catch only logs.
                            if (bool.Parse(CsBuilder.IntegratedSecurity))
                                result = context.InvokeOperation("DataBaseManager", "AttachDatabase", new object[] { dataSource, null, null, DatabaseName, MdfPath, LdfPath }) as string;

                            else
                                result = context.InvokeOperation("DataBaseManager", "AttachDatabase", new object[] { dataSource, CsBuilder.UserID, CsBuilder.Password, DatabaseName, MdfPath, LdfPath }) as string;

                            // A non-empty string from the server is taken as its error message.
                            // Null, an empty string or a non-string result (which "as" turns into
                            // null) counts as success.
                            if (!string.IsNullOrEmpty(result))
                            {
                                ErrorText = result;
                                return;
                            }
                            AttachOk = true;
                        }
                    }
                    catch (TorsalinException ex)
                    {
                        ErrorText = ex.Message;
                        AttachOk = false;
                    }
                    catch (Exception ex)
                    {
                        // Other failures are only logged, so ErrorText stays empty and AttachOk
                        // stays null.
                        RC.Get<ILog>().Error(ex, true);
                    }
                    finally
                    {
                        // Runs on every exit, including the two early returns, so the wait
                        // container never stays visible after the worker ends.
                        WaitContainerVisibility = Visibility.Collapsed;
                    }
                });
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
                // If the thread never starts, its finally block never runs, so the wait container
                // is collapsed here instead.
                WaitContainerVisibility = Visibility.Collapsed;
            }
        }
    }
}
