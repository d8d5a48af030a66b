using System;
using System.Collections.Generic;
using System.Linq;
using Data.Gis.Model.BaseObject;
using Data.Galretia.Model.Old;
using Torsalin.Common.Data;

namespace Priravo.Client.Model
{
    /// <summary>
    /// Состояние трека (рейса) в списке треков клиента.
    /// </summary>
    public enum TrackStatus
    {
        Unknown,
        Active,
        Running,
        Completed,
        NotClosed,
        CloseByOperator,
        Incorrect,
        Uncorrect,
        Unranned,
        UnknownWithoutDetails
    }

    /// <summary>
    /// Трек абонента на клиенте: точки из БД (gpsPoint), их отображение на карте (GPSTrack),
    /// события и зоны полета.
    /// </summary>
    public class TrackingUnit
    {
        /// <summary>
        /// Строит трек по точкам: точки, их события и зоны полета.
        /// </summary>
        public TrackingUnit(IList<gpsPoint> pnts, DrawAbonent abonent)
        {
            Abonent = abonent;
            Points = new List<gpsPoint>();
            Track = new GPSTrack(abonent == null ? null : abonent.ID);
            Events = new List<GPSEventBase>();
            Areas = new List<GPSFlyArea>();

            if (pnts != null)
            {
                foreach (gpsPoint p in pnts.OrderBy(x => x.dDate))
                {
                    GPSPoint gPnt = AddPoint(p, abonent == null ? null : abonent.Abonent);
                    if (p.gpsEvent == null)
                        continue;
                    foreach (gpsEvent ev in p.gpsEvent)
                    {
                        Events.Add(new GPSLogicalEvent(ev.id, gPnt, ev.cSensorGraphId) { TextValue = ev.TextValue });
                    }
                }
            }

            ReloadAreas();
        }

        /// <summary>
        /// Абонент трека.
        /// </summary>
        public DrawAbonent Abonent { get; private set; }

        /// <summary>
        /// Точки трека из БД.
        /// </summary>
        public List<gpsPoint> Points { get; private set; }

        /// <summary>
        /// Трек для отрисовки.
        /// </summary>
        public GPSTrack Track { get; private set; }

        /// <summary>
        /// События трека.
        /// </summary>
        public List<GPSEventBase> Events { get; private set; }

        /// <summary>
        /// Зоны полета.
        /// </summary>
        public List<GPSFlyArea> Areas { get; private set; }

        /// <summary>
        /// Открытая (еще не закрытая событием AreaStop) зона полета.
        /// </summary>
        public GPSFlyArea CurrentFlyArea { get; set; }

        /// <summary>
        /// Рейс из БД.
        /// </summary>
        public BKPOFlight BKPOTrack { get; set; }

        /// <summary>
        /// Идентификатор рейса.
        /// </summary>
        public string TrackingId
        {
            get { return BKPOTrack == null ? null : BKPOTrack.id; }
        }

        public TrackStatus Status { get; set; }

        /// <summary>
        /// Загружены ли все точки трека.
        /// </summary>
        public bool IsCompleteLoaded { get; set; }

        /// <summary>
        /// Добавляет точку в трек. Возвращает точку трека с тем же временем.
        /// </summary>
        public GPSPoint AddPoint(gpsPoint pnt, C_Abonent abonent)
        {
            GPSPoint gPnt;
            lock (Track.LockObject)
            {
                // Трек хранит одну точку на момент времени: повтор возвращает уже хранимую.
                if (Track.TrackPoints.TryGetValue(pnt.dDate, out gPnt))
                    return gPnt;

                gPnt = new GPSPoint(pnt.id, pnt.nLat ?? 0, pnt.nLon ?? 0, pnt.dDate)
                {
                    Altitude = pnt.nAlt ?? 0,
                    Speed = (int)(pnt.nSpeed ?? 0),
                    Course = (double)(pnt.nDirection ?? 0)
                };
                if (abonent != null)
                {
                    gPnt.Name = abonent.cName;
                    gPnt.Hint = abonent.cName;
                }
                Track.TrackPoints.Add(pnt.dDate, gPnt);
            }

            if (!Points.Contains(pnt))
                Points.Add(pnt);

            return gPnt;
        }

        /// <summary>
        /// Перестраивает зоны полета по событиям AreaStart/AreaStop трека.
        /// Незакрытая последняя зона становится текущей.
        /// </summary>
        public void ReloadAreas()
        {
            Areas.Clear();
            CurrentFlyArea = null;

            GPSFlyArea open = null;
            foreach (GPSEventBase ev in Events.Where(x => x.GPSLocation != null).OrderBy(x => x.GPSLocation.DateTime).ToList())
            {
                if (ev.SensorGraphID == GPSLogicalEventTypeEnum.AreaStart)
                {
                    if (open == null)
                        open = new GPSFlyArea(cGuid.Guid()) { StartEvent = ev };
                }
                else if (ev.SensorGraphID == GPSLogicalEventTypeEnum.AreaStop && open != null)
                {
                    open.EndEvent = ev;
                    FillArea(open);
                    Areas.Add(open);
                    open = null;
                }
            }

            if (open != null)
            {
                FillArea(open);
                Areas.Add(open);
                CurrentFlyArea = open;
            }
        }

        /// <summary>
        /// Копирует в зону точки трека от ее начального до конечного события (или до конца трека).
        /// </summary>
        private void FillArea(GPSFlyArea area)
        {
            DateTime from = area.StartEvent.GPSLocation.DateTime;
            DateTime to = area.EndEvent == null ? DateTime.MaxValue : area.EndEvent.GPSLocation.DateTime;

            List<GPSPoint> pnts;
            lock (Track.LockObject)
            {
                pnts = Track.TrackPoints.Values.Where(x => x.DateTime >= from && x.DateTime <= to).ToList();
            }

            lock (area.TrackFlyArea.LockObject)
            {
                foreach (var p in pnts)
                    area.TrackFlyArea.TrackPoints.Add(p.DateTime, p);
            }
        }
    }
}
