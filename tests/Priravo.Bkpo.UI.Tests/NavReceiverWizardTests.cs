using System;
using System.Collections.Generic;
using Data.Common.Client;
using Data.Gis.Model.Gps;
using Priravo.Bkpo.UI.Controls.NavReceiver;
using Torsalin.ReferenceCollector;
using Xunit;

namespace Priravo.Bkpo.UI.Tests
{
    /// <summary>
    /// The receiver wizard's save (NavReceiverControl.Save) and its port test, without the window.
    /// </summary>
    public class NavReceiverWizardTests
    {
        private class GpsManager : IGpsSourceManager
        {
            public readonly List<string> Added = new List<string>();
            public event Action<NavigationData> OnNewNavigationData { add { } remove { } }
            public void Start() { }
            public void Stop() { }
            public void SetGpsDataReceiveMode(GpsSourceType mode) { }
            public void AddGpsDevice(string xml) { Added.Add(xml); }
            public void RemoveGpsDevice(string xml) { }
            public string GetDevices() { return "<devices/>"; }
            public void StartGetData(string xml) { }
            public void StopGetData(string xml) { }
            public bool HasGpsData(string xml) { return false; }
        }

        [Fact]
        public void SavingAReceiverFillsTheSettingSlotAndTheGpsManagerAndItsReceiverTakesOnlyValidNmea()
        {
            var gps = new GpsManager();
            RC.Register<IGpsSourceManager>(gps);
            try
            {
                var helper = DataHelper.Instance;
                helper.ClearSetting();
                helper.AddReceiver(new GpsDeviceConfigure { Type = GpsSourceType.Bluetooth, BluetoothAddress = "00:11:22:33:44:55", BluetoothPin = "1234", Port = "COM97", Speed = 4800, ReconnectionTime = 3000 });

                Assert.False(((NavReceiverSetting)Torsalin.UI.Adjustment.TorsalinCommandHandler.Setting).ResetSetting);
                Assert.Equal("COM97", NavReceiverSetting.BluetoothCOMPort);
                Assert.Equal(0, NavReceiverSetting.USBBluetoothReconnectionInterval);
                Assert.Contains("00:11:22:33:44:55", Assert.Single(gps.Added));

                var receiver = helper.NavReceiverManager.GetReceiver("00:11:22:33:44:55-1234", TorsalinPlatform.ENGINE_COMPUTER);
                Assert.True(receiver.SetReceiveTimeout(50));
                helper.NavReceiverManager.NavReceiverManager_ReceivData(receiver.DeviceSource, "$GPGGA,123519,4807.038,N,01131.000,E,1,08,0.9,545.4,M,46.9,M,,*48");
                Assert.False(receiver.WaitReceiveGetData());
                helper.NavReceiverManager.NavReceiverManager_ReceivData(receiver.DeviceSource, "$GPGGA,123519,4807.038,N,01131.000,E,1,08,0.9,545.4,M,46.9,M,,*47");
                Assert.True(receiver.WaitReceiveGetData());
                Assert.True(receiver.HasGpsData);

                helper.NavReceiverManager.RemoveReceiver("00:11:22:33:44:55-1234", TorsalinPlatform.ENGINE_COMPUTER);
                Assert.Empty(helper.NavReceiverManager.DeviceNames);
            }
            finally
            {
                RC.Unregister<IGpsSourceManager>();
            }
        }
    }
}
