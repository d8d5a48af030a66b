/*
 * Dialog for attaching a database, bound to an AttachDatabaseViewModel built from the current
 * connection string. The window watches the view model's AttachOk property. On success it passes
 * the connection builder and database name to an owning ConnectionStringForm, then closes with
 * DialogResult true. Cancel closes with DialogResult false. UpdateconnectionStringBuilder lets
 * callers replace the builder after construction.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;
using Priravo.Common.Model;
using Priravo.Controls.ServiceControls.ConnectionString;

using Torsalin.Common.Data;
using Torsalin.Exceptions;
using Torsalin.ReferenceCollector;
using Xceed.Wpf.Toolkit;

namespace Priravo.Controls.ServiceControls.AttachDatabase
{
    /// <summary>
    ///     Interaction logic for AttachDatabaseForm.xaml
    /// </summary>
    public partial class AttachDatabaseForm : Window
    {
        AttachDatabaseViewModel attachDatabaseViewModel;
        private DataSourceSetting builder;

        public AttachDatabaseForm()
        {
            this.InitializeComponent();
            this.SetBaseSetings();
        }

        private void SetBaseSetings()
        {
            // Without a registered connection strings manager, the view model starts from an empty
            // connection string.
            if (RC.IsRegistered<Torsalin.Interfaces.Environment.IConnectionStringsManager>())
            {
                this.builder = new DataSourceSetting(RC.Get<Torsalin.Interfaces.Environment.IConnectionStringsManager>().GetConnectionString());
            }
            else
            {
                this.builder = new DataSourceSetting(string.Empty);
            }

            this.attachDatabaseViewModel = new AttachDatabaseViewModel(this.builder);
            // Subscribed once here and removed only after a successful attach.
            attachDatabaseViewModel.PropertyChanged += CsVmPropertyChanged;
            this.DataContext = this.attachDatabaseViewModel;
        }
        
        public void UpdateconnectionStringBuilder(DataSourceSetting cbuilder)
        {
            // Only the view model's builder changes; the builder field keeps the instance created
            // at construction.
            this.attachDatabaseViewModel.CsBuilder = cbuilder;
        }

        /// <summary>
        /// Acts only once AttachOk changes to a non-null value. The handler detaches on success, so
        /// after a failed attempt the window still reacts to the next one.
        /// </summary>
        private void CsVmPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(AttachDatabaseViewModel.AttachOk)
                && attachDatabaseViewModel.AttachOk.HasValue)
            {
                // When AttachOk is false, the window stays open for another attempt or Cancel.
                if (attachDatabaseViewModel.AttachOk.Value)
                {
                    this.attachDatabaseViewModel.PropertyChanged -= CsVmPropertyChanged;
                    // Dispatcher.Invoke runs the owner update and the close on the window's
                    // thread, whichever thread raised the event.
                    this.Dispatcher.Invoke(() =>
                    {
                        if (Owner != null)
                        {
                            // Any other owner, or no owner, is not updated, but the dialog still
                            // closes with a result of true.
                            if (Owner is ConnectionStringForm ownerfrm)
                            {
                                ownerfrm.UpdateConnectionStringViewModel(attachDatabaseViewModel.CsBuilder,
                                    attachDatabaseViewModel.DatabaseName);
                            }
                        }

                        this.DialogResult = true;
                        this.Close();
                    });
                }
            }
        }

        private void ButtonCancelClick(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }
    }
}
