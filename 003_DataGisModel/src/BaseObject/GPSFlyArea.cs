using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Data.Gis.Model.GeoObject.Geometries;
using Point = Data.Gis.Model.GeoObject.Geometries.Point;
using Data.Gis.Model.GeoObject;
using Data.Gis.Model.Style;
using System.Xml.Serialization;

namespace Data.Gis.Model.BaseObject
{
    /// <summary>
    /// Полёт дрона (пролетаемая территория)
    /// с начальной и конечной точками
    /// </summary>
    [Serializable]
    public class GPSFlyArea: Surface
    {
        #region Fields & Ctor
        /// <summary>
        /// Конструктор пустого класса
        /// </summary>
        public GPSFlyArea()
            : this(null, new GPSTrack())
        {
        }

        /// <summary>
        /// Конструктор класса с идентификатором
        /// </summary>
        /// <param name="ID"></param>
        public GPSFlyArea(string ID)
            : this(ID, new GPSTrack())
        {
        }

        public override string ID { get; set; }

        public override object ID2 { get; set; }

        public override object Style { get; set; }

        public override string Name { get; set; }

        /// <summary>
        /// The field initializer means NamedProperties is never null after construction, though the
        /// setter can still assign null.
        /// </summary>
        private List<KeyValuePair<string, object>> _namedProperties1 = new List<KeyValuePair<string, object>>();
        public override List<KeyValuePair<string, object>> NamedProperties
        {
            get { return _namedProperties1; }
            set { _namedProperties1 = value; }
        }

        public override string Label { get; set; }

        public override string Hint { get; set; }

        public override bool Visible { get; set; }

        #region New Fields
        /// <summary>
        /// Площадь исследуемй трубки
        /// </summary>
        private double _area = -1;

        /// <summary>
        /// Начальная точка
        /// </summary>
        public GPSEventBase StartEvent { get; set; }

        /// <summary>
        /// Конечная точка
        /// </summary>
        public GPSEventBase EndEvent { get; set; }

        /// <summary>
        /// Id начальной точки GPS
        /// </summary>
        public Guid StartPointId { get; set; }

        /// <summary>
        /// Id конечной точки GPS
        /// </summary>
        public Guid StopPointId { get; set; }

        /// <summary>
        /// Начальная дата для условий запроса в БД
        /// </summary>
        public DateTime StartPointDate { get; set; }

        /// <summary>
        /// Конечная дата для условий запроса в БД
        /// </summary>
        public DateTime StopPointDate { get; set; }

        /// <summary>
        /// Пролетаемая территория, область полёта
        /// </summary>
        public GPSTrack TrackFlyArea { get; set; }
        #endregion

        /// <summary>
        /// Конструктор для класса с информацией
        /// о пролетаемой территории
        /// </summary>
        /// <param name="ID">Идентификатор</param>
        /// <param name="TrackFlyArea">Пролетаемая территория</param>
        public GPSFlyArea(string ID, GPSTrack TrackFlyArea)
        {
            // Assigning NamedProperties replaces the list the field initializer already created,
            // so every new area starts with an empty list and is visible.
            this.ID = ID;
            this.TrackFlyArea = TrackFlyArea;
            NamedProperties = new List<KeyValuePair<string, object>>();
            Visible = true;
        }
        #endregion

        #region New Methods

        /// <summary>
        /// Создает многоугольник по данным точкам трека
        /// </summary>
        /// <returns></returns>
        public Polygon GetPolygon()
        {
            // Returns null for an empty track, so callers must check before using the polygon. The
            // ring reuses the track's own vertices in their stored order.
            if (!IsEmpty())
                return new Polygon(new LinearRing(TrackFlyArea.GetLineString().Vertices));

            return null;
        }

        /// <summary>
        /// Отобразить площадь зоны
        /// </summary>
        public override double Area
        {
            get
            {
                // The value -1 marks an area that has not been set. Reading the property in that
                // state yields 0, never -1.
                if (_area == -1)
                {
                    double area = CalculateArea();
                    if (_area == -1) return 0;
                    return _area;
                }
                else
                    return (_area);
            }

            set
            {
                _area = value;
            }
        }

        /// <summary>
        /// Вычисляет площадь трека
        /// </summary>
        /// <returns></returns>
        public double CalculateArea()
        {
            // A track with fewer than three points cannot enclose an area, so it resets the stored
            // value to the unset marker and reports 0. Otherwise it returns whatever value was
            // last assigned through the Area setter.
            if (TrackFlyArea.TrackPoints.Count > 2)
            {
                return _area;
            }
            else
            {
                _area = -1;                  
                return 0;
            }
        }

        /// <summary>
        /// Отображает дату создания зоны
        /// </summary>
        public DateTime Date
        {
            get
            {
                // The first track point's key is taken as the creation date. First() throws
                // InvalidOperationException when the track has no points.
                return TrackFlyArea.TrackPoints.First().Key;
            }
        }

        /// <summary>
        /// Возвращает геометрическую точку на поверхности области допустимых значений
        /// </summary>
        public override Point PointOnSurface
        {
            get
            {
                // Gives null when there is no track or no start point. Callers placing labels or
                // markers must handle that case.
                if (TrackFlyArea != null && TrackFlyArea.StartPoint != null)
                    return TrackFlyArea.StartPoint;
                else
                    return null;
            }
        }

        /// <summary>
        /// Получить ограничивающую рамку
        /// </summary>
        /// <returns></returns>
        public override BoundingBox GetBoundingBox()
        {
            return TrackFlyArea.GetBoundingBox();
        }

        /// <summary>
        /// Проверяет, является ли область созданной
        /// </summary>
        /// <returns></returns>
        public override bool IsEmpty()
        {
            return TrackFlyArea.IsEmpty();
        }

        /// <summary>
        /// Проверяет, является ли область простой областью
        /// </summary>
        /// <returns></returns>
        public override bool IsSimple()
        {
            return TrackFlyArea.IsSimple();
        }
        #endregion
    }
}
