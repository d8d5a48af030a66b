using System.Collections.Concurrent;
using System.IO.Ports;
using System.Windows;
using System.Windows.Controls;
using Priravo.BkpoUI.Data.Services;
using Torsalin.Data.Camera;
using Torsalin.Gis.NavReceiver;
using Torsalin.Gis.Server;
using Torsalin.Gis.Structures;
using Data.Galretia.Model;
using System.Data.Common;
using Data.Galretia.ModelDirectory;

namespace Priravo.Bkpo.UI.Controls.NavReceiver
{
    /// <summary>
    /// Interaction logic for NavListControl.xaml
    /// </summary>
    public partial class NavListControl : UserControl
    {
        public NavListControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only the reconnect button is wired in markup. Add and Delete have no Click handlers.
        /// </summary>
        private void btnReconnect_Click(object sender, RoutedEventArgs e)
        {
        }

    }
}
