/*
 * Opens or reuses titled map windows and draws one of three things on them: a day's flight tracks,
 * fire records from two different tables for a day or a year, or a day's meteo readings. Each
 * public entry point looks up a map controller by title. When none exists, it calls CreateMapX and
 * takes the controller registered as CurrentMapX. It then queries YasenOldEntities, filtered by
 * SubjectCode or, for the NC branch type, by OkrugCode. Drawing is handed to IMapDrawer, whose
 * returned bounding boxes are joined so the map can be centred on everything drawn, and a count is
 * sent through IEntityMonitor. The two private Show helpers log unexpected errors and rethrow them
 * as UIException, which the entry points catch and show in a message box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using Data.Galretia.Model.Old;

using Torsalin.Common.Querying;
using Torsalin.ReferenceCollector;
using Torsalin.GisLogic;

using Priravo.Client.Model;
using Torsalin.Common.Notification;
//using Torsalin.UI.Core; // declared nowhere, nothing here uses it
using Torsalin.UI.Notification;
using Data.Gis.Model.BaseObject;
using Torsalin.Enums;
using System.Collections;
//using Torsalin.Events.Manager; // declared nowhere, nothing here uses it
using Data.Gis.Model.MapController;
using Data.Gis.Model.Utility;
using Data.Common.Model;
using Priravo.Client.Interfaces;
using Priravo.Common.Interfaces;
using Priravo.Common.Model;
using Data.Gis.Model.GeoObject.Geometries;
//using Torsalin.Common.Extention; // declared nowhere, nothing here uses it
using Priravo.Common.Model.Adjustments;

using Data.Gis.Model.Style;
using Priravo.Common.ViewModel;
using Torsalin.Exceptions;
//using Torsalin.Common.Model; // declared nowhere, nothing here uses it
using Torsalin.Interfaces.Environment;


namespace Priravo.Client.Logic
{
    /// <summary>
    /// Представляет класс содержащий функции 
    /// для отображения пожаров на карте
    /// </summary>
    public class GisQuickDataDrawer
    {
        #region Данные без отчета
        /// <summary>
        /// Отображение треков в навигационном режиме
        /// </summary>
        public void CreateMapXDayNavigation()
        {
            // The whole method runs inside try, so a failure while querying, asking the server or
            // drawing ends in a message box and does not reach the caller.
            try
            {
                Data.Gis.Model.MapController.IMapController mapController;
                // A window with this title is reused when present, so a second call draws onto the
                // same map instead of opening another one.
                mapController = RC.Get<IMapResolver>().GetMapControllerByTitle("Навигация за день");
                if (mapController == null)
                {
                    RC.Get<IMapResolver>().CreateMapX("Навигация за день");
                    // After CreateMapX the new controller is read back under the CurrentMapX key;
                    // if that gives null there is nothing to draw on and the method returns
                    // without any message.
                    mapController = RC.Get<Data.Gis.Model.MapController.IMapController>("CurrentMapX");
                    if (mapController == null)
                    {
                        return;
                    }
                    // Only a newly created controller is registered under NavigationMapX; a reused
                    // one keeps whatever registration it already had.
                    RC.Register<Data.Gis.Model.MapController.IMapController>(mapController, "NavigationMapX");
                }

                // The range is the current calendar day: called at 14:30, dateFrom is today's
                // 00:00 and dateTo tomorrow's 00:00. The flight query uses <=, so a flight dated
                // exactly at the next midnight is included too.
                DateTime dateFrom = DateTime.Now.Date;
                DateTime dateTo = dateFrom.AddDays(1);

                IClientContext data = RC.GetContext<YasenOldEntities>();
                var linqData = data.GetList<BKPOFlight>(m => m.Where(fl => fl.dDate >= dateFrom && fl.dDate <= dateTo));
                var listTrackingUnit = new List<TrackingUnit>();
                var mDrawer = RC.Get<IMapDrawer>();

                // A null list from GetList ends the method before any drawing or notification.
                if (linqData == null)
                {
                    return;
                }

                foreach (var bflight in linqData)
                {
                    // For each flight the server is sent "gettrackingunit" with the flight id
                    // converted by GetByteId. The reply is cast to a tuple, and only its first
                    // item, the list of gpsPoint, is used here.
                    var retVal = (Tuple<IList<gpsPoint>, String>)RC.Get<ClientTrackingMessageProcess>().SendMessageToServer("gettrackingunit", "", new object[] { "", Data.Gis.Model.Utility.Helpers.GetByteId(bflight.id), true });
                    TrackingUnit tUnit;
                    DrawAbonent dAb = null;
                    // The Abonent is found by the cAbonentID of the first point; a reply with no
                    // points leaves dAb null, and the flight is skipped below.
                    if (retVal.Item1.Any())
                    {
                        dAb = mDrawer.ParentAbonents.FirstOrDefault(x => x.Abonent.id == retVal.Item1.First().cAbonentID);
                    }
                    if (dAb != null)
                    {
                        tUnit = new TrackingUnit(retVal.Item1, dAb);
                        // A flight missing either its begin or its end event id is marked
                        // NotClosed; otherwise the unit keeps the status its constructor gave it.
                        if (string.IsNullOrEmpty(bflight.id_evbegin)
                            || string.IsNullOrEmpty(bflight.id_evend))
                            tUnit.Status = TrackStatus.NotClosed;
                    }
                    else
                    {
                        // Flights whose Abonent is not in mDrawer.ParentAbonents are logged and
                        // left out of the list, so they are neither drawn nor counted.
                        RC.Get<Torsalin.Interfaces.Logging.ILog>().Info(String.Format("Абонент с id='{0}' не ", retVal.Item1.Select(x => x.cAbonentID).FirstOrDefault()), true);
                        // абонент перед выполнением рейса был удален или 
                        // действительно отсутсвует на сервере
                        continue;
                    }

                    // The flight row is attached to the unit before the unit joins the list that
                    // the drawing loop below reads.
                    tUnit.BKPOTrack = bflight;

                    listTrackingUnit.Add(tUnit);
                }
                // maxbb starts empty and is joined with every drawn track and area, so it ends as
                // the box enclosing all of them.
                BoundingBox maxbb = BoundingBox.Empty; ;
                foreach (var tUnit in listTrackingUnit)
                {
                    // The Abonent is looked up again only to read its cVip value for the style
                    // manager; when none matches, vip stays an empty string.
                    var idab = tUnit.Points.First().cAbonentID;
                    var ab = mDrawer.ParentAbonents.FirstOrDefault(x => x.Abonent.id == idab);
                    string vip = "";
                    if (ab != null)
                    {
                        vip = ab.Abonent.cVip;
                    }
                    // Tracks with two or fewer points are neither drawn nor added to the box, yet
                    // they still count toward the total sent in the notification below.
                    if (tUnit.Track.TrackPoints.Count > 2)
                    {
                        maxbb = maxbb.Join(tUnit.Track.GetBoundingBox());
                        // The style is requested by the name TrackStyle, the vip value and the
                        // runtime type of the controller.
                        tUnit.Track.Style = RC.Get<IGisStyleManager>().GetStyle("TrackStyle", vip, mapController.GetType(), null);
                        mapController.DrawGPSTrack(tUnit.Track, false, false);
                        mapController.DrawEvents(tUnit.Events);
                        foreach (GPSFlyArea area in tUnit.Areas)
                        {
                            area.Style = RC.Get<IGisStyleManager>().GetStyle("AreaStyle", vip, mapController.GetType(), null);
                            // Each area is styled first, then drawn and added to the box only when
                            // its own track has more than two points.
                            if (area.TrackFlyArea.TrackPoints.Count > 2)
                            {
                                mapController.DrawFlyArea(area, true);
                                maxbb = maxbb.Join(area.GetBoundingBox());
                            }
                        }
                    }
                }           

                // Centring is skipped when nothing was drawn, which leaves the map's current view
                // unchanged.
                if (maxbb != BoundingBox.Empty)
                {
                    mapController.CenteringToObject(maxbb);
                }
                // Отображено треков - N
                RC.Get<IEntityMonitor>().Notify(EntityMonitorEvent.EntityAdded, new NotificationModel()
                {
                    Date = DateTime.Now,
                    IsMass = false,
                    Level = (short)Torsalin.Common.Notification.NotificationLevel.Info,
                    Message = String.Format("Отображено треков - {0}", listTrackingUnit.Count),
                    NotificationGroupId = Guid.NewGuid(),
                    NotificationId = Guid.NewGuid(),
                    UserId = RC.Get<IUser>().Id
                });
            }
            catch (UIException ex)
            {
                // A UIException already carries text meant for the user, so it is shown as is and
                // not logged.
                System.Windows.MessageBox.Show(ex.UIMessage, "Ошибка", MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                // Any other exception is logged and replaced by a generic message that points to
                // the log.
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex, true);
                System.Windows.MessageBox.Show("При отображении навигации произошла ошибка. Подробности для программиста в логе.",
                    "Ошибка", MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Отображение за текущий день "АвиаМониторинг. Лесной учет" 
        /// </summary>
        public void CreateMapXDayYasenFire()
        {
            // Shows today's fires from the Fires table; unlike the yearly version, it checks
            // coordinates before opening any map.
            try
            {
                DateTime dateFrom = DateTime.Now.Date;
                DateTime dateTo = dateFrom.AddDays(1);

                IList<Fires> fires;
                IClientContext data = RC.GetContext<YasenOldEntities>();
                // For every branch type except NC, fires are filtered by the trimmed ter1 code of
                // their Leshoz against SubjectCode; for NC they are filtered by the trimmed Okrug
                // cod against OkrugCode. Both then pass through SelectFiresForPeriod for today and
                // are sorted by id.
                if (RC.Get<IPriravoAssociation>().BranchType != PriravoBranchType.NC)
                {
                    string subjCod = RC.Get<IPriravoAssociation>().SubjectCode;
                    fires = data.PreQuery<Fires>().GetListExt<Fires>(m => m.Where(w => w.Leshoz.Ter.ter1.Trim() == subjCod)
                        .SelectFiresForPeriod(dateFrom, dateTo)
                        .OrderBy(o => o.id)).ToList();
                }
                else
                {
                    string okrugCode = RC.Get<IPriravoAssociation>().OkrugCode;
                    fires = data.PreQuery<Fires>().GetListExt<Fires>(m => m.Where(w => w.Leshoz.Ter.Okrug.cod.Trim() == okrugCode)
                        .SelectFiresForPeriod(dateFrom, dateTo)
                        .OrderBy(o => o.id)).ToList();
                }

                // The coordinate check runs before any map is resolved, so no window opens when
                // nothing can be placed; the check also shows its own message box for an empty
                // list or for a list where no fire has coordinates.
                var result = CheckFiresCoordinateExisting(fires.ToList());
                if (result == null)                
                    return;

                // Equal counts mean every fire lacks coordinates. This includes zero fires, where
                // both values are 0, and in either case the method returns without opening a map.
                if(result.Item1 == fires.Count)
                    return;


                Data.Gis.Model.MapController.IMapController mapController;
                // Same get-or-create sequence as the navigation map, but a new controller here is
                // not registered under any extra key.
                mapController = RC.Get<IMapResolver>().GetMapControllerByTitle("Пожары на день");
                if (mapController == null)
                {
                    RC.Get<IMapResolver>().CreateMapX("Пожары на день");
                    mapController = RC.Get<Data.Gis.Model.MapController.IMapController>("CurrentMapX");
                    if (mapController == null)
                    {
                        return;
                    }
                }

                // The full list is passed on, including fires without coordinates;
                // ShowMapXYasenFire reports the ones it could not place.
                ShowMapXYasenFire(fires, mapController);
            }
            catch (UIException ex)
            {
                System.Windows.MessageBox.Show(ex.UIMessage, "Ошибка", MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex, true);
                System.Windows.MessageBox.Show("При отображении пожаров произошла ошибка. Подробности для программиста в логе.",
                    "Ошибка", MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Отображение за текущий день "АвиаМониторинг. Учет пожаров (ИСДМ-Рослесхоз)" 
        /// </summary>
        public void CreateMapXDayIsdmFire()
        {
            // The map is resolved outside the try block here, so an exception while finding or
            // creating it is not caught by this method.
            Data.Gis.Model.MapController.IMapController mapController;
            mapController = RC.Get<IMapResolver>().GetMapControllerByTitle("Пожары ИСДМ на день");
            if (mapController == null)
            {
                RC.Get<IMapResolver>().CreateMapX("Пожары ИСДМ на день");
                mapController = RC.Get<Data.Gis.Model.MapController.IMapController>("CurrentMapX");
                if (mapController == null)
                {
                    return;
                }
            }

            DateTime dateFrom = DateTime.Now.Date;
            // Today from 00:00 to the next 00:00; ShowIsdmFire compares the first fix date
            // strictly below end, so the next midnight itself is excluded.
            DateTime dateTo = DateTime.Now.Date.AddDays(1);
            
            // Only UIException is caught, which is enough for errors coming from ShowIsdmFire
            // because it turns every other failure into a UIException.
            try
            {
                ShowIsdmFire(dateFrom, dateTo, mapController);
            }
            catch (UIException ex)
            {
                System.Windows.MessageBox.Show(ex.UIMessage, "Ошибка", MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Отображение значений метеопоказателей за текущий день
        /// </summary>
        public void CreateMapXDayMeteo()
        {
            try
            {
                Data.Gis.Model.MapController.IMapController mapController;
                mapController = RC.Get<IMapResolver>().GetMapControllerByTitle("Метео за день");
                if (mapController == null)
                {
                    RC.Get<IMapResolver>().CreateMapX("Метео за день");
                    mapController = RC.Get<Data.Gis.Model.MapController.IMapController>("CurrentMapX");
                    if (mapController == null)
                    {
                        return;
                    }
                }                

                // Station ids come from MeteostationTer rows whose Ter code, trimmed, equals the
                // trimmed SubjectCode; unlike the fire methods, there is no separate NC branch
                // here.
                IClientContext data = RC.GetContext<YasenOldEntities>();
                string subjCod = RC.Get<IPriravoAssociation>().SubjectCode;
                var meteostationIds = data.PreQuery<MeteostationTer>()
                    .GetListExt(m => m.Include("Ter")
                           .Where(x => x.Ter.ter1.Trim() == subjCod.Trim())
                           .Select(x => x.MeteostationId)).ToList();

                var dateFrom = DateTime.Now.Date;
                var dateTo = dateFrom.AddDays(1);
                // Readings are taken from today's midnight up to but not including tomorrow's,
                // with Meteostation loaded, limited to the collected station ids and sorted by
                // date.
                var meteo = data.GetList<Meteo>(m => m.Include("Meteostation")
                           .Where(q => q.Date >= dateFrom
                                    && q.Date < dateTo)
                           .Where(q => meteostationIds.Contains(q.MeteostationId))
                           .OrderBy(q => q.Date));

                // With no readings the user is asked to import or enter them, and the method
                // returns after the map has already been resolved, so nothing is drawn on it.
                if (!meteo.Any())
                {
                    MessageBox.Show("Необходимо произвести импорт метеоинформации из системы ИСДМ-Рослесхоз" +
                        " или ввести метеоинформацию вручную.",
                    "Отсутствует метеоинформация за текущий день", MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                    return;
                }


                var mapDrawer = RC.Get<IMapDrawer>(); 
                // DrawMeteo draws the readings and returns the box around them, which is used here
                // only for centring.
                BoundingBox maxbb = mapDrawer.DrawMeteo(mapController, meteo);               

                if (maxbb != BoundingBox.Empty)
                {
                    mapController.CenteringToObject(maxbb);
                }
            }
            catch (UIException ex)
            {
                // Unlike the other entry points, this one logs a UIException as well as showing
                // it.
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex, true);
                System.Windows.MessageBox.Show(ex.UIMessage, "Ошибка", MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex, true);
                System.Windows.MessageBox.Show("При отображении метеопоказателей произошла ошибка. Подробности для программиста в логе.",
                    "Ошибка", MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }
        #endregion

        #region Данные с отчетом
        /// <summary>
        /// Отображение за текущий год "АвиаМониторинг. Лесной учет" 
        /// </summary>
        public void CreateMapXYearYasenFire()
        {
            try
            {
                IList<Fires> fires;
                IClientContext data = RC.GetContext<YasenOldEntities>();
                // IncludeAll loads the related entities, SelectFiresForCurrentYear narrows to this
                // year, and the territory filter then follows the same SubjectCode/OkrugCode split
                // as the daily method.
                if (RC.Get<IPriravoAssociation>().BranchType != PriravoBranchType.NC)
                {
                    string subjCod = RC.Get<IPriravoAssociation>().SubjectCode;
                    fires = data.PreQuery<Fires>().GetListExt<Fires>(m => m.IncludeAll().SelectFiresForCurrentYear()
                        .Where(q => q.Leshoz.Ter.ter1.Trim() == subjCod)).ToList();
                }
                else
                {
                    string okrugCode = RC.Get<IPriravoAssociation>().OkrugCode;
                    fires = data.PreQuery<Fires>().GetListExt<Fires>(m => m.IncludeAll().SelectFiresForCurrentYear()
                        .Where(q => q.Leshoz.Ter.Okrug.cod.Trim() == okrugCode)).ToList();
                }

                // Unlike the daily method, no coordinate check runs before the map is resolved;
                // fires without coordinates are reported afterwards by ShowMapXYasenFire.
                Data.Gis.Model.MapController.IMapController mapController;
                mapController = RC.Get<IMapResolver>().GetMapControllerByTitle("Пожары за год");
                if (mapController == null)
                {
                    RC.Get<IMapResolver>().CreateMapX("Пожары за год");
                    mapController = RC.Get<Data.Gis.Model.MapController.IMapController>("CurrentMapX");
                    if (mapController == null)
                    {
                        return;
                    }
                }

                ShowMapXYasenFire(fires, mapController);
            }
            catch (UIException ex)
            {
                System.Windows.MessageBox.Show(ex.UIMessage, "Ошибка", MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex, true);
                System.Windows.MessageBox.Show("При отображении пожаров произошла ошибка. Подробности для программиста в логе.",
                    "Ошибка", MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Отображение за текущий год "АвиаМониторинг. Учет пожаров (ИСДМ-Рослесхоз)"
        /// </summary>
        public void CreateMapXYearIsdmFire()
        {
            try
            {
                Data.Gis.Model.MapController.IMapController mapController;
                mapController = RC.Get<IMapResolver>().GetMapControllerByTitle("Пожары ИСДМ за год");
                if (mapController == null)
                {
                    RC.Get<IMapResolver>().CreateMapX("Пожары ИСДМ за год");
                    mapController = RC.Get<Data.Gis.Model.MapController.IMapController>("CurrentMapX");
                    if (mapController == null)
                    {
                        return;
                    }
                }                

                // The period runs from 1 January of the current year to the moment of the call, so
                // fires first fixed after that moment fall outside it.
                DateTime dateFrom = new DateTime(DateTime.Now.Year, 1, 1);
                DateTime dateTo = DateTime.Now;

                ShowIsdmFire(dateFrom, dateTo, mapController);
            }
            catch (UIException ex)
            {
                System.Windows.MessageBox.Show(ex.UIMessage, "Ошибка", MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex, true);
                // This generic text does not point to the log, although the exception has been
                // logged just before.
                System.Windows.MessageBox.Show("При отображении пожаров произошла ошибка.",
                    "Ошибка", MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }
        #endregion

        /// <summary>
        /// Отображение пожаров ИСДМ-Рослесхоз
        /// </summary>
        /// <param name="begin">Начало отчетного периода</param>
        /// <param name="end">Конец отчетного периода</param>
        /// <param name="mapC">Карта для отображения пожаров</param>
        void ShowIsdmFire(DateTime begin, DateTime end, Data.Gis.Model.MapController.IMapController mapC)
        {
            // Any failure other than UIException is logged and rethrown as a UIException with a
            // generic text, so callers only need to catch UIException to show it.
            try
            {
                IMapDrawer md = RC.Get<IMapDrawer>();
                BoundingBox maxbb = BoundingBox.Empty;

                IClientContext data = RC.GetContext<YasenOldEntities>();
                IList<Leshoz> lesh;
                IList<Data.Galretia.Model.Old.ISDMFire> isdmFire;
                // The branches differ. For non-NC, Leshoz rows must have Year equal to begin's
                // year, and ter1 is compared untrimmed. For NC, the Okrug cod is trimmed and rows
                // of every year from begin's to end's are kept.
                if (RC.Get<IPriravoAssociation>().BranchType != PriravoBranchType.NC)
                {
                    string subjCod = RC.Get<IPriravoAssociation>().SubjectCode;
                    lesh = data.GetList<Leshoz>(m => m.OrderBy(o => o.name_lesh)
                           .Where(x => x.cod_lesvo == "00" && x.Year == begin.Year && x.Ter.ter1 == subjCod));
                    // A fire is taken when it was first fixed before end, was not liquidated
                    // before begin or has no LiqDate, and its first fix year lies between those of
                    // begin and end. For the yearly period, a fire first fixed in the previous
                    // year and still burning fails the year test and is left out.
                    isdmFire = data.GetList<Data.Galretia.Model.Old.ISDMFire>(m => m
                           .Include("ISDMFireState")
                           .Include("ISDMFireZona")
                           .Include("ISDMFireExclusionReason")
                           .Include("Ter")
                           .Where(q => q.FirstFixDate < end
                                    && (q.LiqDate == null || q.LiqDate >= begin)
                                    && (q.FirstFixDate.Year >= begin.Year && q.FirstFixDate.Year <= end.Year)
                                    && q.Ter.ter1 == subjCod)
                           .OrderBy(o => o.FirstFixDate));
                }
                else
                {
                    string okrugCode = RC.Get<IPriravoAssociation>().OkrugCode;
                    lesh = data.GetList<Leshoz>(m => m.OrderBy(o => o.name_lesh)
                           .Where(x => x.cod_lesvo == "00" && x.Ter.Okrug.cod.Trim() == okrugCode
                                    && x.Year >= begin.Year && x.Year <= end.Year));
                    isdmFire = data.GetList<Data.Galretia.Model.Old.ISDMFire>(m => m
                           .Include("ISDMFireState")
                           .Include("ISDMFireZona")
                           .Include("ISDMFireExclusionReason")
                           .Include("Ter")
                           .Where(q => q.FirstFixDate < end
                                    && (q.LiqDate == null || q.LiqDate >= begin)
                                    && (q.FirstFixDate.Year >= begin.Year && q.FirstFixDate.Year <= end.Year)
                                    && q.Ter.Okrug.cod.Trim() == okrugCode)
                           .OrderBy(o => o.FirstFixDate));
                }

                foreach (var isdm in isdmFire)
                {
                    // The Leshoz is matched by trimmed code and by the year of the fire's first
                    // fix. A fire with an empty cCod_lx, or one with no match, is drawn with a
                    // null Leshoz.
                    var leshoz = String.IsNullOrEmpty(isdm.cCod_lx) ? null : lesh.FirstOrDefault(x =>
                        x.cod_leshoz.Trim() == isdm.cCod_lx.Trim()
                        && x.Year == isdm.FirstFixDate.Date.Year);

                    // DrawIsdmFire returns the box of what it drew, and that box is folded into
                    // maxbb for centring.
                    maxbb = maxbb.Join(md.DrawIsdmFire(mapC, isdm, leshoz));
                }
                //Центрируем изображения в контроле на всем загруженном объекте
                if (maxbb != BoundingBox.Empty)
                {
                    mapC.CenteringToObject(maxbb);
                }
                // Refresh is called only for controllers of type X; other types are left as drawn.
                if (mapC.MapType == MapControllerType.X) mapC.Refresh();
                //Отображено пожаров ИСДМ - N
                RC.Get<IEntityMonitor>().Notify(EntityMonitorEvent.EntityAdded, new NotificationModel()
                {
                    Date = DateTime.Now,
                    IsMass = false,
                    Level = (short)Torsalin.Common.Notification.NotificationLevel.Info,
                    Message = String.Format("Отображено пожаров ИСДМ - {0}", isdmFire.Count),
                    NotificationGroupId = Guid.NewGuid(),
                    NotificationId = Guid.NewGuid(),
                    UserId = RC.Get<IUser>().Id
                });
            }
            catch (UIException)
            {
                // A UIException already carries user-facing text, so it passes through unchanged.
                throw;
            }
            catch (Exception ex)
            {
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex, true);
                throw new UIException("При отображении пожаров произошла ошибка.");
            }
        }
        /// <summary>
        /// Отображение пожаров "АвиаМониторинг. Лесной учет"
        /// </summary>
        /// <param name="fires">Отображаемые пожары</param>
        /// <param name="mapC">Карта для отображения пожаров</param>
        void ShowMapXYasenFire(IEnumerable<Fires> fires, Data.Gis.Model.MapController.IMapController mapC)
        {
            try
            {
                IMapDrawer md = RC.Get<IMapDrawer>();
                BoundingBox maxbb = BoundingBox.Empty;
                // noCootNum counts fires drawn with an empty box, and noDinamicsCount counts those
                // with a null DinamikaList; both are subtracted from the reported total. Example:
                // 10 fires, 2 with no DinamikaList and 3 with an empty box give a count of 5.
                int noCootNum = 0;
                string noDinamicsFiresInfo = null;
                int noDinamicsCount = 0;

                // Each fire is wrapped in a FireViewModel in decimal-degree format, which supplies
                // the DinamikaList used below.
                var listOfFires = fires.Select(x => new FireViewModel(x, CoordinatesFormatEnum.DecimalDegree)).ToList();
                string listOfNoCootFires = "";
                foreach (var fireModel in listOfFires)
                {
                    // A fire whose DinamikaList is null is not drawn; its id and text are appended
                    // to a log message, and the loop moves on.
                    if (fireModel.DinamikaList == null)
                    {
                        noDinamicsFiresInfo += String.Format("У пожара нет динамик: Id:\"{0}\", {1}{2}", fireModel.id, fireModel, Environment.NewLine);
                        noDinamicsCount++;
                        continue;
                    }

                    // DrawYasenFire receives the fire and the Dinamika records from its list and
                    // returns the box around what it drew; an empty box is treated as a fire with
                    // no coordinates.
                    BoundingBox bb = md.DrawYasenFire(mapC, fireModel.Fire, fireModel.DinamikaList.Select(x => x.Dinamika).ToList());

                    if (bb == BoundingBox.Empty)
                    {
                        noCootNum++;

                        // Each unplaced fire's text goes on its own line of the message shown to
                        // the user below.
                        listOfNoCootFires += fireModel + Environment.NewLine;
                    }
                    else
                    {
                        maxbb = maxbb.Join(bb);
                    }
                }

                //Центрируем изображения в контроле на всем загруженном объекте
                if (maxbb != BoundingBox.Empty)
                {
                    mapC.CenteringToObject(maxbb);
                }
                if (mapC.MapType == MapControllerType.X) mapC.Refresh();

                // Fires without coordinates are listed to the user by name; fires without a
                // DinamikaList only trigger a generic notice, and their details go to the log.
                if (noCootNum != 0)
                {
                    MessageBox.Show(String.Format("Не удалось отобразить пожар(ы):\n{0}" +
                        "{1}Причина: не указаны координаты.", listOfNoCootFires, Environment.NewLine), "Уведомление",
                        MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                }

                // noDinamicsFiresInfo stays null until the first such fire, so this test matches
                // noDinamicsCount being above zero.
                if (noDinamicsFiresInfo != null)
                {
                    MessageBox.Show("При отображении пожаров произошла ошибка. Подробности для программиста в логе.", "Уведомление",
                        MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                    RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(noDinamicsFiresInfo, true);
                }

                //Отображено пожаров - N
                RC.Get<IEntityMonitor>().Notify(EntityMonitorEvent.EntityAdded, new NotificationModel()
                {
                    Date = DateTime.Now,
                    IsMass = false,
                    Level = (short)Torsalin.Common.Notification.NotificationLevel.Info,
                    Message = String.Format("Отображено пожаров субъекта - {0}", listOfFires.Count - noCootNum - noDinamicsCount),
                    NotificationGroupId = Guid.NewGuid(),
                    NotificationId = Guid.NewGuid(),
                    UserId = RC.Get<IUser>().Id
                });
            }
            catch (UIException)
            {
                throw;
            }
            catch (Exception ex)
            {
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex, true);
                // The original exception is logged before being replaced, so its details are kept
                // only in the log.
                throw new UIException("При отображении пожаров произошла ошибка.");
            }
        }

        /// <summary>
        /// Проверка выделенных пожаров на наличие координат
        /// </summary>
        /// <param name="selectedFires">Объекты для проверки</param>
        /// <returns>
        ///null - нет объектов для проверки,
        ///иначе количество пожаров без координат и их перечень
        /// </returns>
        public static Tuple<int, string> CheckFiresCouldBeDrawed(List<FireViewModel> selectedFires)
        {
            // Applies the same coordinate check to fires picked as view models by unwrapping each
            // one to its Fires record; the check's message boxes appear here as well.
            return CheckFiresCoordinateExisting(selectedFires.Select(x => x.Fire).ToList());
        }

        /// <summary>
        /// Проверка списка пожаров на предмет
        /// присутсвия координат. 
        /// </summary>
        /// <param name="selectedFires">Объекты для проверки</param>
        /// <returns>
        ///null - нет объектов для проверки,
        ///иначе количество пожаров без координат и их перечень
        /// </returns>
        private static Tuple<int,string> CheckFiresCoordinateExisting(List<Fires> selectedFires)
        {
           
            // A null list gives null, which CreateMapXDayYasenFire treats as a reason to stop.
            if (selectedFires == null)
            {
                return null;
            }         
        
           
            // cNotCoordFire counts fires without usable coordinates, and messModifForError
            // collects a description of each one.
            int cNotCoordFire = 0;
            string messModifForError = "";
            

            foreach (Fires fRangeCheck  in selectedFires)
            {
                // A fire counts as placeable only when nShirota and nDolgota both have values and
                // neither is zero; double.Epsilon is the smallest positive double, so any nonzero
                // value passes. Example: nShirota 61.2 with nDolgota 0.0 is counted as missing.
                if (fRangeCheck.nShirota != null && fRangeCheck.nDolgota != null
                        && Math.Abs(fRangeCheck.nShirota.Value) >= double.Epsilon && Math.Abs(fRangeCheck.nDolgota.Value) >= double.Epsilon)
                {
                    continue;
                }
                                           
                cNotCoordFire += 1;
                               
                    // Each missing fire adds its Leshoz name, nNumberLes and Prinad name, with
                    // fallback texts when a link is null. Entries after the first are preceded by
                    // ", ", and every entry starts on a new line.
                    messModifForError += (messModifForError.Length > 0 ? ", " : "") 
                                + Environment.NewLine + String.Format("{0} №{1} ({2})", fRangeCheck.Leshoz != null ? fRangeCheck.Leshoz.name_lesh : "лесн-во не определено", fRangeCheck.nNumberLes,
                                                                fRangeCheck.Prinad != null ? fRangeCheck.Prinad.pri_name : "принад-сть не определена");
                    
                }
                // The message boxes are shown inside the check itself, so every caller gets them:
                // one for an empty list, and one when no fire has coordinates.
                if (selectedFires.Count == 0)
                {
                    MessageBox.Show("Отсутствуют пожары для отображения. \nКарта не будет открыта.", "Уведомление",
                      MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                }
                else if (cNotCoordFire == selectedFires.Count && selectedFires.Count > 0)
                {
                    MessageBox.Show("У пожаров не указаны координаты. \nКарта не будет открыта.", "Уведомление",
                        MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                }
                   
             // The tuple is returned for any non-null list; an empty list gives 0 and an empty
             // string.
             return new Tuple<int, string>(cNotCoordFire, messModifForError);
        }
    }
}
