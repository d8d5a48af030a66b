using System;

namespace Data.Gis.Model.Gps
{
    /// <summary>
    /// Менеджер GPS-источников: устройства, режим приёма и поток навигационных данных
    /// </summary>
    public interface IGpsSourceManager
    {
        event Action<NavigationData> OnNewNavigationData;
        void Start();
        void Stop();
        void SetGpsDataReceiveMode(GpsSourceType gpsDataReceiveMode);
        void AddGpsDevice(string xmlgpsDeviceConfigure);
        void RemoveGpsDevice(string xmlgpsDeviceConfigure);
        string GetDevices();
        void StartGetData(string xmlgpsDeviceConfigure);
        void StopGetData(string xmlgpsDeviceConfigure);
        bool HasGpsData(string xmlgpsDeviceConfigure);
    }
}
