using System;
using System.Collections.Concurrent;
using System.IO.Ports;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using Data.Galretia.Model;
using System.Data.Common;
using Data.Gis.Model.Gps;
using Torsalin.ReferenceCollector;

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
            Loaded += (s, e) => FillDevices();
        }

        /// <summary>
        /// One row per receiver known to the GPS source manager.
        /// </summary>
        private void FillDevices()
        {
            var manager = RC.GetUnsafe<IGpsSourceManager>();
            if (manager == null)
            {
                ctrErrorTxt.Text = "Менеджер GPS-приёмников не запущен";
                return;
            }
            ctrDataGrid.ItemsSource = XElement.Parse(manager.GetDevices()).Elements("device").Select(x => new GpsDeviceConfigure(x)).ToList();
        }

        /// <summary>
        /// Only the reconnect button is wired in markup. Add and Delete are joined by the receiver
        /// wizard (NavReceiverControl) that holds this list.
        /// Reconnecting stops and starts reading the selected receiver.
        /// </summary>
        private void btnReconnect_Click(object sender, RoutedEventArgs e)
        {
            var manager = RC.GetUnsafe<IGpsSourceManager>();
            var device = ctrDataGrid.SelectedItem as GpsDeviceConfigure;
            if (manager == null || device == null) return;
            string xml = device.GetXml().ToString();
            try
            {
                manager.StopGetData(xml);
                manager.StartGetData(xml);
                ctrErrorTxt.Text = string.Empty;
            }
            catch (Exception ex)
            {
                ctrErrorTxt.Text = ex.Message;
            }
        }

    }
}
