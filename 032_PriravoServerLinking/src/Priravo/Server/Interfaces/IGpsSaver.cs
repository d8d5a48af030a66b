using System.Collections.Generic;

namespace Priravo.Server.Interfaces
{
    using Data.Galretia.Model.Old;
    using Priravo.Common.Model;
    using Data.Gis.Model.BaseObject;

    /// <summary>
    /// Интерфейс, предназначенный для сохранения GPS-координат.
    /// </summary>
    public interface IGpsSaver
    {
        /// <summary>
        /// Сохранение GPS-координат.
        /// </summary>
        /// <param name="gpsPoints">GPS-координаты.</param>
        /// <param name="abonentId">ID абонента.</param>
        /// <param name="save">Флаг сохранения.</param>
        /// <param name="sendToUI">Флаг отправки на УИ.</param>
        /// <param name="sourceType">Тип источника местоположения.</param>
        void AddPoint(IEnumerable<gpsPoint> gpsPoints, string abonentId, bool save, bool sendToUI, NavigationSourceType sourceType);

        /// <summary>
        /// Сохранение GPS-координат.
        /// </summary>
        /// <param name="gpsPoints">GPS-координаты.</param>
        /// <param name="abonentNumber">Номер абонента.</param>
        /// <param name="save">Флаг сохранения.</param>
        /// <param name="sendToUI">Флаг отправки на УИ.</param>
        /// <param name="sourceType">Тип источника местоположения.</param>
        void AddPoint(IEnumerable<gpsPoint> gpsPoints, int abonentNumber, bool save, bool sendToUI, NavigationSourceType sourceType);

        /// <summary>
        /// Сохранение GPS-координат.
        /// </summary>
        /// <param name="gpsPoints">GPS-координаты.</param>
        /// <param name="gpsEvents">События GPS-координат.</param>
        /// <param name="abonentId">ID абонента.</param>
        /// <param name="isVip">Флаг сохранения.</param>
        /// <param name="isOnline">Флаг отправки на УИ.</param>
        /// <param name="SourceType">Тип источника местоположения.</param>
        void AddPoint(IList<GPSPoint> gpsPoints, IList<GPSEventBase> gpsEvents, string abonentId, bool isVip = false, bool isOnline = true, NavigationSourceType SourceType = NavigationSourceType.Track);

        /// <summary>
        /// Сохранение GPS-координат.
        /// </summary>
        /// <param name="gpsPoints">GPS-координаты.</param>
        /// <param name="gpsEvents">События GPS-координат.</param>
        /// <param name="abonentNumber">Номер абонента.</param>
        /// <param name="isVip">Флаг сохранения.</param>
        /// <param name="isOnline">Флаг отправки на УИ.</param>
        /// <param name="SourceType">Тип источника местоположения.</param>
        void AddPoint(IList<GPSPoint> gpsPoints, IList<GPSEventBase> gpsEvents, int abonentNumber, bool isVip = false, bool isOnline = true, NavigationSourceType SourceType = NavigationSourceType.Track);
    }
}
