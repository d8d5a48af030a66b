/*
 * Runs a two-step setup page for navigation receivers reached over Bluetooth or serial ports. It
 * loads up to two stored Bluetooth receiver entries into deviceList, lets the user pick a source
 * on the first step and a device on the second, probes serial ports for incoming data, and on Save
 * writes deviceList back through DataHelper. Three BackgroundWorkers carry the slow work: one
 * checks and pairs the Bluetooth devices gathered by GetBlueToothList, one fills comPortList, and
 * one probes each listed port. Their DoWork handlers are attached only in PageContentLoaded and
 * removed in PageContentUnloaded, so a worker started outside that window runs no code. Worker
 * code returns to the UI thread through the dispatcher captured in the constructor before it
 * touches shared lists or controls.
 */
namespace Priravo.Bkpo.UI.Controls.NavReceiver
{
    using Data.Common.Client;
    using Data.Common.Model;
    using Data.Gis.Model.Gps;
    using Torsalin.Common.Report.Misc;
    using Torsalin.GenUI.Controls;
    using Torsalin.Periphery.Com.Bluetooth.Sockets;
    using Torsalin.UI.Adjustment;
    using Torsalin.UI.WPF.Controls;
    using Torsalin.VlcPlayer;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.ComponentModel;
    using System.Windows.Threading;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Collections;

    /// <summary>
    /// Логика взаимодействия для NavReceiverControl.xaml
    /// </summary>
    public partial class NavReceiverControl : PersistablePageContent, IAdjustmentControl
    {
        /// <summary>
        /// A serial port entry: Name is the port name as the system reports it, and DeviceName is
        /// the device path built from it in GetComPortNames.
        /// </summary>
        private class ComPortItem
        {
            public string Name { get; set; }
            public string DeviceName { get; set; }
            public ComPortItem(string name, string deviceName = null)
            {
                Name = name;
                DeviceName = deviceName;
            }
        }

        /// <summary>
        /// A row of the device list shown on the second wizard step, copied from a
        /// GpsDeviceConfigure and converted back by FromDeviceItem when saving or testing.
        /// </summary>
        public class DeviceListItem
        {
            public GpsSourceType Type { get; set; }

            public string DeviceName { get; set; }

            public string BluetoothAddress { get; set; }

            public string BluetoothPin { get; set; }

            public string Port { get; set; }

            public int ReconnectionTime { get; set; }

            public int Speed { get; set; }

            public string IpAddress { get; set; }

            public DeviceListItem(GpsDeviceConfigure device)
            {
                Type = device.Type;
                // ComPort entries are labelled by their port; any other type is labelled by
                // address and pin joined with a dash, e.g. address A and pin 1234 give "A-1234".
                DeviceName = device.Type == GpsSourceType.ComPort ? device.Port : string.Format("{0}-{1}", device.BluetoothAddress, device.BluetoothPin);
                BluetoothAddress = device.BluetoothAddress;
                BluetoothPin = device.BluetoothPin;
                ReconnectionTime = device.ReconnectionTime;
                Port = device.Port;
                Speed = device.Speed;
                IpAddress = device.IpAddress;
            }

            /// <summary>
            /// Builds a fresh configuration from a row. Bluetooth address and pin are kept only for
            /// Bluetooth rows and the port only for ComPort rows; the other fields become empty
            /// strings. Speed, ReconnectionTime and IpAddress are copied for every type. DeviceName
            /// is not carried back.
            /// </summary>
            public static GpsDeviceConfigure FromDeviceItem(DeviceListItem item)
            {
                return new GpsDeviceConfigure
                {
                    Type = item.Type,
                    BluetoothPin = item.Type == GpsSourceType.Bluetooth ? item.BluetoothPin : string.Empty,
                    BluetoothAddress = item.Type == GpsSourceType.Bluetooth ? item.BluetoothAddress : string.Empty,
                    Port = item.Type == GpsSourceType.ComPort ? item.Port : string.Empty,
                    Speed = item.Speed,
                    ReconnectionTime = item.ReconnectionTime,
                    IpAddress = item.IpAddress
                };
            }
        }

        /// <summary>
        /// Receivers being configured: filled from stored settings by GetDeviceList, replaced by
        /// the kvNavga choice on the Next buttons, bound to ctrDeviceLst, and read by Save. Its
        /// count is compared against TorsalinConsts.GpsDeviceMaxCount to block further additions.
        /// </summary>
        private List<DeviceListItem> deviceList = new List<DeviceListItem>();
        /// <summary>
        /// Bluetooth devices found in the radio's listed devices; replaced by a new instance on
        /// each idle scan and then pruned in place by the Bluetooth worker.
        /// </summary>
        private List<BluetoothDeviceInfo> bluetoothDeviceList = new List<BluetoothDeviceInfo>();
        /// <summary>
        /// Serial ports appended by the port worker and read by the port probes and the ComPort
        /// branch of the selection handler.
        /// </summary>
        private List<ComPortItem> comPortList = new List<ComPortItem>();
        /// <summary>
        /// Set from the stored settings in GetDeviceList and cleared at the start of each Bluetooth
        /// worker run; it gates whether serial ports are probed.
        /// </summary>
        private bool hasGpsReceiver;
        BackgroundWorker getBluetoothBackground = new BackgroundWorker(), getComPortBackground = new BackgroundWorker();
        BackgroundWorker testUSBGarmin = new BackgroundWorker(), hasGpsDataBackgroundWorker = new BackgroundWorker();
        /// <summary>
        /// When set, the next device list selection change is ignored and the flag is cleared.
        /// </summary>
        bool bluetooth = false;
        /// <summary>
        /// Configuration of the engine computer source, loaded in PageContentLoaded; both Next
        /// handlers compare its SourceKey with the kvNavga choice, so they need it to be loaded
        /// first.
        /// </summary>
        NavDeviceConfigure currentDevice;
        int[] comSpeed = new int[] { 9600, 14400, 19200, 38400, 57600 };
        /// <summary>
        /// Captured on the UI thread so BackgroundWorker threads can marshal list edits and control
        /// updates back to it.
        /// </summary>
        Dispatcher dispatcher;
        /// <summary>
        /// Platform key passed with every receiver lookup, addition and removal on the receiver
        /// manager.
        /// </summary>
        TorsalinPlatform platformID = TorsalinPlatform.ENGINE_COMPUTER;

        /// <summary>
        /// Opacity values for the list and the two wizard steps; ChangeOpacity animates them. They
        /// are registered with no change callback.
        /// </summary>
        public static readonly DependencyProperty NavListOpacityProperty = DependencyProperty.Register(nameof(NavListOpacity), typeof(double), typeof(NavReceiverControl), new PropertyMetadata((PropertyChangedCallback)null));

        public static readonly DependencyProperty WizardFirstOpacityProperty = DependencyProperty.Register(nameof(WizardFirstOpacity), typeof(double), typeof(NavReceiverControl), new PropertyMetadata((PropertyChangedCallback)null));

        public static readonly DependencyProperty WizardSecondOpacityProperty = DependencyProperty.Register(nameof(WizardSecondOpacity), typeof(double), typeof(NavReceiverControl), new PropertyMetadata((PropertyChangedCallback)null));

        public double NavListOpacity
        {
            get { return (double)GetValue(NavListOpacityProperty); }
            set { SetValue(NavListOpacityProperty, value); }
        }

        public double WizardFirstOpacity
        {
            get { return (double)GetValue(WizardFirstOpacityProperty); }
            set { SetValue(WizardFirstOpacityProperty, value); }
        }

        public double WizardSecondOpacity
        {
            get { return (double)GetValue(WizardSecondOpacityProperty); }
            set { SetValue(WizardSecondOpacityProperty, value); }
        }

        public NavReceiverControl()
        {
            InitializeComponent();
            dispatcher = Dispatcher;

            // the wizard steps are separate controls: their buttons are joined to the handlers here
            ctrFirstWiz.ctrRefreshBtn.Click += ctrRefreshBtn_Click;
            ctrFirstWiz.ctrNextBtn.Click += ctrNextBtn_Click;
            ctrFirstWiz.ctrBackBtn.Click += ctrBackBtn_Click;
            ctrFirstWiz.txtIpVirtual.PreviewKeyDown += txtIp_PreviewKeyDown;
            ctrFirstWiz.txtIpVirtual.PreviewTextInput += txtIp_PreviewTextInput;
            ctrSecondWiz.ctrRefreshBtn.Click += ctrRefreshBtn2_Click;
            ctrSecondWiz.ctrNextBtn.Click += ctrNextBtn2_Click;
            ctrSecondWiz.ctrBackBtn.Click += ctrBackBtn2_Click;
            ctrSecondWiz.ctrDeviceLst.SelectionChanged += ctrDeviceLst_SelectionChanged;
            ctrNavList.ctrAddReceiverBtn.Click += ctrAddReceiverBtn_Click;
            ctrNavList.ctrDeleteReceiverBtn.Click += ctrDeleteReceiverBtn_Click;
            // The part of InitializeAsync before its first await runs inside the constructor; only
            // the save in the empty-list branch can finish later, and any exception surfaces
            // through this task.
            Initialization = InitializeAsync();
        }

        public Task Initialization { get; private set; }

        private async Task InitializeAsync()
        {
            // Must run first: it fills deviceList and hasGpsReceiver, which decide the branch
            // below.
            GetDeviceList();

            if (deviceList != null && deviceList.Count > 0)
            {
                GetBlueToothList();
                GetComPortList();

                // The port probe starts here only when the stored settings report a receiver.
                if (hasGpsReceiver)
                {
                    testUSBGarmin.RunWorkerAsync();
                }

                ctrFirstWiz.Visibility = System.Windows.Visibility.Visible;
                ctrFirstWiz.ctrRefreshBtn.Visibility = System.Windows.Visibility.Visible;
                ctrSecondWiz.ctrRefreshBtn.Visibility = System.Windows.Visibility.Visible;
                ctrFirstWiz.ctrNextBtn.Visibility = System.Windows.Visibility.Visible;
                ctrSecondWiz.ctrNextBtn.Visibility = System.Windows.Visibility.Visible;
                ctrFirstWiz.ctrBackBtn.Visibility = System.Windows.Visibility.Visible;
                ctrSecondWiz.ctrBackBtn.Visibility = System.Windows.Visibility.Visible;

                // At the maximum count both list buttons are disabled, so no device can be added
                // or removed from this page.
                if (deviceList.Count == TorsalinConsts.GpsDeviceMaxCount)
                {
                    ctrNavList.ctrAddReceiverBtn.IsEnabled = false;
                    ctrNavList.ctrDeleteReceiverBtn.IsEnabled = false;
                }
            }
            else
            {
                // With no stored receivers the settings are saved marked for reset, so the next
                // GetDeviceList ignores them, and the page opens straight on the second step with
                // every navigation button collapsed.
                NavReceiverSetting setting = new NavReceiverSetting { ResetSetting = true };
                await DataHelper.Instance.SaveToDb(setting);
                ctrSecondWiz.Visibility = System.Windows.Visibility.Visible;
                ctrFirstWiz.ctrNextBtn.Visibility = System.Windows.Visibility.Collapsed;
                ctrSecondWiz.ctrNextBtn.Visibility = System.Windows.Visibility.Collapsed;
                ctrFirstWiz.ctrRefreshBtn.Visibility = System.Windows.Visibility.Collapsed;
                ctrSecondWiz.ctrRefreshBtn.Visibility = System.Windows.Visibility.Collapsed;
                ctrFirstWiz.ctrBackBtn.Visibility = System.Windows.Visibility.Collapsed;
                ctrSecondWiz.ctrBackBtn.Visibility = System.Windows.Visibility.Collapsed;
                GetBlueToothList();
            }
        }

        #region Events

        /// <summary>
        /// Rescans only workers that are idle, so a scan in progress is never restarted.
        /// </summary>
        private void ctrRefreshBtn2_Click(object sender, RoutedEventArgs e)
        {
            if (getBluetoothBackground != null && !getBluetoothBackground.IsBusy)
            {
                GetBlueToothList();
            }

            if (getComPortBackground != null && !getComPortBackground.IsBusy)
            {
                GetComPortList();
            }
        }

        private void ctrNextBtn2_Click(object sender, RoutedEventArgs e)
        {
            // Continues only when the kvNavga choice differs from the loaded source; kvNavga must
            // have a selection, since its value is turned into a string.
            if (currentDevice.SourceKey != ctrFirstWiz.kvNavga.SelectedValue.ToString())
            {
                // ChangeOpacity marshals back to the UI thread, which is busy until this handler
                // returns, so the visibility and opacity assignments below take effect before the
                // fade starts.
                Task.Run(() => ChangeOpacity(WizardFirstOpacityProperty, WizardSecondOpacityProperty));

                DeviceListItem device = new DeviceListItem(DataHelper.Instance.GetAccnrKv((string)ctrFirstWiz.kvNavga.SelectedValue));

                ctrFirstWiz.Visibility = System.Windows.Visibility.Hidden;
                WizardFirstOpacity = 0;
                // The chosen source replaces the whole list, so the second step shows exactly one
                // row.
                deviceList.Clear();
                deviceList.Add(device);

                ctrSecondWiz.ctrDeviceLst.ItemsSource = deviceList;

                // The probe is started only while the port listing is idle, so it reads a
                // comPortList that is not being filled at that moment.
                if (hasGpsReceiver && getComPortBackground != null && !getComPortBackground.IsBusy)
                {
                    testUSBGarmin.RunWorkerAsync();
                }

                if (DataHelper.Instance.NavReceiverManager != null)
                {
                    // The first registered receiver's GpsKey is copied into the row's
                    // ReconnectionTime.
                    device.ReconnectionTime = DataHelper.Instance.NavReceiverManager.GetReceiver(DataHelper.Instance.NavReceiverManager.DeviceNames[0], this.platformID).GpsKey;
                }

                // A row whose name lacks the fixed text is shown as still being searched for: red
                // status, the fixed searching text, default label colour and an empty baud rate
                // label.
                if (!deviceList.First().DeviceName.Contains("Bluetooth"))
                {
                    ctrSecondWiz.ctrRect.Fill = System.Windows.Media.Brushes.Red;
                    ctrSecondWiz.ctrDeviceLbl.Content = "Cihaz Aranıyor....";
                    ctrSecondWiz.ctrDeviceLbl.ClearValue(ForegroundProperty);
                    ctrSecondWiz.ctrBaudRateLbl.Content = "";
                }

                ctrSecondWiz.Visibility = System.Windows.Visibility.Visible;
            }
        }

        /// <summary>
        /// Unlike ctrBackBtn_Click, this also releases the device list binding, so returning to the
        /// second step rebinds deviceList.
        /// </summary>
        private void ctrBackBtn2_Click(object sender, RoutedEventArgs e)
        {
            Task.Run(() => ChangeOpacity(WizardSecondOpacityProperty, WizardFirstOpacityProperty));
            ctrFirstWiz.Visibility = System.Windows.Visibility.Visible;
            ctrSecondWiz.Visibility = System.Windows.Visibility.Hidden;
            ctrSecondWiz.ctrDeviceLst.ItemsSource = null;
        }

        private void ctrRefreshBtn_Click(object sender, RoutedEventArgs e)
        {
            if (getBluetoothBackground != null && !getBluetoothBackground.IsBusy)
            {
                GetBlueToothList();
            }

            if (getComPortBackground != null && !getComPortBackground.IsBusy)
            {
                GetComPortList();
            }
        }

        private void ctrNextBtn_Click(object sender, RoutedEventArgs e)
        {
            // Snapshot of the first row, or an Undefined configuration when the list is empty or
            // the first row is Undefined.
            GpsDeviceConfigure device = deviceList.Count > 0 && deviceList[0].Type != GpsSourceType.Undefined
                                        ? DeviceListItem.FromDeviceItem(deviceList[0])
                                        : new GpsDeviceConfigure { Type = GpsSourceType.Undefined };

            // GoToSecondStep always returns true in the code shown, so this block always runs.
            if (GoToSecondStep())
            {
                // Same replacement as in ctrNextBtn2_Click: a changed kvNavga choice replaces
                // deviceList with that single source, while an unchanged choice keeps the current
                // rows.
                if (currentDevice.SourceKey != ctrFirstWiz.kvNavga.SelectedValue.ToString())
                {
                    Task.Run(() => ChangeOpacity(WizardFirstOpacityProperty, WizardSecondOpacityProperty));

                    DeviceListItem item = new DeviceListItem(DataHelper.Instance.GetAccnrKv((string)ctrFirstWiz.kvNavga.SelectedValue));

                    ctrFirstWiz.Visibility = System.Windows.Visibility.Hidden;
                    WizardFirstOpacity = 0;
                    deviceList.Clear();
                    deviceList.Add(item);
                }

                if (DataHelper.Instance.NavReceiverManager != null)
                {
                    device.ReconnectionTime = DataHelper.Instance.NavReceiverManager.GetReceiver(DataHelper.Instance.NavReceiverManager.DeviceNames[0], this.platformID).GpsKey;
                }

                // Binding happens whether or not the list was replaced, so the second step always
                // shows the current deviceList.
                ctrSecondWiz.ctrDeviceLst.ItemsSource = deviceList;

                if (hasGpsReceiver && getComPortBackground != null && !getComPortBackground.IsBusy)
                {
                    testUSBGarmin.RunWorkerAsync();
                }

                if (!deviceList.First().DeviceName.Contains("Bluetooth"))
                {
                    ctrSecondWiz.ctrRect.Fill = System.Windows.Media.Brushes.Red;
                    ctrSecondWiz.ctrDeviceLbl.Content = "Cihaz Aranıyor....";
                    ctrSecondWiz.ctrDeviceLbl.ClearValue(ForegroundProperty);
                    ctrSecondWiz.ctrBaudRateLbl.Content = "";
                }

                ctrSecondWiz.Visibility = System.Windows.Visibility.Visible;
            }
        }

        private void ctrBackBtn_Click(object sender, RoutedEventArgs e)
        {
            Task.Run(() => ChangeOpacity(WizardSecondOpacityProperty, WizardFirstOpacityProperty));
            ctrFirstWiz.Visibility = System.Windows.Visibility.Visible;
            ctrSecondWiz.Visibility = System.Windows.Visibility.Hidden;
        }

        private void ctrAddReceiverBtn_Click(object sender, RoutedEventArgs e)
        {
            AddDevice();
        }

        private void ctrDeleteReceiverBtn_Click(object sender, RoutedEventArgs e)
        {
            RemoveDevice();
        }

        /// <summary>
        /// Reacts to a new selection on the second step by checking that the selected device is
        /// still present.
        /// </summary>
        private void ctrDeviceLst_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (bluetooth)
            {
                bluetooth = false;
                return;
            }

            if (ctrSecondWiz.ctrDeviceLst.SelectedItem != null)
            {
                GpsDeviceConfigure device = DeviceListItem.FromDeviceItem((DeviceListItem)ctrSecondWiz.ctrDeviceLst.SelectedItem);

                switch (device.Type)
                {
                    case GpsSourceType.Bluetooth:
                        // Scanned devices are matched by the string form of their address against
                        // the stored address.
                        object obj = bluetoothDeviceList.Where(x => x.DeviceAddress.ToString() == device.BluetoothAddress).FirstOrDefault();
                        if (getBluetoothBackground != null && !getBluetoothBackground.IsBusy)
                        {
                            // A device still in the scan triggers a rescan, which also re-runs
                            // pairing in the worker; a missing one turns the status yellow and
                            // names its address.
                            if (obj != null)
                            {
                                GetBlueToothList();
                            }
                            else
                            {
                                ctrSecondWiz.ctrRect.Fill = System.Windows.Media.Brushes.Yellow;
                                ctrSecondWiz.ctrDeviceLbl.Content = string.Format("{0} bulunamadı.", device.BluetoothAddress);
                            }
                        }
                        break;
                    case GpsSourceType.ComPort:
                        if (getComPortBackground != null && !getComPortBackground.IsBusy)
                        {
                            // A stored port still listed is probed when a receiver is expected; a
                            // missing port turns the status yellow and names the port.
                            if (comPortList.Where(x => x.Name == device.Port).FirstOrDefault() != null)
                            {
                                if (hasGpsReceiver)
                                {
                                    testUSBGarmin.RunWorkerAsync();
                                }
                            }
                            else
                            {
                                ctrSecondWiz.ctrRect.Fill = System.Windows.Media.Brushes.Yellow;
                                ctrSecondWiz.ctrDeviceLbl.Content = string.Format("{0} bulunamadı.", device.Port);
                            }
                        }
                        break;
                }

                // EnabledSecondStep has an empty body, so this queues no visible work; the second
                // step is hidden right after.
                Task.Run(() => EnabledSecondStep());
                ctrSecondWiz.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        /// <summary>
        /// Checks on the UI thread that none of the four workers is busy and, if so, writes one
        /// info line to the log.
        /// </summary>
        private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            if (dispatcher != null)
            {
                dispatcher.Invoke((Action)delegate
                {
                    if (getBluetoothBackground != null && getComPortBackground != null && testUSBGarmin != null && hasGpsDataBackgroundWorker != null)
                    {
                        if (!getBluetoothBackground.IsBusy && !getComPortBackground.IsBusy && !testUSBGarmin.IsBusy && !hasGpsDataBackgroundWorker.IsBusy)
                            Torsalin.ReferenceCollector.RC.Get<Torsalin.Interfaces.Logging.ILog>().Info("called nordic at RSSIValue");
                    }
                });
            }
        }

        /// <summary>
        /// Runs on a BackgroundWorker thread and edits bluetoothDeviceList in place, the same list
        /// GetBlueToothList hands to kvBluets as ItemsSource, so each removal and the picker's
        /// refresh are made on the UI thread.
        /// </summary>
        private void getBluetoothBackground_DoWork(object sender, DoWorkEventArgs e)
        {
            // Cleared here, before any device is checked, so a later port probe depends on a fresh
            // setting.
            hasGpsReceiver = false;

            // Removes a device from the picker's list on the UI thread and refreshes the picker.
            Action<int> removeDevice = index => dispatcher.Invoke((Action)delegate { bluetoothDeviceList.RemoveAt(index); ctrSecondWiz.kvBluets.Items.Refresh(); });

            // Nothing is checked when the scan found no devices or no radio is present.
            if (bluetoothDeviceList != null && bluetoothDeviceList.Count > 0)
            {
                using (BluetoothRadio radio = BluetoothRadio.PrimaryRadio)
                {
                    if (radio != null)
                    {
                        ListedDevices listedDevices = radio.ListedDevices;
                        if (listedDevices != null)
                        {
                            // Removals go through removeDevice and are followed by i--, so the
                            // next device, shifted down into slot i, is not skipped. E.g. removing
                            // index 1 of [A,B,C] moves C to index 1, which the loop then visits.
                            for (int i = 0; i < bluetoothDeviceList.Count; i++)
                            {
                                bluetoothDeviceList[i].Refresh();
                                // An authenticated device is kept only while the receiver manager
                                // knows a receiver by its name; otherwise it is dropped.
                                if (bluetoothDeviceList[i].Authenticated)
                                {
                                    if (DataHelper.Instance.NavReceiverManager == null || DataHelper.Instance.NavReceiverManager.GetReceiver(bluetoothDeviceList[i].DeviceName, this.platformID) == null)
                                    {
                                        removeDevice(i);
                                        i--;
                                        continue;
                                    }
                                    // The flag records whether the radio still lists the device;
                                    // only listed devices are paired again.
                                    bluetoothDeviceList[i].HashBTLE = listedDevices.Contains(bluetoothDeviceList[i].DeviceAddress);
                                    if (bluetoothDeviceList[i].HashBTLE)
                                    {
                                        try
                                        {
                                            // Pairing uses the GpsKey of the manager's source
                                            // entry with the same device name; any failure,
                                            // including a missing source entry, is logged and the
                                            // device is removed.
                                            BluetoothSecurity.PairRequest(bluetoothDeviceList[i].DeviceAddress, DataHelper.Instance.NavReceiverManager.GetSourceInfo(bluetoothDeviceList[i].DeviceName, this.platformID).GpsKey);
                                            bluetoothDeviceList[i].Refresh();
                                        }
                                        catch (Exception ex)
                                        {
                                            Torsalin.ReferenceCollector.RC.Get<Torsalin.Interfaces.Logging.ILog>().Warn(string.Format("{0} cihazına bağlanamadı {1}", bluetoothDeviceList[i].DeviceName, ex));
                                            removeDevice(i);
                                            i--;
                                        }
                                    }
                                }
                                else
                                {
                                    // An unauthenticated device is paired when the radio lists it
                                    // and removed when it does not; a failed pairing is logged and
                                    // also removes it.
                                    if (listedDevices.Contains(bluetoothDeviceList[i].DeviceAddress))
                                    { 
                                        try
                                        {
                                            BluetoothSecurity.PairRequest(bluetoothDeviceList[i].DeviceAddress, DataHelper.Instance.NavReceiverManager.GetSourceInfo(bluetoothDeviceList[i].DeviceName, this.platformID).GpsKey);
                                            bluetoothDeviceList[i].Refresh();
                                        }
                                        catch (Exception ex)
                                        {
                                            Torsalin.ReferenceCollector.RC.Get<Torsalin.Interfaces.Logging.ILog>().Warn(string.Format("{0} cihazına bağlanamadı {1}", bluetoothDeviceList[i].DeviceName, ex));
                                            removeDevice(i);
                                            i--;
                                            continue;
                                        }
                                    }
                                    else
                                    {
                                        removeDevice(i);
                                        i--;
                                        continue;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Appends one entry per system serial port name; comPortList is not cleared here, so each
        /// run adds every current name again.
        /// </summary>
        private void getComPortBackground_DoWork(object sender, DoWorkEventArgs e)
        {
            GetComPortNames();
        }

        #endregion

        #region Functions

        /// <summary>
        /// Probes each listed port that has a device path. Each probe is invoked on the UI thread
        /// and waits there, so the worker only steps through the list.
        /// </summary>
        private void testUSBGarmin_DoWork(object sender, DoWorkEventArgs e)
        {
            foreach (ComPortItem item in comPortList)
            {
                if (!string.IsNullOrEmpty(item.DeviceName))
                {
                    dispatcher.Invoke((Action)delegate
                    {
                        // Speed is not set, so the probe uses its 9600 default when Speed is 0.
                        NavDeviceConfigure device = new NavDeviceConfigure() { Type = GpsSourceType.ComPort, DeviceName = item.DeviceName, Port = item.Name };
                        TestUSBGarmin(device);
                    });
                }
            }
        }

        /// <summary>
        /// Opens the port, registers a test receiver with the manager and, if data arrives, removes
        /// it again. Nothing happens when there is no receiver manager.
        /// </summary>
        private void TestUSBGarmin(NavDeviceConfigure device)
        {
            // A zero speed falls back to 9600; any other value is used as it is.
            int speed = device.Speed == 0 ? 9600 : device.Speed;

            if (speed != 0)
            {
                if (DataHelper.Instance.NavReceiverManager != null)
                {
                    try
                    {
                        SerialPortReceiver receiverSerialPort = new SerialPortReceiver(device.Port, speed);
                        // Incoming data is routed to the manager's handler before opening, so the
                        // first bytes are not lost.
                        receiverSerialPort.ReceivData += DataHelper.Instance.NavReceiverManager.NavReceiverManager_ReceivData;
                        // A port that does not open adds nothing to the manager.
                        bool opened = receiverSerialPort.TryOpen();
                        if (opened)
                        {
                            NavReceiver receiver = new NavReceiver(DataHelper.Instance.NavReceiverManager, receiverSerialPort, device.DeviceName, this.platformID, ConstStrings.Nav.TestBkpo);
                            DataHelper.Instance.NavReceiverManager.AddReceiver(receiver);

                            // The receiver is removed only when WaitReceiveGetData returns true;
                            // otherwise it stays registered with the manager.
                            if (receiver.WaitReceiveGetData())
                            {
                                DataHelper.Instance.NavReceiverManager.RemoveReceiver(receiver.DeviceSource.DeviceName, this.platformID);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Only the exception message is logged, and the probe carries on with the
                        // next port.
                        Torsalin.ReferenceCollector.RC.Get<Torsalin.Interfaces.Logging.ILog>().Warn(string.Format("{0} Cihazı açılamadı, Mesaj : {1}", device.DeviceName, ex.Message));
                    }
                }
            }
        }

        /// <summary>
        /// Same probing as testUSBGarmin_DoWork, but queued at Background priority and only while
        /// the port listing is idle.
        /// </summary>
        private void TestDevice()
        {
            if (getComPortBackground != null && !getComPortBackground.IsBusy)
            {
                foreach (ComPortItem item in comPortList)
                {
                    if (!string.IsNullOrEmpty(item.DeviceName))
                    {
                        dispatcher.Invoke(DispatcherPriority.Background, (Action)delegate
                        {
                            NavDeviceConfigure device = new NavDeviceConfigure() { Type = GpsSourceType.ComPort, DeviceName = item.DeviceName, Port = item.Name };
                            TestUSBGarmin(device);
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Shows on the second step whether the receiver registered under the device's name has
        /// data. Only ComPort devices are looked up, so any other type falls into the not-found
        /// branch; nothing changes when there is no receiver manager.
        /// </summary>
        private void HasGpsData(NavDeviceConfigure device)
        {
            if (DataHelper.Instance.NavReceiverManager != null)
            {
                NavReceiver serialPortReceiver = device.Type == GpsSourceType.ComPort
                                                 ? DataHelper.Instance.NavReceiverManager.GetReceiver(device.DeviceName, this.platformID)
                                                 : null;

                if (serialPortReceiver != null)
                {
                    // Green with fixed signal text when data is present; red with the
                    // empty-antenna text and a placeholder baud label when it is not.
                    if (serialPortReceiver.HasGpsData)
                    {
                        ctrSecondWiz.ctrRect.Fill = System.Windows.Media.Brushes.Green;
                        ctrSecondWiz.ctrDeviceLbl.Content = string.Format("834-215db {0}-{1}db {2}-{3}db", "Uydu Sayısı", 0, "Lokasyon Bilgisi", 64);
                        ctrSecondWiz.ctrBaudRateLbl.Foreground = System.Windows.Media.Brushes.White;
                    }
                    else
                    {
                        ctrSecondWiz.ctrRect.Fill = System.Windows.Media.Brushes.Red;
                        ctrSecondWiz.ctrDeviceLbl.Content = Localization.UserInterface.GPSEmptyAntennaSignal;
                        ctrSecondWiz.ctrBaudRateLbl.Content = "834-0db *-*db *-*db";
                        ctrSecondWiz.ctrBaudRateLbl.ClearValue(ForegroundProperty);
                    }
                }
                else
                {
                    ctrSecondWiz.ctrRect.Fill = System.Windows.Media.Brushes.Red;
                    ctrSecondWiz.ctrDeviceLbl.ClearValue(ForegroundProperty);
                    ctrSecondWiz.ctrDeviceLbl.Content = Localization.UserInterface.GPSNotFound;
                    ctrSecondWiz.ctrBaudRateLbl.Content = "834-0db *-*db *-*db";
                    ctrSecondWiz.ctrBaudRateLbl.ClearValue(ForegroundProperty);
                }
            }
        }

        /// <summary>
        /// Fades the step named by expandProperty to 0, the one named by lowerProperty to 1, and
        /// the list to 0, all at once. It is called from Task.Run, so the work is marshalled to the
        /// UI thread.
        /// </summary>
        private void ChangeOpacity(DependencyProperty expandProperty, DependencyProperty lowerProperty)
        {
            Dispatcher.Invoke((Action)delegate
            {
                // TicksPerSecond / 10 is 1,000,000 ticks, so each fade lasts 100 ms.
                Duration duration = new Duration(new TimeSpan(TimeSpan.TicksPerSecond / 10));

                DoubleAnimation animationExpand = new DoubleAnimation(1.0, duration);
                Storyboard.SetTarget(animationExpand, this);
                Storyboard.SetTargetProperty(animationExpand, new PropertyPath(lowerProperty));

                DoubleAnimation animationLower = new DoubleAnimation(0.0, duration);
                Storyboard.SetTarget(animationLower, this);
                Storyboard.SetTargetProperty(animationLower, new PropertyPath(expandProperty));

                DoubleAnimation anim2 = new DoubleAnimation(0.0, duration);

                Storyboard.SetTarget(anim2, this);
                Storyboard.SetTargetProperty(anim2, new PropertyPath(NavListOpacityProperty));

                // When the list fade ends, and only if the receiver manager exists, a fade away
                // from the first step hides ctrFirstWiz; any other pair sets ctrSecondWiz to
                // Visible.
                anim2.Completed += (o, s) =>
                {
                    Dispatcher.Invoke((Action)delegate
                    {
                        if (DataHelper.Instance.NavReceiverManager != null)
                        {
                            System.Windows.Visibility visibility = (expandProperty == WizardFirstOpacityProperty) ? System.Windows.Visibility.Hidden : System.Windows.Visibility.Visible;
                            if (visibility == System.Windows.Visibility.Hidden)
                            {
                                ctrFirstWiz.Visibility = visibility;
                            }
                            else
                            {
                                ctrSecondWiz.Visibility = visibility;
                            }
                        }
                    });
                };

                Storyboard board = new Storyboard();
                board.Children.Add(animationLower);
                board.Children.Add(animationExpand);
                board.Children.Add(anim2);
                board.Begin();
            });
        }

        /// <summary>
        /// Appends stored configurations as rows, trimming trailing NUL characters from the pin
        /// first, e.g. "1234\0\0" becomes "1234"; a null pin is left as it is.
        /// </summary>
        private void AddToDeviceList(List<GpsDeviceConfigure> devList)
        {
            foreach (GpsDeviceConfigure dev in devList)
            {
                if (dev.BluetoothPin != null)
                {
                    dev.BluetoothPin = dev.BluetoothPin.TrimEnd('\0');
                }

                deviceList.Add(new DeviceListItem(dev));
            }
        }

        /// <summary>
        /// Reads stored settings only when the current setting is a NavReceiverSetting not marked
        /// for reset; otherwise deviceList stays as it is.
        /// </summary>
        private void GetDeviceList()
        {
            NavReceiverSetting navs = Torsalin.UI.Adjustment.TorsalinCommandHandler.Setting as NavReceiverSetting;
            if (navs != null && navs.ResetSetting == false)
            {
                List<GpsDeviceConfigure> devices = new List<GpsDeviceConfigure>();

                hasGpsReceiver = NavReceiverSetting.HasNavReceiver;

                // The first of two Bluetooth entries built from the static setting values; the
                // second follows from the USB-prefixed values.
                devices.Add(new GpsDeviceConfigure()
                {
                    BluetoothAddress = NavReceiverSetting.BluetoothAdress,
                    BluetoothPin = NavReceiverSetting.BluetoothPin,
                    Speed = NavReceiverSetting.BluetoothBaudRate,
                    Port = NavReceiverSetting.BluetoothCOMPort,
                    Type = GpsSourceType.Bluetooth,
                    ReconnectionTime = NavReceiverSetting.BluetoothReconnectionInterval,
                }); 

                devices.Add(new GpsDeviceConfigure()
                {
                    BluetoothAddress = NavReceiverSetting.USBBluetoothAdress,
                    BluetoothPin = NavReceiverSetting.USBBluetoothPin,
                    Speed = NavReceiverSetting.USBBluetoothBaudRate,
                    Port = NavReceiverSetting.USBBluetoothCOMPort,
                    Type = GpsSourceType.Bluetooth,
                    ReconnectionTime = NavReceiverSetting.USBBluetoothReconnectionInterval,
                }); 

                // Only entries with a nonzero reconnection interval are kept, so this adds zero,
                // one or two rows.
                AddToDeviceList(devices.Where(x => x.ReconnectionTime != 0).ToList());
            }
        }

        /// <summary>
        /// Rebuilds the Bluetooth picker from the radio's listed devices and starts the Bluetooth
        /// worker to prune and pair them.
        /// </summary>
        private void GetBlueToothList()
        {
            // Status buttons are hidden first and shown again only when a radio with a device list
            // is found.
            ctrSecondWiz.wEnabledBtn.Visibility = System.Windows.Visibility.Hidden;
            ctrSecondWiz.wDisabledBtn.Visibility = System.Windows.Visibility.Hidden;
            ctrSecondWiz.ctrRefreshV2Btn.Visibility = System.Windows.Visibility.Hidden;

            if (getBluetoothBackground != null && !getBluetoothBackground.IsBusy)
            {
                // Items are cleared and a fresh list is created only while the Bluetooth worker is
                // idle, so a running scan keeps working on its own list instance. The picker's list
                // is bound through ItemsSource below, so it is released rather than cleared item by item.
                ctrSecondWiz.kvBluets.ItemsSource = null;
                bluetoothDeviceList = new List<BluetoothDeviceInfo>();
                ctrSecondWiz.kvBluets.DisplayMemberPath = "DeviceName";
                ctrSecondWiz.kvBluets.SelectedValuePath = "DeviceAddress";

                using (BluetoothRadio radio = BluetoothRadio.PrimaryRadio)
                {
                    if (radio != null)
                    {
                        ListedDevices listedDevices = radio.ListedDevices;
                        if (listedDevices != null)
                        {
                            // Devices without an address, or whose name contains
                            // ConstStrings.Chrome in any letter case, are left out; the rest are
                            // marked as listed.
                            foreach (BluetoothDeviceInfo device in listedDevices)
                            {
                                if (!string.IsNullOrEmpty(device.DeviceAddress) && device.DeviceName.IndexOf(ConstStrings.Chrome, StringComparison.OrdinalIgnoreCase) < 0)
                                {
                                    device.VisibilityListed = true;
                                    bluetoothDeviceList.Add(device);
                                }
                            }

                            if (bluetoothDeviceList.Count == 0)
                            {
                                ctrSecondWiz.wDisabledBtn.Visibility = System.Windows.Visibility.Visible;
                            }
                            else
                            {
                                ctrSecondWiz.wEnabledBtn.Visibility = System.Windows.Visibility.Visible;
                            }
                        }

                        ctrSecondWiz.ctrRefreshV2Btn.Visibility = System.Windows.Visibility.Visible;
                        // The worker's removals are invoked on this UI thread, so they run only
                        // after this method has bound the picker below.
                        getBluetoothBackground.RunWorkerAsync();
                    }
                }

                // With more than one device, the picker prefers the devices whose name lacks the
                // fixed filter text and falls back to the full list when every name contains it.
                // E.g. three devices with one matching show two; three matching show all three.
                if (bluetoothDeviceList.Count > 1)
                {
                    // This is a deferred query over bluetoothDeviceList, so each enumeration
                    // reflects removals made later by the worker.
                    var isDevice = bluetoothDeviceList.Where(t => !t.DeviceName.Contains("HanmicoGPS"));
                    if (isDevice.Count() > 0)
                    {
                        ctrSecondWiz.kvBluets.ItemsSource = isDevice;
                    }
                    else
                    {
                        ctrSecondWiz.kvBluets.ItemsSource = bluetoothDeviceList;
                    }
                }
                else
                {
                    ctrSecondWiz.kvBluets.ItemsSource = bluetoothDeviceList;
                }
                // The first entry is selected, whichever list was bound.
                ctrSecondWiz.kvBluets.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Starts the port listing unless it is already running.
        /// </summary>
        private void GetComPortList()
        {
            if (getComPortBackground != null && !getComPortBackground.IsBusy)
            {
                getComPortBackground.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Returns false with a red status at the maximum count, or when the picker has no
        /// Bluetooth device; otherwise it binds deviceList and selects its last row.
        /// </summary>
        private bool AddDevice()
        {
            if (deviceList.Count == TorsalinConsts.GpsDeviceMaxCount)
            {
                ctrSecondWiz.ctrRect.Fill = System.Windows.Media.Brushes.Red;
                ctrSecondWiz.ctrDeviceLbl.Content = Localization.UserInterface.SaveDeviceCount;
                return false;
            }
            else
            {
                ctrSecondWiz.Visibility = System.Windows.Visibility.Visible;

                if (ctrSecondWiz.kvBluets.Items.Count == 0)
                {
                    return false;
                }

                ctrSecondWiz.kvBluets.SelectedIndex = 0;
                ctrSecondWiz.ctrDeviceLst.ItemsSource = deviceList;
                // With an empty list this index is -1, which leaves no row selected.
                ctrSecondWiz.ctrDeviceLst.SelectedIndex = deviceList.Count - 1;

                return true;
            }
        }

        /// <summary>
        /// Removes the selected row only when the manager has a receiver under the row's name; the
        /// receiver is removed from the manager as well as from deviceList.
        /// </summary>
        private void RemoveDevice()
        {
            if (ctrSecondWiz.ctrDeviceLst.SelectedItem != null)
            {
                DeviceListItem item = (DeviceListItem)ctrSecondWiz.ctrDeviceLst.SelectedItem;

                if (DataHelper.Instance.NavReceiverManager != null)
                {
                    NavReceiver receiver = DataHelper.Instance.NavReceiverManager.GetReceiver(item.DeviceName, this.platformID);
                    if (receiver != null)
                    {
                        DataHelper.Instance.NavReceiverManager.RemoveReceiver(receiver.DeviceSource.DeviceName, this.platformID);
                        deviceList.Remove(item);
                        // Selects the source entry whose key equals the row type's enum name, e.g.
                        // Type ComPort picks key "ComPort". This needs cmbSource.ItemsSource,
                        // which ctrSecondWiz_Loaded sets.
                        KeyValuePair type = ((IList)ctrSecondWiz.cmbSource.ItemsSource).Cast<KeyValuePair>().Where(x => x.Key == item.Type.ToString()).FirstOrDefault();
                        if (type != null)
                        {
                            ctrSecondWiz.cmbSource.SelectedItem = type;
                        }
                    }
                }
            }
        }

        private void EnabledFirstStep()
        {
        }

        /// <summary>
        /// Returns false and shows the searching status while a receiver is expected and the port
        /// listing is still running.
        /// </summary>
        private bool GoToFirstStep()
        {
            if (hasGpsReceiver && getComPortBackground != null && getComPortBackground.IsBusy)
            {
                ctrSecondWiz.ctrRect.Fill = System.Windows.Media.Brushes.Red;
                ctrSecondWiz.ctrDeviceLbl.Content = "Cihaz Aranıyor....";
                return false;
            }

            return true;
        }

        private void EnabledSecondStep()
        {
        }

        private bool GoToSecondStep()
        {
            return true;
        }

        private void GetComPortNames()
        {
            foreach (string name in System.IO.Ports.SerialPort.GetPortNames())
            {
                // Each name gets a device path built by prefixing it, e.g. "COM3" gives
                // "\\.\COM3".
                comPortList.Add(new ComPortItem(name, string.Format(@"\\.\{0}", name)));
            }
        }

        /// <summary>
        /// Blocks the space key, which does not reach the text input handler below.
        /// </summary>
        private void txtIp_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Space)
            {
                e.Handled = true;
            }
        }

        private void txtIp_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            foreach (char s in e.Text)
            {
                // Any character other than a letter, digit or '.' marks the whole input as
                // handled, so "1,2" is rejected while "1.2" passes.
                if (!char.IsLetter(s) && !char.IsNumber(s) && s.ToString() != ".")
                {
                    e.Handled = true;
                }
            }
        }

        #endregion

        #region PersistablePageContent

        public override void PageContentLoaded()
        {
            // The time box starts at 0 rather than empty.
            if (ctrFirstWiz.timeBox.Value == null)
            {
                ctrFirstWiz.timeBox.Value = 0;
            }

            // Without a receiver manager no worker handler is attached, no lists are filled and
            // the base method is not called.
            if (DataHelper.Instance.NavReceiverManager != null)
            {
                // Handlers are added on each call and PageContentUnloaded removes one of each, so
                // the two calls must stay paired.
                getBluetoothBackground.DoWork += getBluetoothBackground_DoWork;

                getComPortBackground.DoWork += getComPortBackground_DoWork;

                testUSBGarmin.DoWork += testUSBGarmin_DoWork;

                DataHelper.Instance.LoadNav();

                // Loaded here and compared against the kvNavga choice by both Next handlers.
                currentDevice = DataHelper.Instance.GetAccnrKv(TorsalinPlatform.ENGINE_COMPUTER.ToString());

                List<KeyValuePair> items = new List<KeyValuePair>();

                foreach (GPSReceiver source in DataHelper.Instance.GetGpsFromCache())
                {
                    items.Add(new KeyValuePair(source.Code.ToString(), source.Description));
                }

                KeyValuePairList key = new KeyValuePairList(items);

                ctrFirstWiz.kvGPSKey.ItemsSource = key;
                // Index 2 selects the third receive timeout entry.
                ctrFirstWiz.kvGPSKey.SelectedIndex = 2;

                ctrFirstWiz.kvNavga.ItemsSource = DataHelper.Instance.GetAccnrDtcmb(TorsalinPlatform.ENGINE_COMPUTER.ToString());
                ctrFirstWiz.kvNavga.SelectedIndex = 0;
                base.PageContentLoaded();
            }
        }

        /// <summary>
        /// Detaches the worker handlers added in PageContentLoaded and turns off progress reporting
        /// and cancellation.
        /// </summary>
        public override void PageContentUnloaded()
        {
            getBluetoothBackground.WorkerReportsProgress = getBluetoothBackground.WorkerSupportsCancellation = false;
            getComPortBackground.WorkerReportsProgress = getComPortBackground.WorkerSupportsCancellation = false;
            testUSBGarmin.WorkerReportsProgress = testUSBGarmin.WorkerSupportsCancellation = false;
            getBluetoothBackground.DoWork -= getBluetoothBackground_DoWork;
            getComPortBackground.DoWork -= getComPortBackground_DoWork;
            testUSBGarmin.DoWork -= testUSBGarmin_DoWork;
        }

        /// <summary>
        /// Clears the manager's receivers, then repeats the startup of the non-empty branch of
        /// InitializeAsync whenever deviceList has rows.
        /// </summary>
        public override void Activated()
        {
            base.Activated();

            if (DataHelper.Instance.NavReceiverManager != null)
            {
                DataHelper.Instance.NavReceiverManager.ResetList();
            }

            if (deviceList != null && deviceList.Count > 0)
            {
                GetBlueToothList();
                GetComPortList();

                if (hasGpsReceiver)
                {
                    testUSBGarmin.RunWorkerAsync();
                }

                ctrFirstWiz.Visibility = System.Windows.Visibility.Visible;
                ctrFirstWiz.ctrRefreshBtn.Visibility = System.Windows.Visibility.Visible;
                ctrSecondWiz.ctrRefreshBtn.Visibility = System.Windows.Visibility.Visible;
                ctrFirstWiz.ctrNextBtn.Visibility = System.Windows.Visibility.Visible;
                ctrSecondWiz.ctrNextBtn.Visibility = System.Windows.Visibility.Visible;
                ctrFirstWiz.ctrBackBtn.Visibility = System.Windows.Visibility.Visible;
                ctrSecondWiz.ctrBackBtn.Visibility = System.Windows.Visibility.Visible;

                if (deviceList.Count == TorsalinConsts.GpsDeviceMaxCount)
                {
                    ctrNavList.ctrAddReceiverBtn.IsEnabled = false;
                    ctrNavList.ctrDeleteReceiverBtn.IsEnabled = false;
                }
            }
        }

        public override bool IsSameData(string key, object data)
        {
            return true;
        }

        public override string GetPageTitle()
        {
            return Localization.UserInterface.NavServerDialogCaption + " - " + Resources["NavSource"];
        }

        #endregion

        #region Salvage

        /// <summary>
        /// Fills the source combo with code and description pairs; RemoveDevice casts this source
        /// to IList.
        /// </summary>
        private void ctrSecondWiz_Loaded(object sender, RoutedEventArgs e)
        {
            if (DataHelper.Instance.NavReceiverManager != null)
            {
                List<KeyValuePair> items = new List<KeyValuePair>();
                foreach (GPSReceiver source in DataHelper.Instance.GetGpsSourcesFromCache())
                {
                    items.Add(new KeyValuePair(source.Code.ToString(), source.Description));
                }

                ctrSecondWiz.cmbSource.ItemsSource = new KeyValuePairList(items);
            }
        }

        #endregion

        #region CommandHandler

        /// <summary>
        /// Checks the input, rewrites the stored receivers from deviceList, optionally pushes a
        /// receive timeout, and returns the page's type name mapped to the client mode, or null
        /// after showing an error.
        /// </summary>
        public Dictionary<string, object> Save()
        {
            if (ctrFirstWiz.kvGPSKey.SelectedValue == null)
            {
                ctrErrorBox.IsError = true;
                ctrErrorBox.Text = NavReceiverSetting.Empty_ReceiveTimeout;
                return null;
            }

            // Fails when no receiver is registered, or when the only one is named "Temp".
            if (DataHelper.Instance.NavReceiverManager == null || DataHelper.Instance.NavReceiverManager.DeviceNames == null || DataHelper.Instance.NavReceiverManager.DeviceNames.Count == 0)
            {
                ctrErrorBox.IsError = true;
                ctrErrorBox.Text = "Alıcı Cihaz Kaydetmediniz.";

                return null;
            }
            else if (DataHelper.Instance.NavReceiverManager.DeviceNames.Count == 1 && DataHelper.Instance.NavReceiverManager.DeviceNames.Contains("Temp"))
            {
                ctrErrorBox.IsError = true;
                ctrErrorBox.Text = "Alıcı Cihaz Kaydetmediniz.";

                return null;
            }

            bool valid = true;

            // SelectedValue is cast to a KeyValuePair, so kvGPSKey must hold KeyValuePair items as
            // set in PageContentLoaded.
            string setting = ((KeyValuePair)ctrFirstWiz.kvGPSKey.SelectedValue).Key;

            // Stored receivers are cleared before re-adding, so the saved set matches deviceList
            // exactly.
            DataHelper.Instance.ClearSetting();

            foreach (GpsDeviceConfigure device in this.deviceList.Select(x => DeviceListItem.FromDeviceItem(x)))
            {
                DataHelper.Instance.AddReceiver(device);
            }

            int interval;
            // Only a positive whole-number key sends a timeout; "0" or a non-numeric key skips
            // this and Save succeeds. E.g. key "30" sends 30 to the first registered receiver.
            if (int.TryParse(setting, out interval) && interval > 0)
            {
                valid = false;

                // Up to five attempts; the first success stops the loop, and five failures make
                // Save return null with an error.
                for (int i = 0; i < 5; i++)
                {
                    NavReceiver receiver = DataHelper.Instance.NavReceiverManager.GetReceiver(DataHelper.Instance.NavReceiverManager.DeviceNames[0], this.platformID);
                    if (receiver != null && receiver.SetReceiveTimeout(interval))
                    {
                        valid = true;
                        break;
                    }
                }

                if (valid)
                {
                    // The GpsKey of the first registered receiver is stored under the fixed
                    // setting name.
                    DataHelper.Instance.WriteSetting("SetReceiveTimeout", TorsalinConsts.gpsDeviceSetting, DataHelper.Instance.NavReceiverManager.GetReceiver(DataHelper.Instance.NavReceiverManager.DeviceNames[0], this.platformID).GpsKey, this.platformID);
                }
            }

            if (valid)
            {
                return new Dictionary<string, object> { { this.GetType().FullName, (int)DataHelper.Instance.ClientMode } };
            }
            else
            {
                ctrErrorBox.IsError = true;
                ctrErrorBox.Text = Localization.UserInterface.NodeException;

                return null;
            }
        }

        #endregion

        #region IPageContent

        public string Header { get { return "NAVGA"; } }

        /// <summary>
        /// Fetched from the control's resources on every read.
        /// </summary>
        public System.Windows.Media.ImageSource Source { get { return (System.Windows.Media.ImageSource)Resources["ImageScreen"]; } }

        public bool IsScrollable { get { return true; } }

        #endregion
    }
}
