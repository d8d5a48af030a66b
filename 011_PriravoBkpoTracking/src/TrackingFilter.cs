namespace Priravo.Bkpo.Tracking
{
    using Data.Galretia.Model.Old;

    using Data.Gis.Model;
    using Data.Gis.Model.BaseObject;

    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Предоставляет методы для обработки списка координат, полученных с трекера.
    /// </summary>
    public class TrackingFilter
    {
        /// <summary>
        /// Последняя точка.
        /// </summary>
        private gpsPoint lastNaviPoint;
        
        /// <summary>
        /// Последняя валидная точка.
        /// </summary>
        private gpsPoint lastFixedPoint;

        /// <summary>
        /// Список точек.
        /// </summary>
        private List<gpsPoint> notFixedPoints;

        /// <summary>
        /// Минимальное значение расстояния между точками в метрах.
        /// </summary>
        public double MinFixDistance { get; set; }

        /// <summary>
        /// Maximum distance in metres after which a point is kept regardless of bending.
        /// </summary>
        public double MaxFixDistance { get; set; }

        /// <summary>
        /// Инициализирует новый экземпляр класса TrackingFilter.
        /// </summary>
        public TrackingFilter()
        {
            this.notFixedPoints = new List<gpsPoint>();
            this.MinFixDistance = 10;
            this.MaxFixDistance = 4000;
        }

        /// <summary>
        /// Отбраковывает список точек.
        /// </summary>
        /// <param name="points">Список точек.</param>
        public List<gpsPoint> FilterPoints(IEnumerable<gpsPoint> points)
        {
            // State is reset so one instance can filter several tracks in turn.
            lastNaviPoint = null;
            lastFixedPoint = null;
            notFixedPoints.Clear();

            List<gpsPoint> result = new List<gpsPoint>();
            
            // Points are processed in time order, and the final-point check below uses the same
            // sorted list, so the appended point is the latest one.
            List<gpsPoint> sortedPoints = points.OrderBy(x=>x.dDate).ToList();
            foreach (gpsPoint pnt in sortedPoints)
            {
                gpsPoint filteredPoint = FilterPoint(pnt);
                if (filteredPoint != null)
                {
                    result.Add(filteredPoint);
                }
            }

            // добавляем последнюю точку
            if (sortedPoints.Any() && !result.Contains(sortedPoints.Last()))
            {
                // Contains compares references here unless gpsPoint overrides Equals.
                result.Add(sortedPoints.Last());
            }

            return result;
        }

        /// <summary>
        /// Отбраковывает точку.
        /// </summary>
        /// <param name="pnt">Обрабатываемая точка.</param>
        private gpsPoint FilterPoint(gpsPoint pnt)
        {
            if (lastFixedPoint == null)
            {
                // The first point is always kept and becomes the anchor.
                return FixPoint(pnt);
            }

            // nLat and nLon are read with .Value, so every point reaching here must carry both
            // coordinates or an exception is thrown.
            double distOfLast = GeoMath.Distance2(lastFixedPoint.nLat.Value, lastFixedPoint.nLon.Value, pnt.nLat.Value, pnt.nLon.Value);
            // если текущая точка ближе к предыдущей, чем заложенное минимальное расстояние - пропускаем
            if (distOfLast < MinFixDistance)
            {
                return NotFixPoint(pnt);
            }

            // One height per unfixed point, measured against the line from the anchor to the
            // current point. With 10 m as the minimum, a skipped point lying 15 m off that line
            // counts as a bend.
            double[] heights = GetHeights(pnt);

            // проверяем, есть ли среди предыдущих не зафиксированных точек, точки по высоте превышающие минимальное расстояние
            if (heights.Length > 0 && heights.Max() > MinFixDistance)
            {
                        // фиксируем последнюю пришедшую точку и текущую,
                        // с нее и начинаем обрабатывать пришедшие точки 
                        return FixPoint(lastNaviPoint, pnt);
            }

            // Если превысили максимальное значение, фиксируем точку
            if (distOfLast > MaxFixDistance)
            {
                // Reached only when no skipped point deviates enough; a long straight jump is
                // still kept so segments never span more than MaxFixDistance.
                return FixPoint(pnt);
            }

            // Не фиксируем
            return NotFixPoint(pnt);
        }

        /// <summary>
        /// Определяет высоты треугольников, образованных каждой не зафиксированной точкой, последней зафиксированной точкой и обрабатываемой.
        /// </summary>
        /// <param name="lastPoint">Обрабатываемая точка.</param>
        private double[] GetHeights(gpsPoint lastPoint)
        {
            return notFixedPoints
                .Select
                    (
                        x => GeoMath.GetHeightTriangle
                            (
                                new GPSPoint(x.nLat.Value, x.nLon.Value), 
                                new GPSPoint(lastFixedPoint.nLat.Value, lastFixedPoint.nLon.Value),
                                new GPSPoint(lastPoint.nLat.Value, lastPoint.nLon.Value)
                            )
                    )
                .ToArray(); 
        }

        /// <summary>
        /// Помечает точку как не сохраненную.
        /// </summary>
        /// <param name="pnt">Помечаемая точка.</param>
        /// <returns>null.</returns>
        private gpsPoint NotFixPoint(gpsPoint pnt)
        {
            // Remembers the most recent skipped point so a bend can fix it together with the
            // current one.
            lastNaviPoint = pnt;
            notFixedPoints.Add(pnt);
            return null;
        }

        /// <summary>
        /// Помечает точки как сохраненные.
        /// </summary>
        /// <param name="pnt">Сохраняемые точки.</param>
        /// <returns>Сохраняемая точка.</returns> 
        private gpsPoint FixPoint(params gpsPoint[] pnt)
        {
            DateTime minDate = pnt.Min(x => x.dDate);
            // Unfixed points dated at or before the new anchor are dropped: they lie behind it and
            // must not count in later height checks.
            List<gpsPoint> previosCorrects = notFixedPoints.Where(x=>x.dDate<=minDate).ToList();
            if(previosCorrects.Count==notFixedPoints.Count)
            {
                notFixedPoints.Clear();
            }
            else
            {
                previosCorrects.ForEach(x=>notFixedPoints.Remove(x));
            }

            // Of the points fixed together, the earliest becomes the new anchor; the later one
            // (the current point) goes back into the unfixed list, so the next distance and height
            // checks start from the earlier point.
            lastFixedPoint = pnt.First(x => x.dDate == minDate);
            lastNaviPoint = pnt.Last();
            notFixedPoints.AddRange(pnt.Where(x => x != lastFixedPoint));
            return lastFixedPoint;
        }
    }
}
