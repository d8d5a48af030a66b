using System.Collections.Generic;
using Priravo.Client.Model;
using Priravo.Client.ViewModel;
using Priravo.Common.Brasario.Model;
using Data.Gis.Model.BaseObject;
using Data.Gis.Model.GeoObject.Geometries;
using Data.Gis.Model.MapController;
using Data.Galretia.Model.Old;

namespace Priravo.Client.Interfaces
{
    /// <summary>
    /// Отрисовка объектов на карте (реализация - Priravo.Client.Logic.MapDrawer).
    /// </summary>
    public interface IMapDrawer
    {
        /// <summary>
        /// Объект для синхронизации.
        /// </summary>
        object SyncRoot { get; }

        /// <summary>
        /// Локальный абонент.
        /// </summary>
        DrawAbonent LocalAbonent { get; }

        /// <summary>
        /// Родительские абоненты.
        /// </summary>
        IEnumerable<DrawAbonent> ParentAbonents { get; }

        /// <summary>
        /// Родительские мобильные абоненты.
        /// </summary>
        IEnumerable<DrawAbonent> ParentMobileAbonents { get; }

        /// <summary>
        /// Треки.
        /// </summary>
        List<TrackingUnit> Trackings { get; }

        BoundingBox DrawYasenFire(IMapController mapController, Fires yasenFire, IList<Leshoz> forestry, IList<Dinamika> allDinamics);

        GPSPoint CreateFireGpsPointForShapeFile(Fires yasenFire, IList<Dinamika> allDinamics);

        BoundingBox DrawYasenFire(IMapController mapController, Fires yasenFire, IList<Dinamika> allDinamics);

        BoundingBox DrawAvia23Fire(IMapController mapController, Avia_23 avia23Fire);

        BoundingBox DrawIsdmFire(IMapController mapController, Data.Galretia.Model.Old.ISDMFire isdmFire, Leshoz leshoz);

        BoundingBox DrawMobileObject(IMapController mapController, DrawAbonent abonent);

        TrackingUnit DrawTrack(IMapController mapController, IList<gpsPoint> pnts, DrawAbonent abonent, bool forceRedraw = false);

        BoundingBox DrawFlyArea();

        BoundingBox DrawEvent(IMapController mapController, gpsEvent ev, DrawAbonent abonent);

        BoundingBox DrawPhotoPoints(IMapController controller, List<GPSPoint> photoPnts);

        DrawLine DrawNavigationToPointLine(IMapController mapCMapx, GPSPoint currentLocation, GPSPoint followGpsPoint, DrawLine navigLine, bool drawLineToFollowPoint);

        BoundingBox DrawFireForecast(IMapController mapController, IList<FireForecast> fireForecasts);

        BoundingBox DrawFireForecastIteration(IMapController mapController, IList<FireForecastIteration> forecastIterations);

        BoundingBox DrawBrasarioCameras(IMapController mapController, IList<Camera> cameras);

        BoundingBox DrawBrasarioFires(IMapController mapController, IList<Priravo.Common.Brasario.Model.Fire> fires);

        BoundingBox DrawBrasarioPdo(IMapController mapController, IList<Pdo> pdos);

        BoundingBox DrawMeteo(IMapController mapController, IList<Meteo> meteos);

        BoundingBox DrawAlo(IMapController mapController, IList<ALO> aloList, out int counter);

        BoundingBox DrawOkatok(IMapController mapController, IList<OkatokViewModel> okatokList, out int counter);
    }
}
