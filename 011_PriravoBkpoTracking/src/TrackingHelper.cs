using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Priravo.Bkpo.Tracking.Bpla;
using Priravo.Common.Model;
using Data.Galretia.Model.Old;
using Torsalin.Common.Data;
using Torsalin.Common.Extensions;
using Torsalin.Common.Logging;
using Torsalin.Exceptions;
using Torsalin.ReferenceCollector;
using Torsalin.Server.Services.Context;

namespace Priravo.Bkpo.Tracking
{
	/// <summary>
	/// Помощник по управлению навигационными данными.
	/// </summary>
	internal class TrackingHelper
	{
		/// <summary>
		/// Конструктор.
		/// </summary>
		public TrackingHelper()
		{
			log = new Logger(GetType().Name);
		}

		/// <summary>
		/// Минут между новыми полетами.
		/// </summary>
		public TimeSpan MinuteBetweenNewTracking { get; set; }

		/// <summary>
		/// Анализировать трек на необходимость закрытия.
		/// </summary>
		/// <param name="tracking">Трек для анализа.</param>
		/// <param name="badTrackingName">Имя метастроки трека с неполными навигационными данными.
		/// Если null - входной навигационный трек будет обрабатываться.</param>
		/// <returns>Трек для завершения. null - если данный трек закрывать не нужно.</returns>
		public TrackingUnit AnalyzeTrackingToClose(BKPOFlight tracking, string badTrackingName = null)
		{
			TrackingUnit navigation = null;
			var withoutEndPoint = false;

			try
			{
				using (var ctx = RC.Get<IEfContextFactory>(typeof(YasenOldEntities).FullName).GetContext<YasenOldEntities>())
				{
					// A non-empty name means the flight id is read from a C_SystemValues row
					// rather than from the tracking argument.
					if (!string.IsNullOrEmpty(badTrackingName)) // освобождение enterprise и bpla
					{
						var bkpoLastTracking = ctx.C_SystemValues.FirstOrDefault(x => x.Name == badTrackingName);
						if (bkpoLastTracking != null && !string.IsNullOrEmpty(bkpoLastTracking.Value))
						{
							// Any other name leaves navigation null, and it is dereferenced below.
							if (badTrackingName == "BKPOLastFlight") // enterpise BKPO
							{
								navigation = new TrackingUnit(NavigationSourceType.Enterprise);
							}
							else if (badTrackingName == "BPLALastFlight") // enterprise BPLA
							{
								navigation = new TrackingUnit(NavigationSourceType.bpla);
							}

							var blastFlight = ctx.BKPOFlight.Include("gpsEvent").Include("gpsEvent1").FirstOrDefault(fl => fl.id == bkpoLastTracking.Value);
							if (blastFlight != null && IsStarted(blastFlight) && !IsStopped(blastFlight))
							{
								navigation.Track = blastFlight;
								navigation.AddPoint(GetTrackingPoints(blastFlight.id, true));
								var lastPnt = GetLastFligtPoint(navigation.Points, MinuteBetweenNewTracking);

								gpsEvent lastEvt = null;
								if (navigation.Points.Any())
								{
									// Only the latest RouteStop event, in point-time order, counts
									// as the recorded end of the flight.
									lastEvt = navigation.Points.OrderBy(x => x.dDate)
										// есть ли события
										.Where(p => p.gpsEvent != null && p.gpsEvent.Count > 0)
										.SelectMany(p => p.gpsEvent, (p, e) => new {p, e})
										.Where(a => a.e.cSensorGraphId.Trim() == "RouteStop")
										.Select(a => a.e)
										.LastOrDefault();
									if (lastEvt == null)
									{
										// If the last flight point is newer than
										// MinuteBetweenNewTracking, the flight is taken as still
										// in the air and stays open.
										if (DateTime.Now.Subtract(lastPnt.dDate) < MinuteBetweenNewTracking)
										{
											if (IsStarted(blastFlight) && !IsStopped(blastFlight))
											{
												withoutEndPoint = true;
											}
										}
									}
								}
								else
								{
									// A flight with no points is still treated as in progress if
									// it is dated today.
									if (blastFlight.dDate.HasValue)
									{
										if (blastFlight.dDate.Value.Year == DateTime.Now.Year)
										{
											if (blastFlight.dDate.Value.Month == DateTime.Now.Month)
											{
												if (blastFlight.dDate.Value.Day == DateTime.Now.Day)
												{
													withoutEndPoint = true;
												}
											}
										}
									}
								}

								if (withoutEndPoint)
								{
									navigation.Track = blastFlight;
								}

								if (lastPnt != null && IsStarted(blastFlight))
								{
									if (lastEvt == null)
									{
										// With no RouteStop found, a synthetic UnExpDown event is
										// put on the last flight point to act as its end.
										lastEvt = ctx.gpsEvent.CreateObject();
										lastEvt.id = cGuid.Guid();
										lastEvt.cGpsPointId = lastPnt.id;
										lastEvt.cSensorGraphId = "UnExpDown";
										lastEvt.nType = (byte) EventLevel.Important;
										lastEvt.TextValue = "";
										ctx.gpsEvent.AddObject(lastEvt);
									}

									// если найдена незаконченная запись, тогда нужно просто создать событие withoutEndPoint == true
									// IsStopped - уже закрыт withoutEndPoint == false
									// событие UnExpDown не попадает в условие
									if (!withoutEndPoint && !IsStopped(blastFlight))
									{
										// An existing RouteStop is already stored, so only its id
										// is linked. A new UnExpDown is attached through the
										// navigation property so SaveChanges inserts it with the
										// flight.
										if (lastEvt.cSensorGraphId.Trim() == "RouteStop")
										{
											blastFlight.id_evend = lastEvt.id;
										}
										else
										{
											blastFlight.gpsEvent1 = lastEvt;
										}

										// обнуляем метастроку, что бы без задержек с остальных машин перехватывали контроль
										bkpoLastTracking.Value = "";

										var abonent = GetAbonent(navigation.AbonentId);

										var queueHandler = RC.Get<ITrackingSendQueue>();
										var trMan = RC.Get<TrackingManager>();

										if (abonent != null && queueHandler != null && trMan != null
										    && trMan.AutoSendNavigation)
										{
											// int.Parse throws if cVip is not numeric; the outer
											// catch wraps that into TorsalinException.
											queueHandler.SendFlight(int.Parse(abonent.cVip), blastFlight, false, null);
										}

										// ВАЖНО!: НЕ ЗАБЫВАЕМ ОБНУЛЯТЬ navigation!!!!!!!!!!!!
										navigation = null;
									}

									// сохраняем изменения
									ctx.SaveChanges();
									// Here the flight stays open. The returned unit gets the
									// UnExpDown event on its last point, but the flight's end id
									// is not set.
									if (withoutEndPoint)
									{
										navigation.AddEventToPoint(lastPnt, lastEvt);
									}
								}
							}
							else
							{
								// в любом случае если это трек из метастрок обнуляем её
								bkpoLastTracking.Value = "";
								ctx.SaveChanges();
							}
						}
					}
					else //обработка
					{
						// This branch always returns null. An open flight is closed with UnExpDown
						// and queued for sending, but it is never resumed.
						var blastFlight = ctx.BKPOFlight.Include("gpsEvent").Include("gpsEvent1").FirstOrDefault(fl => fl.id == tracking.id);
						if (IsStarted(tracking) && !IsStopped(tracking))
						{
							navigation = new TrackingUnit(NavigationSourceType.Enterprise) { Track = blastFlight };
							navigation.AddPoint(GetTrackingPoints(blastFlight.id, true));
							var lastPnt = GetLastFligtPoint(navigation.Points, MinuteBetweenNewTracking);
							var lastEvt = new gpsEvent()
							{
								id = cGuid.Guid(),
								cGpsPointId = lastPnt.id,
								cSensorGraphId = "UnExpDown",
								nType = (byte)EventLevel.Important,
								TextValue = ""
							};
							blastFlight.gpsEvent1 = lastEvt;
							ctx.SaveChanges();

							var abonent = GetAbonent(navigation.AbonentId);

							var queueHandler = RC.Get<ITrackingSendQueue>();
							var trMan = RC.Get<TrackingManager>();

							if (abonent != null && queueHandler != null && trMan != null
								&& trMan.AutoSendNavigation)
							{
								queueHandler.SendFlight(int.Parse(abonent.cVip), blastFlight, false, null);
							}
						}

						// ВАЖНО! В любом случае этот трек нужно закрыть
						navigation = null;
					}
				}
			}
			catch (TorsalinException)
			{
				// A TorsalinException passes through unchanged; any other exception is logged and
				// wrapped.
				throw;
			}
			catch (Exception e)
			{
				log.Error(e);
				throw new TorsalinException("Ошибка при попытке восстановления незавершенного трека.", e);
			}
			return navigation;
		}

		/// <summary>
		/// Удалить все плохие waypoint.
		/// </summary>
		public void DeleteAllBadPoints()
		{
			try
			{
				using (var ctx = RC.Get<IEfContextFactory>(typeof(YasenOldEntities).FullName).GetContext<YasenOldEntities>())
				{
					var count = ctx.ExecuteStoreCommand(@"
DECLARE @Count int
SET @Count = 0

IF (SELECT TOP 1 1 FROM gpsPoint WHERE nLat<0 or nLon<0 or nlat>=90 or nLon>=180) = 1
	BEGIN
		BEGIN	TRY
			BEGIN TRANSACTION
				BEGIN
					--удаляем существующее ограничение
					IF  EXISTS (SELECT * FROM sys.foreign_keys WHERE object_id = OBJECT_ID(N'[dbo].[FK_GPSEVENT_REFGPSPOI_GPSPOINT]') AND parent_object_id = OBJECT_ID(N'[dbo].[gpsEvent]'))
						ALTER TABLE [dbo].[gpsEvent] DROP CONSTRAINT [FK_GPSEVENT_REFGPSPOI_GPSPOINT]
						--применяем то же ограничение, но с каскадным удалением
						ALTER TABLE [dbo].[gpsEvent]  WITH CHECK ADD  CONSTRAINT [FK_GPSEVENT_REFGPSPOI_GPSPOINT] FOREIGN KEY([cGpsPointId])
						REFERENCES [dbo].[gpsPoint] ([id]) ON DELETE CASCADE

						ALTER TABLE [dbo].[gpsEvent] CHECK CONSTRAINT [FK_GPSEVENT_REFGPSPOI_GPSPOINT]
						--удаляем записи согласно критерия
						DELETE FROM gpsPoint WHERE nLat<0 or nLon<0 or nlat>=90 or nLon>=180
						SET @Count = @@ROWCOUNT
						--возвращаем родное ограничение
						IF  EXISTS (SELECT * FROM sys.foreign_keys WHERE object_id = OBJECT_ID(N'[dbo].[FK_GPSEVENT_REFGPSPOI_GPSPOINT]') AND parent_object_id = OBJECT_ID(N'[dbo].[gpsEvent]'))
								ALTER TABLE [dbo].[gpsEvent] DROP CONSTRAINT [FK_GPSEVENT_REFGPSPOI_GPSPOINT]

						ALTER TABLE [dbo].[gpsEvent]  WITH CHECK ADD  CONSTRAINT [FK_GPSEVENT_REFGPSPOI_GPSPOINT] FOREIGN KEY([cGpsPointId])
						REFERENCES [dbo].[gpsPoint] ([id])

						ALTER TABLE [dbo].[gpsEvent] CHECK CONSTRAINT [FK_GPSEVENT_REFGPSPOI_GPSPOINT]
				END
			COMMIT TRANSACTION
		END	TRY
	
		BEGIN CATCH
			BEGIN
				ROLLBACK TRAN	
			END
		END CATCH
	END
--вернём кол-во удалённых строк
SELECT @Count");
					if (count > 0)
					{
						log.Info(string.Format("Из БД удалены {0} точек, у которых широта меньше 0 или превышает 90 гр, " +
									      "долгота меньше 0 или превышает 180 гр.", count));
					}
				}
			}
			catch (TorsalinException)
			{
			}
			catch (Exception e)
			{
				log.Error(e);
			}
		}

		/// <summary>
		/// Получить последнюю точку полета.
		/// </summary>
		/// <param name="points">Точки навигационного трека.</param>
		/// <param name="checkInterval">Пауза для определения.</param>
		/// <returns></returns>
		private gpsPoint GetLastFligtPoint(IEnumerable<gpsPoint> points, TimeSpan checkInterval)
		{
			if (points == null)
			{
				throw CreateAndLogIE("'points'==null");
			}
			if (!points.Any())
			{
				return null;
			}
			var firstPnt = points.First();
			// Only points from the calendar day of the first point are considered, so a track that
			// runs past midnight is cut at the day boundary.
			var todayPoints = points.Where(p => p.dDate.Date == firstPnt.dDate.Date).ToList();
			var lastTodayPnt = todayPoints.Last();
			if (todayPoints.Count > 1)
			{
				// Returns the point just before the first gap longer than checkInterval; with no
				// such gap it returns the last point of that day. For example, with points at
				// 10:00, 10:05 and 10:40 and a 30-minute interval, the 35-minute gap after 10:05
				// makes 10:05 the last point.
				for (int i = 0; i < todayPoints.Count - 1; i++)
				{
					if (todayPoints[i].dDate.Subtract(todayPoints[i + 1].dDate).Negate() > checkInterval)
					{
						lastTodayPnt = todayPoints[i];
						break;
					}
				}
			}
			return lastTodayPnt;
		}

		/// <summary>
		/// Трек начат.
		/// </summary>
		/// <param name="tracking"></param>
		/// <returns></returns>
		public bool IsStarted(BKPOFlight tracking)
		{
			return !string.IsNullOrEmpty(tracking.id_evbegin);
		}

		/// <summary>
		/// Трек завершен.
		/// </summary>
		/// <param name="tracking"></param>
		/// <returns></returns>
		public bool IsStopped(BKPOFlight tracking)
		{
			// Stopped requires started, so a flight with only an end id counts as neither.
			return IsStarted(tracking) && !string.IsNullOrEmpty(tracking.id_evend);
		}

		/// <summary>
		/// Можно ли создать точку окончания полета.
		/// </summary>
		/// <param name="ev">Событие получено сервером и обработано диспетчером.</param>
		/// <param name="tracking">Трек, для которого нужно создать событие
		/// ВНИМАНИЕ!!!: У TrackingUnit также нужно заполнить свойство Track.</param>
		/// <returns></returns>
		public bool CanCreateEvent(gpsEvent ev, TrackingUnit tracking)
		{
			try
			{
				if (ev == null)
				{
					throw CreateAndLogIE("ev=null");
				}
				if (tracking == null)
				{
					throw CreateAndLogIE("tracking=null");
				}
				// Without a track or a current reliable point, only RouteStart or AutoStart events
				// are accepted; all others throw.
				if (tracking.Track == null || tracking.LastGpsPoint == null)
				{
					//проверку на метки миссии сразу пропускаем, т.к. выше одна начала и одна окончания уже была
					if (ev.cSensorGraphId.Trim() == "RouteStart" || ev.cSensorGraphId.Trim() == "AutoStart")
					{
						return true;
					}
					throw CreateAndLogIE("Ошибка создания события '{0}'. Нет ни одной текущей достоверной координаты."
						.f(ev.cSensorGraphId));
				}
				// только если трек не закончен в бд
				if (IsStarted(tracking.Track) && !IsStopped(tracking.Track))
				{
					// если новое событие - запись контуров, тогда проверяем последнее событие в точках, которые содержат события
					if (ev.cSensorGraphId == "AreaStart" || ev.cSensorGraphId == "AreaStop")
					{
						var lastEvt = tracking.Points.OrderBy(pnt => pnt.dDate).ToList()
											// есть ли события
											.Where(pnt => pnt.gpsEvent.Any())
											.SelectMany(pnt => pnt.gpsEvent, (pnt, ev1) => new { pnt, ev1 })
											.Where(a => a.ev1.cSensorGraphId.Trim() == "AreaStart"
												|| a.ev1.cSensorGraphId.Trim() == "AreaStop")
											.Select(a => a.ev1)
											.ToList();

						// еще ни разу не начинали записывать контур
						if (lastEvt.Count == 0 && ev.cSensorGraphId.Trim() == "AreaStart")
						{
							return true;
						}

						// нельзя закончить запись контура. не начиналась запись вообще
						if (lastEvt.Count == 0 && ev.cSensorGraphId.Trim() == "AreaStop")
						{
							throw CreateAndLogIE("Нельзя создать событие окончания записи контура, т.к. запись контура не начиналась.");
						}

						// запись контура начата. можно её закончить
						if (lastEvt.Last().cSensorGraphId.Trim() == "AreaStart" && ev.cSensorGraphId.Trim() == "AreaStop")
						{
							return true;
						}

						// нельзя начать запись - уже начата
						if (lastEvt.Last().cSensorGraphId.Trim() == "AreaStart" && ev.cSensorGraphId.Trim() == "AreaStart")
						{
							throw CreateAndLogIE("Нельзя создать событие начала записи контура, т.к. запись контура уже начата.");
						}

						// нельзя закончить запись - она уже закончена
						if (lastEvt.Last().cSensorGraphId.Trim() == "AreaStop" && ev.cSensorGraphId.Trim() == "AreaStop")
						{
							throw CreateAndLogIE("Нельзя создать событие окончания записи контура, т.к. запись контура не начиналась.");
						}
					}
					// не нужно читать из таблицы событий, нас вполне устраивает тот список,
					// который находится в начально установленном Navigation
					return true;
				}
				return false;
			}
			catch (TorsalinException)
			{
				throw;
			}
			catch (Exception e)
			{
				log.Error(e);
				throw new TorsalinException("Ошибка проверки возможности создания события.", e);
			}
		}

		/// <summary>
		/// Есть ли не закрытый контур в навигационном треке.
		/// </summary>
		/// <param name="points">Точки трека.</param>
		/// <returns></returns>
		public bool HaveUnclosedArea(IEnumerable<gpsPoint> points)
		{
			try
			{
				if (points == null)
				{
					throw CreateAndLogIE("points=null");
				}
				
				// An empty track has no area, so false is returned rather than throwing.
				if (!points.Any())
				{
					return false;
				}

				// An area is unclosed only when the last area event in time order is AreaStart.
				var lastEvt = points.OrderBy(pnt => pnt.dDate).ToList()
									// есть ли события
									.Where(pnt => pnt.gpsEvent.Any())
									.SelectMany(pnt => pnt.gpsEvent, (pnt, ev1) => new { pnt, ev1 })
									.Where(a => a.ev1.cSensorGraphId.Trim() == "AreaStart"
										|| a.ev1.cSensorGraphId.Trim() == "AreaStop")
									.Select(a => a.ev1)
									.ToList();

				if (lastEvt.Count > 0 && lastEvt.Last().cSensorGraphId.Trim() == "AreaStart")
				{
					return true;
				}

				return false;
			}
			catch (TorsalinException)
			{
				throw;
			}
			catch (Exception e)
			{
				log.Error(e);
				throw new TorsalinException("Ошибка проверки на наличие незавершенных контуров.", e);
			}
		}

		/// <summary>
		/// Получить точки трека с включенными событиями
		/// </summary>
		/// <param name="trackingId">Id трека.</param>
		/// <param name="withEvents">Загружать ли события.</param>
		/// <returns></returns>
		public IEnumerable<gpsPoint> GetTrackingPoints(string trackingId, bool withEvents)
		{
			try
			{
				using (var ctx = RC.Get<IEfContextFactory>(typeof(YasenOldEntities).FullName).GetContext<YasenOldEntities>())
				{
					// An open flight (id_evend is null) takes every point of the same subscriber
					// from the start point up to midnight after the start day. DATEADD/DATEDIFF
					// truncates to day start, so a start at 14:30 gives a window ending at 00:00
					// of the next day. A closed flight takes points between its start and end
					// points.
					var navpnts = ctx.ExecuteStoreQuery<gpsPoint>(@"select t.id, t.nLat , t.nLon , t.nAlt , t.dDate, t.nDirection, t.nSpeed, t.cAbonentID, t.dEdit, t.lGpsAct, t.Mileage,  t.nGpsSat, t.nVoltAccum, t.nVoltBort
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
							where f.id={0} and f.id_evend is null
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
							where f.id={0}
							) t
					  order by t.dDate", trackingId).ToList();
					if (withEvents)
					{
						var evts = GetTrackingEvents(trackingId);
						foreach (var pnt in navpnts)
						{
							// Events are matched to points by cGpsPointId. A point with no events
							// keeps an empty collection.
							evts.Where(e => e.cGpsPointId == pnt.id).ToList().ForEach(e => pnt.gpsEvent.Add(e));
						}
					}
					return navpnts;
				}
			}
			catch (TorsalinException)
			{
				throw;
			}
			catch (Exception e)
			{
				log.Error(e);
				throw new TorsalinException("Ошибка при получении точек для трека с id='{0}'."
					.f(trackingId), e);
			}
		}

		/// <summary>
		/// Получить абонента по id.
		/// </summary>
		/// <param name="abonentId">Id абонента.</param>
		/// <returns></returns>
		public C_Abonent GetAbonent(string abonentId)
		{
			try
			{
				// The cache lives as long as this helper and is never refreshed. Only subscribers
				// that are found are cached, so a missing id queries the database on every call.
				if (abonentCache == null)
				{
					abonentCache = new List<C_Abonent>();
				}
				var abonent = abonentCache.FirstOrDefault(a => a.id == abonentId);
				if (abonent == null)
				{
					using (var ctx = RC.Get<IEfContextFactory>(typeof(YasenOldEntities).FullName).GetContext<YasenOldEntities>())
					{
						abonent = ctx.C_Abonent.FirstOrDefault(x => x.id == abonentId);
						if (abonent != null)
						{
							abonentCache.Add(abonent);
						}
					}
				}
				return abonent;
			}
			catch (TorsalinException)
			{
				throw;
			}
			catch (Exception e)
			{
				log.Error(e);
				throw new TorsalinException("Ошибка при получении абонента с id='{0}'.".f(abonentId), e);
			}
		}

		/// <summary>
		/// Получить абонента по его порядковому номеру
		/// </summary>
		/// <param name="abonentNumber">Порядковый номер абонента.</param>
		/// <returns></returns>
		public C_Abonent GetAbonent(int abonentNumber)
		{
			try
			{
				if (abonentCache == null)
				{
					abonentCache = new List<C_Abonent>();
				}
				// The number is padded to five digits to match cVip, for example 42 becomes
				// "00042".
				var abNstr = abonentNumber.ToString("00000");
				var abonent = abonentCache.FirstOrDefault(a => a.cVip == abNstr);
				if (abonent == null)
				{
					using (var ctx = RC.Get<IEfContextFactory>(typeof(YasenOldEntities).FullName).GetContext<YasenOldEntities>())
					{
						abonent = ctx.C_Abonent.FirstOrDefault(x => x.cVip == abNstr);
						if (abonent != null)
						{
							abonentCache.Add(abonent);
						}
					}
				}
				return abonent;
			}
			catch (TorsalinException)
			{
				throw;
			}
			catch (Exception e)
			{
				log.Error(e);
				throw new TorsalinException("Ошибка при получении абонента с id='{0}'.".f(abonentNumber), e);
			}
		}

		/// <summary>
		/// Получить все события трека.
		/// </summary>
		/// <param name="trackingId">Id трека.</param>
		/// <returns></returns>
		public IEnumerable<gpsEvent> GetTrackingEvents(string trackingId)
		{
			try
			{
				using (var ctx = RC.Get<IEfContextFactory>(typeof(YasenOldEntities).FullName).GetContext<YasenOldEntities>())
				{
					// Uses the same time windows as GetTrackingPoints, so the events line up with
					// the loaded points.
					var evts = ctx.ExecuteStoreQuery<gpsEvent>(@"select t.id, t.cGpsPointId , t.nType, t.cSensorGraphId , t.nValue, t.TextValue, t.IdGpsGRE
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
							where f.id={0} and f.id_evend is null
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
							where f.id={0}
							) t
						order by t.dDate", trackingId);
					return evts.ToList();
				}
			}
			catch (TorsalinException)
			{
				throw;
			}
			catch (Exception e)
			{
				log.Error(e);
				throw new TorsalinException("Ошибка при получении событий для трека с id='{0}'.".f(trackingId), e);
			}
		}

		/// <summary>
		/// Get BKPOFlight by Id.
		/// </summary>
		/// <param name="trackingId">Инентификатор трека.</param>
		/// <returns>Track.</returns>
		public BKPOFlight GetTrack(string trackingId)
		{
			try
			{
				using (var ctx = RC.Get<IEfContextFactory>(typeof(YasenOldEntities).FullName).GetContext<YasenOldEntities>())
				{
					return ctx.BKPOFlight.FirstOrDefault(fl => fl.id == trackingId);
				}
			}
			catch (TorsalinException)
			{
				throw;
			}
			catch (Exception e)
			{
				log.Error(e);
				throw new TorsalinException("Ошибка при получении трека с id='{0}'.".f(trackingId), e);
			}
		}

		/// <summary>
		/// Получить объекты контуров.
		/// </summary>
		/// <param name="pnts">Точки трека.</param>
		public IList<IEnumerable<gpsPoint>> GetAreas(IEnumerable<gpsPoint> pnts)
		{
			try
			{
				IList<IEnumerable<gpsPoint>> list = new List<IEnumerable<gpsPoint>>();
				// получить список событий записи и окончания контуров
				var ev = pnts.OrderBy(x => x.dDate).Where(p => p.gpsEvent != null && p.gpsEvent.Count > 0)
					.SelectMany(p => p.gpsEvent, (p, e) => new { p, e })
					.Where(a => a.e.cSensorGraphId.Trim() == "AreaStart".Trim()
							|| a.e.cSensorGraphId.Trim() == "AreaStop".Trim())
					.Select(a => a.e);
				// обнуляем, что бы не создавать новые переменные
				gpsEvent evStart = null;
				gpsEvent evStop = null;

				foreach (var eV in ev.ToList())
				{
					// Each start/stop pair becomes one area, and both markers are reset after it.
					// A later start replaces an earlier start that has no stop yet.
					if (eV.cSensorGraphId.Trim() == "AreaStart".Trim())
					{
						evStart = eV;
					}
					if (eV.cSensorGraphId.Trim() == "AreaStop".Trim())
					{
						evStop = eV;
					}
					if (evStart != null && evStop != null)
					{
						// The event's gpsPoint must be loaded, because its dDate bounds the area.
						var ptArea = pnts.OrderBy(x => x.dDate).Where(pt => pt.dDate >= evStart.gpsPoint.dDate
														&& pt.dDate <= evStop.gpsPoint.dDate);
						list.Add(ptArea.ToList());
						// заодно и обнуляем
						evStart = null;
						evStop = null;
					}
				}
				return list;
			}
			catch (TorsalinException)
			{
				throw;
			}
			catch (Exception e)
			{
				log.Error(e);
				throw new TorsalinException("Ошибка создании списка контуров.");
			}
		}

		/// <summary>
		/// Получить последнюю незакрытую область в треке.
		/// </summary>
		/// <param name="tr">Навигационный трек.</param>
		/// <param name="stopDate">Дата окончания.</param>
		/// <returns></returns>
		public IEnumerable<gpsPoint> GetLastAreaPointsInTrack(TrackingUnit tr, DateTime stopDate)
		{
			var pnts = tr.Points.OrderBy(p => p.dDate);
			// Last throws InvalidOperationException when the track has no AreaStart event. Points
			// are taken from the latest AreaStart up to stopDate inclusive.
			var lastEvStart = pnts.Where(p => p.gpsEvent != null && p.gpsEvent.Count > 0)
								.SelectMany(p => p.gpsEvent, (p, e) => new { p, e })
								.Where(a => a.e.cSensorGraphId.Trim() == "AreaStart")
								.Select(a => a.e).Last();

			return pnts.Where(ppp => ppp.dDate >= lastEvStart.gpsPoint.dDate
									 && ppp.dDate <= stopDate);
		}

		/// <summary>
		/// Получить исключение с записью в лог.
		/// </summary>
		/// <param name="message">Сообщение.</param>
		/// <returns></returns>
		public TorsalinException CreateAndLogIE(string message)
		{
			// The message is logged here when the exception is created, so callers should not log
			// it again.
			log.Error(message);
			return new TorsalinException(message);
		}

		/// <summary>
		/// Является ли БПЛА абонентом из таблицы постоянных БПЛА абонентов в UAV.db.
		/// </summary>
		/// <param name="abonentId">Id абонента.</param>
		/// <returns></returns>
		public bool IsBplaAbonent(string abonentId)
		{
			var bplaMan = RC.Get<BplaManager>();
			// Returns false when no BplaManager is registered.
			return bplaMan != null && bplaMan.GetBplaAbonents().Any(x => x.id == abonentId);
		}

		/// <summary>
		/// Является ли БПЛА абонентом из таблицы постоянных БПЛА абонентов в UAV.db.
		/// </summary>
		/// <param name="abonentNumber">ПОрядковый номер абонента.</param>
		/// <returns></returns>
		public bool IsBplaAbonent(int abonentNumber)
		{
			var bplaMan = RC.Get<BplaManager>();
			// Same five-digit padding as GetAbonent(int).
			var abNstr = abonentNumber.ToString("00000");
			return bplaMan != null && bplaMan.GetBplaAbonents().Any(x => x.cVip == abNstr);
		}

		/// <summary>
		/// Логгер.
		/// </summary>
		private Logger log;

		/// <summary>
		/// Кэш абонентов.
		/// </summary>
		private List<C_Abonent> abonentCache;
	}
}
