// Stand-in for Torsalin.Periphery.Com.Bluetooth.Sockets: these machines have no Bluetooth radio, so
// PrimaryRadio is null and a pair request is refused; the device list holds what it is given.
using System;
using System.Collections.Generic;

namespace Torsalin.Periphery.Com.Bluetooth.Sockets
{
    public class BluetoothDeviceInfo
    {
        public string DeviceAddress { get; set; }
        public string DeviceName { get; set; }
        public bool Authenticated { get; set; }
        public bool HashBTLE { get; set; }
        public bool VisibilityListed { get; set; }

        public void Refresh() { }
    }

    public class ListedDevices : List<BluetoothDeviceInfo>
    {
        public bool Contains(string address)
        {
            return Exists(x => x.DeviceAddress == address);
        }
    }

    public class BluetoothRadio : IDisposable
    {
        /// <summary>No radio on this machine.</summary>
        public static BluetoothRadio PrimaryRadio { get { return null; } }

        public ListedDevices ListedDevices { get; } = new ListedDevices();

        public void Dispose() { }
    }

    public static class BluetoothSecurity
    {
        public static bool PairRequest(string address, int pin)
        {
            throw new InvalidOperationException(string.Format("No Bluetooth radio to pair {0}", address));
        }
    }
}
