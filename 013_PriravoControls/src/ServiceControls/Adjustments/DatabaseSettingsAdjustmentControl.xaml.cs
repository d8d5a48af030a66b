/*
 * Settings page that shows the current data source and catalog, hands its dirty state and saving
 * to an embedded backup control, and reacts when that control finishes migrations. The constructor
 * reads data source settings for the association's subsystem name. It then subscribes to the
 * backup control's PropertyChanged and OnMigrationsCompleted events. Those handlers pass IsDirty
 * upward and trigger a user change through the app manager. A button asks the app manager to
 * change the database.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Priravo.Client.Logic;
using Priravo.Common.Model;

using Priravo.Controls.ServiceControls.AttachDatabase;

using Torsalin.Common.Data;


using Torsalin.Exceptions;
using Torsalin.GenUI.Interfaces;
using Torsalin.Interfaces.Environment;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using Torsalin.UI.Adjustment;
using Xceed.Wpf.DataGrid.Export;
using System.Windows.Threading;

namespace Priravo.Controls.ServiceControls.Adjustments
{
    /// <summary>
    ///     Interaction logic for DatabaseSettingsAdjustmentControl.xaml
    /// </summary>
    public partial class DatabaseSettingsAdjustmentControl : IAdjustmentControl
    {
        public DatabaseSettingsAdjustmentControl()
        {
            this.InitializeComponent();
            // Settings are looked up by the subsystem name of the registered association, so both
            // must be available through RC.Get when the page is constructed.
            var basicSettings = RC.Get<PriravoIASConfigurer>().GetDataSourceSettings(RC.Get<Priravo.Common.Interfaces.IPriravoAssociation>().SubSystemName);

            // Shown as source and catalog joined by a slash; for example, a source of srv01 with
            // catalog Main gives "srv01/Main".
            this.txtDbSource.Text = string.Format("{0}/{1}", basicSettings.DataSource, basicSettings.InitialCatalog);
            this.dbBackUpCtr.PropertyChanged += dbBackUpCtr_PropertyChanged;
            this.dbBackUpCtr.OnMigrationsCompleted += this.DbBackUpCtrOnMigrationsCompleted;
        }

        private void DbBackUpCtrOnMigrationsCompleted( string obj )
        {
            // ChangeUser runs only when this handler is entered off the UI thread, and
            // Dispatcher.Invoke then moves it onto that thread; a call already on the UI thread
            // does nothing.
            if(this.Dispatcher.CheckAccess() is false)
            {
                this.Dispatcher.Invoke( () =>  RC.Get<Priravo.Client.Interfaces.IAppManager>().ChangeUser());
            }
        }

        private void dbBackUpCtr_PropertyChanged( object sender, PropertyChangedEventArgs e )
        {
            // Only IsDirty changes are copied, so the page's dirty flag follows the backup
            // control's flag.
            if(e.PropertyName == nameof( this.dbBackUpCtr.IsDirty ))
                this.IsDirty = this.dbBackUpCtr.IsDirty;
        }

        /// <summary>
        /// Saving is delegated to the backup control, and no settings are returned. Unexpected
        /// exceptions are logged and wrapped in a TorsalinException; UI and Torsalin exceptions
        /// pass through as they are.
        /// </summary>
        public Dictionary<string, object> Save()
        {
            try
            {
                ((IAdjustmentControl)this.dbBackUpCtr).Save();
                return new Dictionary<string, object>();
            }
            catch (Torsalin.Exceptions.UIException)
            {
                throw;
            }
            catch (Torsalin.Exceptions.TorsalinException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Torsalin.ReferenceCollector.RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex, true);
                throw new Torsalin.Exceptions.TorsalinException("Непредвиденная ошибка сохранения настроек.", ex);
            }
        }

        private void ButtonClick1(object sender, RoutedEventArgs e)
        {
            RC.Get<Priravo.Client.Interfaces.IAppManager>().ChangeDb();
        }

        public string Header => "База данных";

        public ImageSource Source => RC.Get<IUIImageResolver>().Resolve("Data_preferences.ico", 24);
        public bool IsScrollable => false;
    }
}
