/*
 * SQL text templates for reading GPS points and events. The {0}, {1} and {2} placeholders sit
 * inside quotes and are filled by string formatting before the text runs. For a flight, the window
 * covers points of the begin event's abonent from the begin point's time up to the end point's
 * time, or up to midnight after the begin day while no end event exists.
 */
using System;

namespace Data.Gis.Services.Helpers
{
    public class GpsPointSqlHelper
    {
        /// <summary>
        /// Returns events on the flight's points, ordered by point time; {0} is the flight id. Only
        /// one half of the union can match: the first needs id_evend to be null, and the second
        /// inner-joins the end event, so it needs id_evend set.
        /// </summary>
        public const String GpsEvents = @"select t.id, t.cGpsPointId , t.nType, t.cSensorGraphId , t.nValue, t.TextValue, t.IdGpsGRE
						from
						(
						SELECT  e.*, p.dDate
						FROM  BKPOFlight f
							INNER JOIN gpsEvent se on f.id_evbegin = se.id
							INNER JOIN gpsPoint sp on se.cGpsPointId = sp.id 		
							INNER JOIN gpsPoint p ON 
										p.cAbonentID = sp.cAbonentID 
										and p.dDate >= sp.dDate  
										and p.dDate <= DATEADD(dd, 0, DATEDIFF(dd, 0, dateadd(day,1, sp.dDate)))
							INNER JOIN gpsEvent e ON e.cGpsPointId = p.id 					
							left JOIN gpsLogicalEventType t on e.cSensorGraphId = t.id
							where f.id='{0}' and f.id_evend is null
						union all
						SELECT  e.*, p.dDate
						FROM  BKPOFlight f
							INNER JOIN gpsEvent se on f.id_evbegin = se.id
							INNER JOIN gpsEvent ee on f.id_evend = ee.id
							INNER JOIN gpsPoint sp on se.cGpsPointId = sp.id 
							INNER JOIN gpsPoint ep on ee.cGpsPointId = ep.id 
		
							INNER JOIN gpsPoint p ON 
										p.cAbonentID = sp.cAbonentID 
										and p.dDate >= sp.dDate  
										and p.dDate <= ep.dDate 
							INNER JOIN gpsEvent e ON e.cGpsPointId = p.id 					
							left JOIN gpsLogicalEventType t on e.cSensorGraphId = t.id
							where f.id='{0}'
							) t
						order by t.dDate";

        /// <summary>
        /// Returns the point columns for the same flight window as GpsEvents, ordered by time.
        /// </summary>
        public const String GpsPoints = @"select t.id, t.nLat , t.nLon , t.nAlt , t.dDate, t.nDirection, t.nSpeed, t.cAbonentID, t.dEdit, t.lGpsAct, t.Mileage,  t.nGpsSat, t.nVoltAccum, t.nVoltBort
					from
					(
					SELECT  p.*
					  FROM  BKPOFlight f
							INNER JOIN gpsEvent se on f.id_evbegin = se.id
							INNER JOIN gpsPoint sp on se.cGpsPointId = sp.id 		
							INNER JOIN gpsPoint p ON 
										p.cAbonentID = sp.cAbonentID 
										and p.dDate >= sp.dDate  
										and p.dDate <= DATEADD(dd, 0, DATEDIFF(dd, 0, dateadd(day,1, sp.dDate)))
							where f.id='{0}' and f.id_evend is null
					  union all
					  SELECT  p.*
					  FROM  BKPOFlight f
							INNER JOIN gpsEvent se on f.id_evbegin = se.id
							INNER JOIN gpsEvent ee on f.id_evend = ee.id
							INNER JOIN gpsPoint sp on se.cGpsPointId = sp.id 
							INNER JOIN gpsPoint ep on ee.cGpsPointId = ep.id 
							INNER JOIN gpsPoint p ON 
										p.cAbonentID = sp.cAbonentID 
										and p.dDate >= sp.dDate  
										and p.dDate <= ep.dDate 
							where f.id='{0}'
							) t
					  order by t.dDate";

        /// <summary>
        /// Covers only the closed-flight case and returns nothing while id_evend is null.
        /// </summary>
        public const string GpsPointsFullTrack = @"SELECT  p.*
					  FROM  BKPOFlight f
							INNER JOIN gpsEvent se on f.id_evbegin = se.id
							INNER JOIN gpsEvent ee on f.id_evend = ee.id
							INNER JOIN gpsPoint sp on se.cGpsPointId = sp.id 
							INNER JOIN gpsPoint ep on ee.cGpsPointId = ep.id 
							INNER JOIN gpsPoint p ON 
										p.cAbonentID = sp.cAbonentID 
										and p.dDate >= sp.dDate  
										and p.dDate <= ep.dDate 
							where f.id='{0}'
					  order by p.dDate";

        /// <summary>
        /// DATEDIFF(dd, 0, x) counts whole days from the base date and DATEADD adds them back,
        /// which drops the time of day; applied to the begin time plus one day, a start at 14:30
        /// gives a limit of midnight at the end of that day.
        /// </summary>
        public const string GpsPointsNotEndTrack = @"SELECT  p.*
					  FROM  BKPOFlight f
							INNER JOIN gpsEvent se on f.id_evbegin = se.id
							INNER JOIN gpsPoint sp on se.cGpsPointId = sp.id 		
							INNER JOIN gpsPoint p ON 
										p.cAbonentID = sp.cAbonentID 
										and p.dDate >= sp.dDate  
										and p.dDate <= DATEADD(dd, 0, DATEDIFF(dd, 0, dateadd(day,1, sp.dDate)))
							where f.id='{0}' and f.id_evend is null
					  order by p.dDate";

        /// <summary>
        /// Returns the last point of each calendar day for abonent {0} between {1} and {2}; points
        /// that share that latest time all come back. The join matches only on time, so the outer
        /// cAbonentID filter keeps other abonents out.
        /// </summary>
        public const String GpsLastAbonentPointOnDate = @"select a1.*
from gpsPoint a1
inner join
(
  select max(dDate) as max 
  from gpsPoint
  where cAbonentID ='{0}' and dDate>='{1}' and dDate<='{2}'  
  group by cast(dDate as date)
) a2
  on a1.dDate = a2.max
 where cAbonentID ='{0}'
 order by a1.dDate";

        /// <summary>
        /// Same per-day pick for every abonent, joined on both time and abonent and ordered by
        /// abonent, then time.
        /// </summary>
        public const String GpsLastAllAbonentsPointOnDate = @"select a1.*
from gpsPoint a1
inner join
(
  select max(dDate) as max, cAbonentID  as cabon
  from gpsPoint
  where  dDate>='{0}' and dDate<='{1}'  
  group by cast(dDate as date), cAbonentID
) a2
  on a1.dDate = a2.max and a1.cAbonentID = a2.cabon
  order by a1.cAbonentID, a1.dDate";


    }
}
