using System;
using System.Windows;
using Priravo.Controls.ServiceControls.AttachDatabase;
using Torsalin.Common.Data;

namespace Priravo.Controls.ServiceControls.ConnectionString
{
    /// <summary>
    /// Окно настроек подключения к базе данных; из него открывается присоединение базы
    /// (AttachDatabaseForm), которое возвращает сюда строку подключения и имя базы.
    /// </summary>
    public partial class ConnectionStringForm : Window
    {
        private DataSourceSetting builder;

        public ConnectionStringForm(string connectionString)
        {
            InitializeComponent();
            UpdateConnectionStringViewModel(new DataSourceSetting(connectionString), null);
        }

        /// <summary>Entered connection string (after OK).</summary>
        public string ConnectionString { get; private set; }

        /// <summary>
        /// Takes the settings back from AttachDatabaseForm; a given database name replaces the catalog.
        /// </summary>
        public void UpdateConnectionStringViewModel(DataSourceSetting csBuilder, string databaseName)
        {
            builder = csBuilder;
            if (!String.IsNullOrEmpty(databaseName))
                builder.InitialCatalog = databaseName;
            chkIntegratedSecurity.IsChecked = String.Equals(builder.IntegratedSecurity, "True", StringComparison.OrdinalIgnoreCase)
                                              || String.Equals(builder.IntegratedSecurity, "SSPI", StringComparison.OrdinalIgnoreCase);
            txtPassword.Password = builder.Password ?? String.Empty;
            DataContext = null;
            DataContext = builder;
        }

        private DataSourceSetting ReadBuilder()
        {
            builder.IntegratedSecurity = chkIntegratedSecurity.IsChecked == true ? "True" : "False";
            builder.Password = txtPassword.Password;
            return builder;
        }

        private void ButtonAttachClick(object sender, RoutedEventArgs e)
        {
            var form = new AttachDatabaseForm { Owner = this };
            form.UpdateconnectionStringBuilder(ReadBuilder());
            form.ShowDialog();
        }

        private void ButtonOkClick(object sender, RoutedEventArgs e)
        {
            ConnectionString = ReadBuilder().ToString();
            DialogResult = true;
        }
    }
}
