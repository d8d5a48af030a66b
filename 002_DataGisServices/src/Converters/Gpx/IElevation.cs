using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Data.Gis.Services.Converters.Gpx
{
    /// <summary>
    /// Заполняет высоты точек (объектов с полями Latitude, Longitude и Elevation) из источника высот
    /// </summary>
    public interface IElevation
    {
        void UpdateElevationData(List<dynamic> listWpt, Boolean forceUpdate, string format, BackgroundWorker wrker);
    }

    /// <summary>
    /// Источник данных о высотах
    /// </summary>
    public enum ElevationSource
    {
        Google
    }
}
