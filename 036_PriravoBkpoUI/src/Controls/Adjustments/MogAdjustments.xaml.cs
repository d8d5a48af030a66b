/*
 * Shows and edits the IP address of the NSU device that serves on-board requests. When the control
 * loads it takes the NSU model from the shared cache; if there is none, it builds one per
 * configured device, connects its UDP socket and registers it as the NsuServices observer. Typing
 * in the IP box checks the text and pushes a valid address to the observer at once, while Save
 * rewrites the stored endpoint, reconnects the socket and persists the model. Every path through
 * Save returns null, so this control never adds entries to the saved adjustments dictionary.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Controls;

using Data.Gis.Model.Gps;
using Data.Gis.Services;

using Priravo.Common.Model;
using Priravo.Common.Model.Adjustments;
using Torsalin.GenUI.Controls;

using Torsalin.Server.Management;
using Torsalin.Common.Aspect.Caching;
using System.Windows.Media;
using Torsalin.UI.Adjustment;

namespace Priravo.Bkpo.UI.Controls.Adjustments
{
    /// <summary>
    /// Логика взаимодействия для MogAdjustments.xaml
    /// </summary>
    public partial class MogAdjustments : PersistablePageContent, IAdjustmentControl
    {
        public MogAdjustments()
        {
            InitializeComponent();

            Loaded += new RoutedEventHandler(MogAdjustmentsLoaded);
        }

        void MogAdjustmentsLoaded(object sender, RoutedEventArgs e)
        {
            // The cache entry is expected to hold a PriravoNsuModel; any other type is treated the
            // same as a missing entry.
            var nsuModel = Srv.GetAspect<ICache>()["NsuDevice_model"] as PriravoNsuModel;

            if (null == nsuModel)
            {
                // The device list is read from the Nsu branch's DevicesXml setting, with
                // MogServices.MogDevicesXml as the default when nothing is stored.
                var data = IGps.Instance().BindDevices(Dt.AdjustmentStorage.ReadValue("Gis", PriravoBranchType.Nsu.ToString(), "DevicesXml", MogServices.MogDevicesXml));

                if (data == null) return;

                var last_section = from device in data
                                   select device.ConnectionString; //выборка девайсов из настроек для таблицы в настройках
                // A model is created, connected, registered and saved for each non-null connection
                // string. Each one replaces the previous observer, so the last device ends up as
                // both the observer and the address shown.
                foreach (var target in last_section)
                {
                    if (target == null) continue;

                    nsuModel = new PriravoNsuModel { Socket = new UdpClient() }; ;
                    // The connection string is parsed as an IPEndPoint, and its address and port
                    // are used for the UDP connect below.
                    var ipe = target.Parse<IPEndPoint>();
                    nsuModel.AccessChanel = DevAccessChannel.LAN_UDP_BKPO;
                    nsuModel.Key = PriravoNsuModel.PRIRAVO_NSU_KEY;
                    nsuModel.Resource = target;
                    nsuModel.Owner = (Data.Galretia.Model.ObjectId32)Dt.WorkingMode.CurrentMission;
                    nsuModel.Socket.Connect(ipe.Address, ipe.Port);
                    NsuServices.Instance.Observer = nsuModel;
                    nsuModel.Save();
                }
            }

            if (null != nsuModel)
            {
                var target = nsuModel.Resource;
                if (null != target)
                {
                    txtIp.Text = target.Parse<IPEndPoint>().Address.ToString();
                }
            }
        }

        /// <summary>
        /// Reacts only to "IpAddress": it redisplays the address from the sender's Resource and
        /// shows a message box naming the new address.
        /// </summary>
        private void BplaDevPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "IpAddress":
                    txtIp.Text = ((PriravoNsuModel)sender).Resource.Parse<IPEndPoint>().Address.ToString();
                    MessageBox.Show(string.Format("IP-aдрес НСУ для обслуживания запросов БКПО ЛА изменен на {0}", txtIp.Text), "Изменение IP-адреса НСУ", MessageBoxButton.OK,
                                                                                                     MessageBoxImage.Information);
                    break;
            }
        }

        /// <summary>
        /// Runs on every edit, so partial input such as "192.168" shows the error text until the
        /// address parses. Each valid address is sent to the observer at once, before Save runs.
        /// </summary>
        private void TxtIpTextChanged(object sender, TextChangedEventArgs e)
        {
            var box = sender as TextBox;
            if (null == box) return;
            var target = box.Text;
            try
            {
                var address = IPAddress.Parse(target);
                var nsu = NsuServices.Instance.Observer;
                if (null != nsu) nsu.SetAdddresss(address); 
                txtError.Visibility = Visibility.Collapsed;
            }
            catch (Exception)
            {
                txtError.Visibility = Visibility.Visible;   
            }
        }

        #region Implementation of IAdjustmentControl

        /// <summary>
        /// Returns early when there is no observer, when the text does not parse, or when the
        /// address equals the stored one. Otherwise it reconnects and saves.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, object>  Save()
        {
            var store = NsuServices.Instance.Observer;
            if (null == store) return null;
            var endpoint = store.Resource.Parse<IPEndPoint>();
            try
            {
                var address = IPAddress.Parse(txtIp.Text);
                if(endpoint.Address.Equals(address))
                    return null;
            }
            catch (Exception)
            {
               return null;
            }
            // Only the address is replaced; the port from the stored endpoint is kept for the
            // reconnect.
            endpoint.Address = IPAddress.Parse(txtIp.Text);
            store.Resource = endpoint;
            store.Socket.Connect(endpoint);
            try
            {
                store.Save();
                // A failed save returns without a message, so the confirmation appears only after
                // store.Save succeeds.
                MessageBox.Show("Статус: Данные сохранены\n" + "ip-адрес изменен","Изменение IP-адреса", MessageBoxButton.OK,
                                MessageBoxImage.Information);
            }
            catch (Exception)
            {
                return null;
            }

            return null;
        }

        public string Header
        {
            get { return "Локальные настройки"; }
        }

        public ImageSource Source
        {
            get { return new EmbededImage {Name = "Settings"}; }
        }

        #endregion

        public bool IsScrollable
        {
            get { return true; }
        }
    }
}
