/*
 * Decides whether a GPS point is kept by comparing it with the last kept point, held in a static
 * property shared by all callers.
 */
using System;
using Data.Gis.Model.BaseObject;
using Data.Gis.Model;

namespace Data.Gis.Services.Filters
{
    public class GPSFilter
    {
        /// <summary>
        /// Updated only when a point is accepted, so a rejected point never becomes the reference.
        /// </summary>
        public static GPSPoint LastPoint { get; set; }

        public static Boolean CheckDropPoint(GPSPoint CurrentPoint, int MaxSpeed, int MinDistance, bool checkForReliability = false)
        {
            if (checkForReliability && !CurrentPoint.Reliability)
                return false;
			//данные кривые
			if (CurrentPoint.Latitude <= 0 || CurrentPoint.Longitude <= 0 || CurrentPoint.Latitude > 89.99999 || CurrentPoint.Longitude >179.99999)
			{
				// Only latitudes in (0, 89.99999] and longitudes in (0, 179.99999] pass.
				return false;
			}
            //Геометрический приход
            if (LastPoint == null || MinDistance <= 0)
            {
                LastPoint = CurrentPoint;
                return true;
            }
            else
            {
                bool res = true;
                var dist = GeoMath.Distance3(LastPoint, CurrentPoint);
                var time = CurrentPoint.DateTime - LastPoint.DateTime;

                if ((dist) < MinDistance)
                { //Минимальное расстояние которое считается не мусором
                    res = false;
                }
                //Мусорная составляющая скорости больше чем MaxSpeed
                if (res && (dist / time.TotalSeconds * 3.6) > MaxSpeed)
                {
                    res = false;
                }
                if (res) LastPoint = CurrentPoint;
                return res;
            }
        }
    }
}
