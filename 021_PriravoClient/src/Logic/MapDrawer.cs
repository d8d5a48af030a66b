/*
 * Turns fire records, mobile subscribers, GPS tracks, track events, fire forecasts and reference
 * points into map objects and passes them to an IMapController for drawing. Most public methods
 * follow the same pattern. They build a GPSPoint or polygon and attach display attributes as
 * NamedProperties. They fetch a style by name from IGisStyleManager through RC, draw the object on
 * a named layer, and return its BoundingBox so the caller can zoom to it. Track drawing keeps
 * state between calls: Trackings holds one TrackingUnit per subscriber ID under the SyncRoot lock,
 * and DrawEvent depends on DrawTrack having created that unit first. Updates that must run on the
 * UI thread are queued through the Dispatcher given to the constructor, and a shared counter
 * throttles how often the navigation line is redrawn.
 */
using Priravo.Client.Interfaces;
using Priravo.Client.Model;
using Priravo.Client.ViewModel;
using Priravo.Common.Brasario.Model;
using Priravo.Common.Logic;
using Data.Gis.Model.BaseObject;
using Data.Gis.Model.GeoObject.Converters.WellKnownBinary;
using Data.Gis.Model.GeoObject.Geometries;
using Data.Gis.Model.MapController;
using Data.Gis.Model.Style;
using Data.Galretia.Model.Old;
using Torsalin.Common.Data;
using Torsalin.Exceptions;
using Torsalin.ReferenceCollector;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Torsalin.Common.Querying;
using Priravo.Common.Model;
using Torsalin.Interfaces.Environment;
//using Priravo.Common.Extension;

namespace Priravo.Client.Logic
{
    /// <summary>
    /// Класс занимается отрисовкой объектов на карте
    /// </summary>
    public class MapDrawer : IMapDrawer
    {
        #region Fields

        /// <summary>
        /// Сообщение при ошибке отрисовки объекта
        /// </summary>
        private const string Uierrordraw = "Ошибка отрисовки объектов.";

        /// <summary>
        /// UI-thread dispatcher. DrawMobileObject and DrawNavigationToPointLine queue their map
        /// updates on it with BeginInvoke, so those methods return before the drawing actually
        /// happens.
        /// </summary>
        private Dispatcher dispatcher;

        /// <summary>
        /// Максимальное количество прорисовок линии.
        /// </summary>
        private const int MaxCountNavigLineDraw = 10;

        #endregion

        #region Properties

        /// <summary>
        /// Объект для синхронизации.
        /// </summary>
        public object SyncRoot { get; private set; }

        /// <summary>
        /// Локальный абонент.
        /// </summary>
        public DrawAbonent LocalAbonent { get; private set; }

        /// <summary>
        /// Родительские абоненты.
        /// </summary>
        public IEnumerable<DrawAbonent> ParentAbonents { get; private set; }

        /// <summary>
        /// Родительские мобильные абоненты.
        /// </summary>
        public IEnumerable<DrawAbonent> ParentMobileAbonents
        {
            get
            {
                // Keeps only subscribers whose group exists and whose bMoving flag equals true; a
                // missing group or any other flag value excludes the subscriber. ToList builds a
                // new list on every read, so each caller gets its own snapshot, and ParentAbonents
                // must not be null.
                return ParentAbonents.Where(x => x.Abonent.C_AbonentGroup != null && x.Abonent.C_AbonentGroup.bMoving == true).ToList();
            }
        }

        /// <summary>
        /// Треки.
        /// </summary>
        public List<TrackingUnit> Trackings { get; private set; }

        #endregion

        /// <summary>
        /// Throttle counter for the navigation line, shared by all calls. Starting at
        /// MaxCountNavigLineDraw makes the first queued update draw at once. After that it counts
        /// from 1 back up to the maximum between draws. It is set back to the maximum when the line
        /// is removed or its target changes.
        /// </summary>
        int countNavigLineDraw = MaxCountNavigLineDraw;

        /// <summary>
        /// Конструктор.
        /// </summary>
        public MapDrawer(Dispatcher dispatcher, IEnumerable<DrawAbonent> parentAbonents, DrawAbonent localAbonent)
        {
            // Nothing is checked for null here: the dispatcher and both subscriber arguments are
            // stored as given, so later calls that use them need them set.
            this.dispatcher = dispatcher;

            // SyncRoot is the lock DrawTrack and DrawEvent take before looking up, adding or
            // removing entries in Trackings; other code reading Trackings needs the same lock to
            // see a consistent list.
            SyncRoot = new object();
            ParentAbonents = parentAbonents;
            LocalAbonent = localAbonent;
            // Starts empty. DrawTrack adds one TrackingUnit per subscriber ID and removes it again
            // after a gap of more than six hours between batches or after a RouteStop event.
            Trackings = new List<TrackingUnit>();
        }

        #region Public methods

        /// <summary>
        /// Отрисовать пожар из пассивного Яsena.
        /// </summary>
        /// <param name="mapController">Контроллер карты.</param>
        /// <param name="yasenFire">Пожар из пассивного Яsena.</param>
        /// <returns>Габарит нарисованного объекта.</returns>
        public BoundingBox DrawYasenFire(IMapController mapController, Fires yasenFire, IList<Leshoz> forestry, IList<Dinamika> allDinamics)
        {
            if (yasenFire == null)
            {
                // Each missing argument is logged with its name, and then a UIException is thrown
                // that carries only the generic drawing-error text, so the caller sees the same
                // message whichever argument was missing.
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error("Не указан 'yasenFire'", true);
                throw new UIException(Uierrordraw);
            }

            if (mapController == null)
            {
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error("Не указан 'mapController'", true);
                throw new Torsalin.Exceptions.UIException(Uierrordraw);
            }

            //если координат нет, то отрисовывать нечего вернем Empty.
            if ((yasenFire.nShirota == null || yasenFire.nShirota == (double)0) || (yasenFire.nDolgota == null || yasenFire.nDolgota == (double)0))
            {
                // A fire is skipped when either coordinate is null or exactly zero, so a point
                // lying on the equator or the prime meridian is not drawn.
                // CreateFireGpsPointForShapeFile uses a looser test and skips zeros only when both
                // are zero.
                return BoundingBox.Empty;
            }

            //определяем лесничество и участковое лесничество.
            var lesh = forestry.FirstOrDefault(l => l.LeshozId == yasenFire.LeshozId);
            // The district forestry is looked up in the same list as the forestry, matching
            // LesvoId against LeshozId. Either lookup yields null when nothing matches, and the
            // related attribute is then left out. forestry and allDinamics must not be null.
            var lesv = forestry.FirstOrDefault(l => l.LeshozId == yasenFire.LesvoId);

            //дети пожара.
            var dinFire = allDinamics.Where(d => d.id_fires == yasenFire.id);

            string fireNumber = string.Empty;

            // FireHelper builds the display number, which becomes both the Name and, just below,
            // the Label of the point.
            fireNumber = FireHelper.GetFireNumber(yasenFire);

            //базовый пожар.
            GPSPoint fire = new GPSPoint(yasenFire.id, (double)yasenFire.nShirota, (double)yasenFire.nDolgota, DateTime.Now) { Name = fireNumber };

            fire.Label = fire.Name;

            // The territory name is taken from the fire first, then from the forestry's Ter. It is
            // an empty string when neither exists, and the 'Субъект РФ' attribute is added in
            // every case.
            string terName = yasenFire.TerName;
            if (string.IsNullOrEmpty(terName))
            {
                if (lesh != null && lesh.Ter != null)
                {
                    terName = lesh.Ter.name_ter;
                }
                else
                {
                    terName = "";
                }
            }

            fire.NamedProperties.Add(new KeyValuePair<string, object>("Субъект РФ", terName));
            fire.NamedProperties.Add(new KeyValuePair<string, object>("№ пожара по а/о", yasenFire.nNumber.ToString()));
            // A forestry fire number of zero is shown as 'не указан' instead of '0'.
            fire.NamedProperties.Add(new KeyValuePair<string, object>("№ пожара по лесн.", yasenFire.nNumberLes != 0 ? yasenFire.nNumberLes.ToString() : "не указан"));

            if (yasenFire.Prinad != null)
            {
                // Ownership and the aviation department are added only when the related records
                // are loaded; otherwise those rows are absent from the attribute list.
                fire.NamedProperties.Add(new KeyValuePair<string, object>("Принадлежность", yasenFire.Prinad.pri_name));
            }

            if (yasenFire.ALO != null)
            {
                fire.NamedProperties.Add(new KeyValuePair<string, object>("А/О", yasenFire.ALO.alo_sokr));
            }

            if (lesh != null)
            {
                fire.NamedProperties.Add(new KeyValuePair<string, object>("Лесничество", lesh.name_lesh));
            }

            if (lesv != null)
            {
                fire.NamedProperties.Add(new KeyValuePair<string, object>("Уч. лесничество", lesv.name_lesh));
            }

            // Coordinates are shown as degrees, minutes and seconds text produced by the point
            // itself, once for latitude and once for longitude.
            fire.NamedProperties.Add(new KeyValuePair<string, object>("Широта", fire.ToString("DMS", "lat")));
            fire.NamedProperties.Add(new KeyValuePair<string, object>("Долгота", fire.ToString("DMS", "lon")));

            string tekSost = "";

            // Where never returns null, so this block runs for every fire that got this far.
            // Whether the fire has any dynamics at all is decided by the FirstOrDefault and
            // LastOrDefault results inside it.
            if (dinFire != null)
            {
                // Dynamics are ordered by tDateTime, and the earliest one gives the detection
                // date. Example: records at 10:00 and 14:00 give 10:00 as the detection date and
                // make the 14:00 record the current state below.
                Dinamika firstDin = dinFire.OrderBy(x => x.tDateTime).FirstOrDefault();
                if (firstDin != null)
                {
                    fire.NamedProperties.Add(new KeyValuePair<string, object>("Дата обнаружения", firstDin.tDateTime.ToString()));
                }
                // The latest record decides the current state. Its state name and date are added
                // only when Pstate is set, but GetTekuchSost still uses the record when Pstate is
                // null and then treats the fire as liquidated.
                Dinamika lastDin = dinFire.OrderBy(x => x.tDateTime).LastOrDefault();

                if (lastDin != null && lastDin.Pstate != null)
                {
                    fire.NamedProperties.Add(new KeyValuePair<string, object>("Текущее состояние", lastDin.Pstate.name));
                    fire.NamedProperties.Add(new KeyValuePair<string, object>("Дата текущего состояния", lastDin.tDateTime.ToString()));
                }

                // Any air-patrol work, meaning a non-empty NaletWork list, adds the '.налет'
                // suffix to the state key. That suffix later selects the Nalet variant of the fire
                // style.
                bool fireHaveNalet = yasenFire.NaletWork != null && yasenFire.NaletWork.Count > 0;
                // An empty state skips drawing: GetTekuchSost returns it only for a fire with no
                // dynamics at all (lastDin is null).
                tekSost = GetTekuchSost(lastDin, fireHaveNalet);

                if (string.IsNullOrEmpty(tekSost))
                {
                    return BoundingBox.Empty;
                }

                // Each area is shown as an empty string when null. lastDin cannot be null at this
                // point, because the no-dynamics case has already returned an empty box above.
                fire.NamedProperties.Add(new KeyValuePair<string, object>("Пл. покрытая", lastDin.nPles == null ? "" : lastDin.nPles.Value.ToString()));
                fire.NamedProperties.Add(new KeyValuePair<string, object>("Пл. непокрытая", lastDin.nPneles == null ? "" : lastDin.nPneles.Value.ToString()));
                fire.NamedProperties.Add(new KeyValuePair<string, object>("Пл. нелесная", lastDin.nPneles2008 == null ? "" : lastDin.nPneles2008.Value.ToString()));
            }

            //Стиль.
            if (RC.IsRegistered<IGisStyleManager>())
            {
                // Without a registered IGisStyleManager the point keeps its default style.
                // GetStyleTekSost maps the state key to a style name, for example 'лок.налет' to
                // 'LokNaletFireStyle' and 'прод' to 'ProdFireStyle'.
                fire.Style = RC.Get<IGisStyleManager>().GetStyle(this.GetStyleTekSost(tekSost), null, mapController.GetType(), null);
            }

            //Подсказка при наведении.

            var parameters = new Hashtable();
            // The hashtable marks the bitmap as a fire and carries the state key, for example
            // 'прод.налет', under 'Текущ. сост.' for the controller's hover hint.
            parameters.Add("Fires", "Fires");
            parameters.Add("Текущ. сост.", tekSost);

            // The point is drawn on the 'Fire' layer; the returned box is that of this single
            // point.
            mapController.DrawBitmap(fire, "Fire", parameters); //Рисуем.

            BoundingBox result = fire.GetBoundingBox();

            return result;
        }

        /// <summary>
        /// Создать объект GPSPoint для формирования шейп-файла с пожаром.
        /// </summary>
        /// <param name="yasenFire">Пожар.</param>
        public GPSPoint CreateFireGpsPointForShapeFile(Fires yasenFire, IList<Data.Galretia.Model.Old.Dinamika> allDinamics)
        {
            //если координат нет, то отрисовывать нечего
            if (yasenFire.nShirota == null || yasenFire.nDolgota == null || (yasenFire.nShirota == (double)0 && yasenFire.nDolgota == (double)0))
            {
                // Returns null where the drawing method returns BoundingBox.Empty. A null
                // coordinate rejects the fire, but a single zero coordinate is accepted; only both
                // being zero skips it.
                return null;
            }

            // Only the fire's own Leshoz navigation property is used here, with no lookup list, so
            // the forestry attributes depend on it being loaded.
            Leshoz lesh = null;
            if (yasenFire.Leshoz != null)
            {
                lesh = yasenFire.Leshoz;
            }

            //дети пожара.
            var dinFire = allDinamics.Where(d => d.id_fires == yasenFire.id);

            string fireNumber = string.Empty;

            fireNumber = FireHelper.GetFireNumber(yasenFire);

            //базовый пожар.
            GPSPoint fire = new GPSPoint(yasenFire.id, (double)yasenFire.nShirota, (double)yasenFire.nDolgota, DateTime.Now) { Name = fireNumber };

            fire.Label = fire.Name;
            
            // The attribute keys here are English identifiers for the shape file. The fire id is
            // stored as its raw value, while the numbers after it are stored as strings.
            fire.NamedProperties.Add(new KeyValuePair<string, object>("YasenFireId", yasenFire.id));
            fire.NamedProperties.Add(new KeyValuePair<string, object>("Number", yasenFire.nNumber.ToString()));

            if (yasenFire.Prinad != null)
            {
                fire.NamedProperties.Add(new KeyValuePair<string, object>("Owner", yasenFire.Prinad.pri_sokr));
            }
            
            if (lesh != null)
            {
                fire.NamedProperties.Add(new KeyValuePair<string, object>("Forestry", lesh.name_lesh));
            }
            
            // Raw decimal coordinates are stored, not the DMS text used on the map. Value cannot
            // fail here, because null coordinates have already returned above.
            fire.NamedProperties.Add(new KeyValuePair<string, object>("Latitude", yasenFire.nShirota.Value.ToString()));
            fire.NamedProperties.Add(new KeyValuePair<string, object>("Longitude", yasenFire.nDolgota.Value.ToString()));

            if (dinFire != null)
            {
                Dinamika firstDin = dinFire.OrderBy(x => x.tDateTime).FirstOrDefault();
                if (firstDin != null)
                {
                    fire.NamedProperties.Add(new KeyValuePair<string, object>("DateBegin", firstDin.tDateTime.ToString()));
                }
                Dinamika lastDin = dinFire.OrderBy(x => x.tDateTime).LastOrDefault();

                if (lastDin != null && lastDin.Pstate != null)
                {
                    // The state name is turned into a numeric code. 'Продолжается' becomes 1 and
                    // is renamed 'Действует', and 'Ликвидирован' becomes 2. Any other name keeps
                    // its text and gets code 0.
                    string stateName = lastDin.Pstate.name;
                    int stateId = 0;
                    if (stateName == "Продолжается")
                    {
                        stateId = 1;
                        stateName = "Действует";
                    }
                    else if (stateName == "Ликвидирован")
                    {
                        stateId = 2;
                    }

                    fire.NamedProperties.Add(new KeyValuePair<string, object>("State", stateId));
                    fire.NamedProperties.Add(new KeyValuePair<string, object>("StateName", stateName));
                    // DateEnd is the date of the latest dynamics record, whatever state that
                    // record holds.
                    fire.NamedProperties.Add(new KeyValuePair<string, object>("DateEnd", lastDin.tDateTime.ToString()));
                }

                bool fireHaveNalet = yasenFire.NaletWork != null && yasenFire.NaletWork.Count > 0;
                // The state key serves only to reject fires with no dynamics. Unlike in
                // DrawYasenFire, it is not stored and does not affect the result.
                string tekSost = GetTekuchSost(lastDin, fireHaveNalet);

                if (string.IsNullOrEmpty(tekSost))
                {
                    return null;
                }

                // Sorting by a boolean in descending order puts the record whose id equals the
                // fire's id_dinamika first, because true sorts after false. If no record matches,
                // every key is false, and the stable sort keeps allDinamics order, so the first
                // record of the fire is taken.
                Dinamika finalDinamic = dinFire.OrderByDescending(x => x.id == yasenFire.id_dinamika).FirstOrDefault();
                if (finalDinamic != null)
                {
                    // Square is the covered area of the record chosen above, or an empty string
                    // when that area is null.
                    fire.NamedProperties.Add(new KeyValuePair<string, object>("Square", finalDinamic.nPles == null ? "" : finalDinamic.nPles.Value.ToString()));
                }
                // The forestry name is left empty when the fire has no Leshoz.
                fire.NamedProperties.Add(new KeyValuePair<string, object>("DisplayName", (lesh != null ? lesh.name_lesh : "") + " (" + yasenFire.nNumberLes.ToString() + ")"));
            }

            return fire;
        }

        //метод для выбора стиля.
        private string GetStyleTekSost(string tekuchSost)
        {
            // The tests run in a fixed order on substrings, so 'кчс' is checked before the others,
            // and the '.налет' part only picks the variant. Example: 'лок.налет' fails the 'кчс'
            // and 'прод' tests, matches 'лок', then contains 'налет', giving 'LokNaletFireStyle'.
            if (tekuchSost.Contains("кчс"))
            {
                if (tekuchSost.Contains("налет"))
                {
                    return "KchsNaletFireStyle";
                }
                else
                {
                    return "KchsFireStyle";
                }
            }
            else if (tekuchSost.Contains("прод"))
            {
                if (tekuchSost.Contains("налет"))
                {
                    return "ProdNaletFireStyle";
                }
                else
                {
                    return "ProdFireStyle";
                }
            }
            else if (tekuchSost.Contains("лок"))
            {
                if (tekuchSost.Contains("налет"))
                {
                    return "LokNaletFireStyle";
                }
                else
                {
                    return "LokFireStyle";
                }
            }
            else if (tekuchSost.Contains("лик"))
            {
                if (tekuchSost.Contains("налет"))
                {
                    return "LikNaletFireStyle";
                }
            }
            // This is reached for plain 'лик', for an empty string and for any key matching none
            // of the prefixes, so every unknown key falls back to the liquidated style.
            return "LikFireStyle";
        }

        /// <summary>
        /// Вычисляем текущее состояние пожара.
        /// </summary>
        /// <param name="dinFire">Последняя динамика пожара.</param>
        /// <returns>Строку значение текущего состояния пожара.</returns>
        private string GetTekuchSost(Dinamika dinFire, bool fireHaveNalet)
        {
            // No dynamics record means no state; both callers treat the empty result as a signal
            // to skip the fire.
            if (dinFire == null)
                return string.Empty;
            if (dinFire.Pstate == null)
            {
                // A record without Pstate counts as liquidated and ignores fireHaveNalet, so it
                // never gets the '.налет' suffix.
                return "лик";
            }
            // The state code is compared in its text form.
            string pstateKod = dinFire.Pstate.kod.ToString();
            // Codes 1, 2, 3, 4 and 6 all count as continuing, 5 as localized, 7 as liquidated and
            // 8 as the 'кчс' state. Example: code 6 with air-patrol work gives 'прод.налет', and
            // code 5 without it gives 'лок'.
            if (pstateKod == "1" || pstateKod == "2" || pstateKod == "3" || pstateKod == "4" || pstateKod == "6")
            {
                if (fireHaveNalet)
                {
                    return "прод.налет";
                }
                else
                {
                    return "прод";
                }
            }
            else if (pstateKod == "5")
            {
                if (fireHaveNalet)
                {
                    return "лок.налет";
                }
                else
                {
                    return "лок";
                }
            }
            else if (pstateKod == "7")
            {
                if (fireHaveNalet)
                {
                    return "лик.налет";
                }
                else
                {
                    return "лик";
                }
            }
            else if (pstateKod == "8")
            {
                if (fireHaveNalet)
                {
                    return "кчс.налет";
                }
                else
                {
                    return "кчс";
                }
            }
            else
            {
                // Any other code, including codes outside 1 to 8, is treated as continuing.
                if (fireHaveNalet)
                {
                    return "прод.налет";
                }
                else
                {
                    return "прод";
                }
            }
        }

        /// <summary>
        /// Отрисовать пожар из пассивного Яsena.
        /// </summary>
        /// <param name="mapController">Контроллер карты.</param>
        /// <param name="yasenFire">Пожар из пассивного Яsena.</param>
        /// <returns>Габарит нарисованного объекта.</returns>
        public BoundingBox DrawYasenFire(IMapController mapController, Fires yasenFire, IList<Dinamika> allDinamics)
        {
            // Builds the lookup list from the fire's own navigation properties, Lesvo first and
            // then Leshoz, so the main overload can match them by id. A missing one is simply not
            // added, and its attribute is then left out.
            List<Leshoz> forestry = new List<Leshoz>();
            if (yasenFire.Lesvo != null)
            {
                forestry.Add(yasenFire.Lesvo);
            }
            if (yasenFire.Leshoz != null)
            {
                forestry.Add(yasenFire.Leshoz);
            }

            // The four-argument overload then applies its argument checks, its coordinate filter
            // and the dynamics lookup unchanged.
            return this.DrawYasenFire(mapController, yasenFire, forestry, allDinamics);
        }

        /// <summary>
        /// Отрисовать пожар из ФБД АВИА-23.
        /// </summary>
        /// <param name="mapController">Контроллер карты.</param>
        /// <param name="avia23Fire">Пожар из ФБД АВИА-23.</param>
        /// <returns>Габарит нарисованного объекта.</returns>
        public BoundingBox DrawAvia23Fire(IMapController mapController, Avia_23 avia23Fire)
        {
            if (avia23Fire == null)
            {
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error("Не указан 'avia23Fire'", true);
                throw new UIException(Uierrordraw);
            }

            if (mapController == null)
            {
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error("Не указан 'mapController'", true);
                throw new Torsalin.Exceptions.UIException(Uierrordraw);
            }

            // A point is skipped only when both coordinates equal zero; a single zero coordinate
            // is drawn. The nullable coordinates are turned into plain numbers with ?? 0 when the
            // point is built.
            if (avia23Fire.fShirota == (double)0 && avia23Fire.fDolgota == (double)0)
            {
                return BoundingBox.Empty;
            }

            //базовый пожар.
            GPSPoint fire = new GPSPoint(avia23Fire.id, avia23Fire.fShirota ?? 0, avia23Fire.fDolgota ?? 0, DateTime.Now);
            // The name is the forestry number followed by the large-fire number in brackets.
            // Example: nNp 12 with nNKrup null gives '12 (не указан)'. A null nNp prints as an
            // empty string before the bracket.
            fire.Name = string.Format("{0} ({1})", avia23Fire.nNp.ToString(), avia23Fire.nNKrup != null ? avia23Fire.nNKrup.ToString() : "не указан");

            fire.NamedProperties.Add(new KeyValuePair<string, object>("Субъект РФ", avia23Fire.Ter1.name));
            fire.NamedProperties.Add(new KeyValuePair<string, object>("№ пожара по лесн.", avia23Fire.nNp != null ? avia23Fire.nNp.ToString() : "не указан"));
            fire.NamedProperties.Add(new KeyValuePair<string, object>("№ круп. пожара", avia23Fire.nNKrup != null ? avia23Fire.nNKrup.ToString() : "не указан"));
            if (avia23Fire.Prinad1 != null)
            {
                fire.NamedProperties.Add(new KeyValuePair<string, object>("Принадлежность", avia23Fire.Prinad1.name));
            }
            if (avia23Fire.Lesnichestva != null)
            {
                fire.NamedProperties.Add(new KeyValuePair<string, object>("Лесничество", avia23Fire.Lesnichestva.name));
            }
            fire.NamedProperties.Add(new KeyValuePair<string, object>("Широта", fire.ToString("DMS", "lat")));
            fire.NamedProperties.Add(new KeyValuePair<string, object>("Долгота", fire.ToString("DMS", "lon")));
            // Records from this source are always shown as liquidated. The detection, localization
            // and liquidation dates are printed, or marked 'не указана' when missing.
            fire.NamedProperties.Add(new KeyValuePair<string, object>("Текущее состояние", "Ликвидирован"));
            fire.NamedProperties.Add(new KeyValuePair<string, object>("Дата обнаружения", avia23Fire.dDateOb != null ? avia23Fire.dDateOb.ToString() : "не указана"));
            fire.NamedProperties.Add(new KeyValuePair<string, object>("Дата локализации", avia23Fire.dDateLok != null ? avia23Fire.dDateLok.ToString() : "не указана"));
            fire.NamedProperties.Add(new KeyValuePair<string, object>("Дата ликвидации", avia23Fire.dDateLik != null ? avia23Fire.dDateLik.ToString() : "не указана"));
            fire.NamedProperties.Add(new KeyValuePair<string, object>("Пл. покрытая", avia23Fire.nPlLes != null ? avia23Fire.nPlLes.ToString() : "не указана"));
            fire.NamedProperties.Add(new KeyValuePair<string, object>("Пл. непокрытая", avia23Fire.nPlNepokr != null ? avia23Fire.nPlNepokr.ToString() : "не указана"));
            fire.NamedProperties.Add(new KeyValuePair<string, object>("Пл. нелесная", avia23Fire.nPlNles != null ? avia23Fire.nPlNles.ToString() : "не указана"));

            //Стиль.
            if (RC.IsRegistered<IGisStyleManager>())
            {
                // The fixed key 'лик' maps to 'LikFireStyle', which matches the liquidated state
                // shown in the attributes.
                fire.Style = RC.Get<IGisStyleManager>().GetStyle(this.GetStyleTekSost("лик"), null, mapController.GetType(), null);
            }

            var parameters = new Hashtable();
            parameters.Add("Fires", "Fires");
            parameters.Add("Текущ. сост.", "лик");

            mapController.DrawBitmap(fire, "Fire", parameters); //Рисуем.

            BoundingBox result = fire.GetBoundingBox();
            return result;
        }


        /// <summary>
        /// Отрисовать объект ИСДМ-Рослесхоз.
        /// </summary>
        /// <param name="mapController">Контроллер карты.</param>
        /// <param name="isdmFire">Пожар ИСДМ.</param>
        /// <param name="leshoz">Лесничество.</param>
        /// <returns>Габарит нарисованного объекта.</returns>
        public BoundingBox DrawIsdmFire(IMapController mapController, Data.Galretia.Model.Old.ISDMFire isdmFire, Leshoz leshoz)
        {
            // Everything, including the argument checks, runs inside this try. An exception that
            // escapes the inner drawing catch is logged and replaced by a UIException with the
            // generic text, so the more specific messages thrown inside never reach the caller.
            try
            {
                //вылетим в if'ах, если что-то не так.
                if (isdmFire == null)
                {
                    RC.Get<Torsalin.Interfaces.Logging.ILog>().Error("Не указан 'idsmFire'", true);
                    throw new UIException(Uierrordraw);
                }

                if (mapController == null)
                {
                    RC.Get<Torsalin.Interfaces.Logging.ILog>().Error("Не указан 'mapController'", true);
                    throw new Torsalin.Exceptions.UIException(Uierrordraw);
                }

                // A missing territory or forestry becomes an empty string in the attributes.
                string terName = (isdmFire.Ter != null) ? isdmFire.Ter.name_ter : "";
                string lesName = (leshoz != null) ? leshoz.name_lesh : "";

                Data.Gis.Model.BaseObject.ISDMFire isdmFireGis = new Data.Gis.Model.BaseObject.ISDMFire();

                isdmFireGis.ID = isdmFire.id;
                //Пожар представлет собой  мультиполигон, состоящий из полигонов, расположенных по границам, выделяются контуром и внутренней заливкой  Контур обрезает пересекающие полигоны по границе субъекта РФ.
                Data.Gis.Model.GeoObject.Geometries.Geometry polygon = GeometryFromWKB.Parse(isdmFire.poly_wkb);
                if (polygon is Data.Gis.Model.GeoObject.Geometries.MultiPolygon)
                {
                    isdmFireGis.Polygon = polygon as Data.Gis.Model.GeoObject.Geometries.MultiPolygon;
                }
                else if (polygon is Data.Gis.Model.GeoObject.Geometries.Polygon)
                {
                    isdmFireGis.Polygon = new Data.Gis.Model.GeoObject.Geometries.MultiPolygon();
                    isdmFireGis.Polygon.Polygons.Add(polygon as Data.Gis.Model.GeoObject.Geometries.Polygon);
                }
                else
                {
                    throw new UIException("Ошибка преобразование полигона.");
                }

                //атрибуты.
                isdmFireGis.NamedProperties = new List<KeyValuePair<string, object>>();
                isdmFireGis.NamedProperties.Add(new KeyValuePair<string, object>("Субъект РФ", terName ?? ""));
                isdmFireGis.NamedProperties.Add(new KeyValuePair<string, object>("Зона монит.", isdmFire.ISDMFireZona == null ? "" : isdmFire.ISDMFireZona.Name));
                // Each formatting call passes only the coordinate it formats, with zero in the
                // other slot, and picks the part with 'lat' or 'lon'.
                isdmFireGis.NamedProperties.Add(new KeyValuePair<string, object>("Широта", GPSPoint.GetFormatString("DMS", isdmFire.fShirota, 0, "lat", null)));
                isdmFireGis.NamedProperties.Add(new KeyValuePair<string, object>("Долгота", GPSPoint.GetFormatString("DMS", 0, isdmFire.fDolgota, "lon", null)));
                isdmFireGis.NamedProperties.Add(new KeyValuePair<string, object>("Нас. пункт", isdmFire.cCity ?? ""));
                isdmFireGis.NamedProperties.Add(new KeyValuePair<string, object>("Азимут от н.п.", isdmFire.iAzimuth == null ? "" : isdmFire.iAzimuth.Value.ToString()));
                isdmFireGis.NamedProperties.Add(new KeyValuePair<string, object>("Расст от н.п., км", isdmFire.fUdalen == null ? "" : isdmFire.fUdalen.Value.ToString()));
                isdmFireGis.NamedProperties.Add(new KeyValuePair<string, object>("Лесничество", lesName));
                // Registration and observation dates use the short date form; optional dates that
                // are null become empty strings.
                isdmFireGis.NamedProperties.Add(new KeyValuePair<string, object>("Дата регистр.", isdmFire.FirstFixDate.ToShortDateString()));
                isdmFireGis.NamedProperties.Add(new KeyValuePair<string, object>("Пл регистр., га.", isdmFire.FixArea.ToString()));
                isdmFireGis.NamedProperties.Add(new KeyValuePair<string, object>("Дата посл. набл.", isdmFire.LastFixDate == null ? "" : isdmFire.LastFixDate.Value.ToShortDateString()));
                isdmFireGis.NamedProperties.Add(new KeyValuePair<string, object>("Дата ликв.", isdmFire.LiqDate == null ? "" : isdmFire.LiqDate.Value.ToShortDateString()));
                isdmFireGis.NamedProperties.Add(new KeyValuePair<string, object>("Состояние", isdmFire.ISDMFireState == null ? "" : isdmFire.ISDMFireState.name ?? ""));
                isdmFireGis.NamedProperties.Add(new KeyValuePair<string, object>("Пл. общая", isdmFire.areaTotal == null ? "" : isdmFire.areaTotal.ToString()));
                isdmFireGis.NamedProperties.Add(new KeyValuePair<string, object>("Пл. покр.", isdmFire.areaLesTotal == null ? "" : isdmFire.areaLesTotal.ToString()));
                isdmFireGis.NamedProperties.Add(new KeyValuePair<string, object>("Пл. общая, лесф.", isdmFire.areaLesFondTotal == null ? "" : isdmFire.areaLesFondTotal.ToString()));
                isdmFireGis.NamedProperties.Add(new KeyValuePair<string, object>("Пл. покр., лесф.", isdmFire.areaLesFondLesTotal == null ? "" : isdmFire.areaLesFondLesTotal.ToString()));
                // AreaAll and FixArea are printed without a null test, while the other optional
                // areas become empty strings when null.
                isdmFireGis.NamedProperties.Add(new KeyValuePair<string, object>("Пл. общая суб.", isdmFire.AreaAll.ToString()));
                isdmFireGis.NamedProperties.Add(new KeyValuePair<string, object>("Пл. покр., суб.", isdmFire.AreaPokr == null ? "" : isdmFire.AreaPokr.ToString()));
                isdmFireGis.NamedProperties.Add(new KeyValuePair<string, object>("Пл. лесф., суб", isdmFire.areaLesFond == null ? "" : isdmFire.areaLesFond.ToString()));
                isdmFireGis.NamedProperties.Add(new KeyValuePair<string, object>("Пл. покр. лесф., суб.", isdmFire.areaLesFondLes == null ? "" : isdmFire.areaLesFondLes.ToString()));
                isdmFireGis.NamedProperties.Add(new KeyValuePair<string, object>("Комментарий", isdmFire.cComment ?? ""));

                // The fire's number is used as both the name and the map label.
                isdmFireGis.Name = isdmFireGis.Label = isdmFire.cNumber;

                // ISDMFireState is null-checked here, as for the "Состояние" attribute above.
                isdmFireGis.StateID = isdmFire.ISDMFireState == null ? "" : isdmFire.ISDMFireState.cod.ToString();

                // Покраска пожаров по стилям.
                if (RC.IsRegistered<IGisStyleManager>())
                {
                    // Every ISDM fire gets the same style name; the state code is passed
                    // separately in the parameters below.
                    isdmFireGis.Style = RC.Get<IGisStyleManager>().GetStyle("ISDMStyle", null, mapController.GetType(), null);
                }

                var parameters = new Hashtable();
                parameters.Add("ISDM", isdmFireGis.StateID);

                try
                {
                    // A drawing failure reported as TorsalinException is only logged, and the
                    // method still returns the polygon's box. Other exceptions reach the outer
                    // catch.
                    mapController.DrawPolygone(isdmFireGis, "ISDM", parameters); //Рисуем.
                }
                catch (TorsalinException ex)//если в доступереть шейп, то поймаем ошибку.
                {
                    RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex, true);
                }
                return isdmFireGis.Polygon.GetBoundingBox();
            }
            catch (Exception ex)
            {
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex, true);
                throw new UIException(Uierrordraw);
            }
        }

        /// <summary>
        /// Отрисовать мобильный объект.
        /// </summary>
        /// <param name="mapController">Контроллер карты.</param>
        /// <param name="abonent">Абонент.</param>
        /// <returns>Габарит нарисованного объекта.</returns>
        public BoundingBox DrawMobileObject(IMapController mapController, DrawAbonent abonent)
        {
            GPSPoint pntToDraw;
            try
            {
                if (abonent == null)
                {
                    RC.Get<Torsalin.Interfaces.Logging.ILog>().Error("Не указан 'abonent'", true);
                    throw new UIException(Uierrordraw);
                }

                if (mapController == null)
                {
                    RC.Get<Torsalin.Interfaces.Logging.ILog>().Error("Не указан 'mapController'", true);
                    throw new Torsalin.Exceptions.UIException(Uierrordraw);
                }

                // The ?. leaves style null when RC.Get yields null. The lookup is keyed by the
                // subscriber's Number, so each subscriber can get its own style.
                var style = RC.Get<IGisStyleManager>()?.GetStyle("MobObjStyle", abonent.Number, mapController.GetType(), null);

                // On the GIS map the controller draws the subscriber object itself, and the
                // subscriber's style is replaced only when a style was found.
                if (mapController.MapType == MapControllerType.GisMap)
                {
                    if (style != null)
                    {
                        abonent.Style = style;
                    }

                    mapController.DrawMobileObject(abonent, false);//отрисовка.
                }
                else
                {


                    // Other map types get a new point copied field by field from GPSLocation, with
                    // the subscriber's name as hint and label. The queued action draws this copy,
                    // not the subscriber.
                    var newPnt = new GPSPoint();
                    newPnt.ID = abonent.GPSLocation.ID;
                    newPnt.Latitude = abonent.GPSLocation.Latitude;
                    newPnt.Longitude = abonent.GPSLocation.Longitude;
                    newPnt.Speed = abonent.GPSLocation.Speed;
                    newPnt.Course = abonent.GPSLocation.Course;
                    newPnt.Altitude = abonent.GPSLocation.Altitude;
                    newPnt.DateTime = abonent.GPSLocation.DateTime;
                    newPnt.Name = abonent.GPSLocation.Name;
                    newPnt.Hint = abonent.Name;
                    newPnt.Label = abonent.Name;
                    newPnt.Style = style;

                    pntToDraw = newPnt;
                    // Queued on the UI dispatcher. The 'Gps' layer is cleared first so only the
                    // latest position remains, then the point is drawn, centred if auto-centering
                    // is on, and the map refreshed. The method returns before this runs.
                    dispatcher.BeginInvoke(new Action(() =>
                    {
                        mapController.ClearUserLayer("Gps");
                        mapController.DrawBitmap(pntToDraw, "Gps", null);

                        if (mapController.IsAutoCentering)
                            mapController.CenteringToObject(pntToDraw.GetBoundingBox());

                        mapController.Refresh();
                    }));
                }
                // The box comes from the subscriber's location, which holds the same coordinates
                // as the drawn copy.
                return abonent.GPSLocation.GetBoundingBox();
            }
            catch (UIException)
            {
                // A UIException, including one from the argument checks above, passes through
                // unchanged. A TorsalinException is converted without logging, and anything else
                // is logged and then converted.
                throw;
            }
            catch (TorsalinException)
            {
                throw new UIException(Uierrordraw);
            }
            catch (Exception ex)
            {
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex, true);
                throw new UIException(Uierrordraw);
            }
        }

        /// <summary>
        /// Отрисовка трека мобильного объекта.
        /// </summary>
        /// <param name="mapController">Контроллер карты.</param>
        /// <param name="pnts">Точки трека.</param>
        /// <param name="abonent">Абонент.</param>
        /// <returns>Трек отрисованного объекта.</returns>
        public TrackingUnit DrawTrack(IMapController mapController, IList<gpsPoint> pnts, DrawAbonent abonent, bool forceRedraw = false)
        {
            try
            {
                if (pnts == null)
                {
                    RC.Get<Torsalin.Interfaces.Logging.ILog>().Error("Не указан 'pnts'", true);
                    throw new UIException(Uierrordraw);
                }

                //На всякий случай допустим рисовать только точки в таблицы без отрисовки на карте.
                if (mapController == null)
                {
                    // A missing controller is only logged as info. Points are still merged into
                    // Trackings, and every later drawing call below checks the controller for null
                    // first.
                    RC.Get<Torsalin.Interfaces.Logging.ILog>().Info("Не указан 'mapController'. Данные не будут отрисованы.", true);                  
                }

                if (abonent == null)
                {
                    RC.Get<Torsalin.Interfaces.Logging.ILog>().Error("Не указан абонент.", true);
                    throw new UIException("Не указан абонент.");
                }

                TrackingUnit ret; //трек для отрисовки точек.
                // Finding and possibly dropping the existing unit happen under one lock, so no
                // other thread can add or remove this subscriber's unit in between.
                lock (SyncRoot)//дальше будем менять трек. Синхронизируем рисующие и работающие с треком потоки.
                {
                    //Трек, предназначенный для отрисовки точек.
                    ret = Trackings.FirstOrDefault(x => x.Abonent.ID == abonent.ID);
                    //Если дата первой полученной точки отличается больше чем на 6 часов от даты последней отрисованной точки, то все старые точки удаляем
                    if ((ret != null) && pnts.Count > 0 && ret.Track.TrackPoints.Count > 0)
                    {
                        var firstTs = pnts.First().dDate;
                        var lastTs = ret.Track.TrackPoints.Last();
                        // Example: a last stored point at 08:00 and a first new point at 14:30
                        // give 6.5 hours, so the old unit is dropped and a new one is built from
                        // pnts. A gap of exactly six hours keeps it. New points older than the
                        // stored ones give a negative gap and never reset it.
                        if (((firstTs - lastTs.Key).TotalHours > 6))
                        {
                            Trackings.Remove(ret);
                            ret = null;
                        }
                    }
                }


                bool flyAreaChangedNeedRedisplay = false;   //Перерисовать ли зону полета.
                bool flyAreaEnded = false;                  //Закончена ли отрисовка зоны полета.
                // newRoutePoints is passed to DrawGPSTrack and turns false when the batch starts
                // before the last stored point. routeStopEvent turns true when any event in the
                // batch is a RouteStop.
                bool newRoutePoints = true;
                bool routeStopEvent = false;

                // strSet is tested for null below to decide whether styles come from the style
                // manager or from values kept on the subscriber.
                var strSet = RC.Get<IGisStyleManager>();

                if (ret == null) //не существует - нужно создать.
                {
                    // A new unit is built straight from pnts, so this branch skips the per-point
                    // loop below. Any events and fly areas the new unit holds are drawn here
                    // instead.
                    ret = new TrackingUnit(pnts, abonent);
                    // Adding is locked on its own. The unit is built outside the lock, so two
                    // threads handling the same new subscriber can each add a unit.
                    lock (SyncRoot)
                    {
                        Trackings.Add(ret);
                    }

                    //Отрисовка событий, которые отрисуются в дальнейшем по каждой точке.
                    foreach (GPSEventBase ev in ret.Events)
                    {
                        if (mapController != null)
                        {
                            ev.Style = RC.Get<IGisStyleManager>().GetStyle("EventStyle", null, mapController.GetType(), null);
                            mapController.DrawEvent(ev);
                        }
                    }


                    //Отрисовка зоны полета.
                    foreach (var area in ret.Areas)
                    {
                        if (mapController != null)
                        {
                            if (mapController.MapType == MapControllerType.GisMap)
                            {
                                if (strSet != null)
                                    area.Style = RC.Get<IGisStyleManager>().GetStyle("AreaStyle", abonent.Number, mapController.GetType(), null);
                                else if (abonent.FlyAreaStyle != null)
                                    area.Style = abonent.FlyAreaStyle;
                            }

                            // A fly area is drawn only once it has at least three points, the
                            // fewest that enclose an area.
                            if (area.TrackFlyArea.TrackPoints.Count > 2)
                            {
                                mapController.DrawFlyArea(area, true);
                            }
                        }
                    }
                }
                else
                {
                    // An existing unit redraws its stored events and areas only when forceRedraw
                    // is set; otherwise only the new points below are processed.
                    if (forceRedraw)
                    {
                        //Отрисовка событий.
                        foreach (GPSEventBase ev in ret.Events)
                        {
                            if (mapController != null)
                            {
                                mapController.DrawEvent(ev);
                            }
                        }

                        //Отрисовка зоны полета.
                        foreach (var area in ret.Areas)
                        {
                            if (mapController != null)
                            {
                                if (mapController.MapType == MapControllerType.GisMap)
                                {
                                    if (strSet != null)
                                        area.Style = RC.Get<IGisStyleManager>().GetStyle("AreaStyle", abonent.Number, mapController.GetType(), null);
                                    else if (abonent.FlyAreaStyle != null)
                                        area.Style = abonent.FlyAreaStyle;
                                }

                                if (area.TrackFlyArea.TrackPoints.Count > 2)
                                {
                                    mapController.DrawFlyArea(area, true);
                                }
                            }
                        }
                    }

                    if (pnts.Count > 0 && ret.Track.TrackPoints.Count > 0)
                    {
                        var firstTs = pnts.First().dDate;
                        var lastTs = ret.Track.TrackPoints.Last();
                        // Example: a last stored point at 12:05 and a first new point at 12:00
                        // mark the batch as older points, so DrawGPSTrack is told they are not new
                        // route points.
                        if (firstTs < lastTs.Key)
                        {
                            newRoutePoints = false;
                        }
                    }

                    //Пробегаем по точкам трека
                    foreach (gpsPoint gpsPnt in pnts)
                    {
                        // AddPoint merges the raw point into the unit and returns the GPSPoint
                        // used for the fly-area bookkeeping below.
                        GPSPoint gPnt = ret.AddPoint(gpsPnt, abonent.Abonent);
                        //*****************************
                        //По событиям из точки треков.
                        //*****************************
                        //Проверим, что события есть и отрисуем их.
                        if (gpsPnt.gpsEvent != null && gpsPnt.gpsEvent.Count > 0)
                        {
                            foreach (gpsEvent  ev in gpsPnt.gpsEvent)
                            {
                                if (mapController != null)
                                {
                                    // Each event goes through DrawEvent, which finds this
                                    // subscriber's unit in Trackings and anchors the event at the
                                    // track point it references; the point has just been added
                                    // above.
                                    this.DrawEvent(mapController, ev, abonent);
                                }

                                if (ev.cSensorGraphId == "RouteStop")
                                {
                                    routeStopEvent = true;
                                }
                            }
                        }


                        //*****************************************************************************
                        //Если абонент слает события определения зоны полета, то отрисуем зону полета.
                        //*****************************************************************************
                        if (abonent.NavigationSource != NavigationSourceType.GPS_OLD)
                        {
                            // For sources other than GPS_OLD, the latest AreaStart or AreaStop
                            // among all stored events decides the fly-area state, not only the
                            // events of this point. The check is repeated for every point of the
                            // batch.
                            var lastArea = ret.Events.Where(ev1 => ev1.SensorGraphID == "AreaStart" || ev1.SensorGraphID == "AreaStop").OrderBy(x => x.GPSLocation.DateTime).LastOrDefault();

                            if (lastArea != null)
                            {
                                if (lastArea.SensorGraphID == "AreaStart")
                                {
                                    // A new area is opened only when none is current, so later
                                    // points of the same flight just extend the open area.
                                    if (ret.CurrentFlyArea == null)
                                    {
                                        //Новая зона полета.
                                        ret.CurrentFlyArea = new GPSFlyArea(cGuid.Guid()) { StartEvent = lastArea };

                                        ret.Areas.Add(ret.CurrentFlyArea);

                                        //Для новой зоны надо скопировать точки из общего трека(вдруг события пришло не на том сервере).
                                        List<GPSPoint> pntsFromCurTrack;
                                        lock (ret.Track.LockObject)
                                        {
                                            // Points already in the main track from the start
                                            // event's time up to, but not including, the current
                                            // point are copied in, so the area also covers points
                                            // that arrived before the start event. Example: a
                                            // start at 10:00, a current point at 10:20, and stored
                                            // points at 10:00, 10:10 and 10:20 copy the first two.
                                            pntsFromCurTrack = ret.Track.TrackPoints.Values.OrderBy(x => x.DateTime).Where(x => x.DateTime >= lastArea.GPSLocation.DateTime && x.DateTime < gPnt.DateTime).ToList();
                                        }

                                        lock (ret.CurrentFlyArea.TrackFlyArea.LockObject)
                                        {
                                            foreach (var p in pntsFromCurTrack)
                                            {
                                                ret.CurrentFlyArea.TrackFlyArea.TrackPoints.Add(p.DateTime, p);
                                            }
                                        }
                                    }

                                    lock (ret.CurrentFlyArea.TrackFlyArea.LockObject)
                                    {
                                        // Area points are keyed by DateTime, so a point whose time
                                        // is already present is not added a second time.
                                        if (!ret.CurrentFlyArea.TrackFlyArea.TrackPoints.ContainsKey(gPnt.DateTime))
                                        {
                                            ret.CurrentFlyArea.TrackFlyArea.TrackPoints.Add(gPnt.DateTime, gPnt);
                                        }

                                        //Можем перерисовывать зону полета.
                                        if (ret.CurrentFlyArea.TrackFlyArea.TrackPoints.Count > 2)
                                        {
                                            flyAreaChangedNeedRedisplay = true;
                                        }
                                    }
                                }
                                else if (lastArea.SensorGraphID == "AreaStop")
                                {
                                    // A stop matters only while an area is open. It marks the area
                                    // as ended and records the stop event, and the area is closed
                                    // only after it has been drawn below.
                                    if (ret.CurrentFlyArea != null)
                                    {
                                        flyAreaChangedNeedRedisplay = true;
                                        flyAreaEnded = true;
                                        ret.CurrentFlyArea.EndEvent = lastArea;
                                    }
                                }
                            }
                        }
                        else //Зона полета будет определяться через МАП-сервер, другие события игнорируем.
                        {
                            // For GPS_OLD only the first event of a point is checked. An area
                            // start or stop makes the unit rebuild its areas, and a redisplay is
                            // requested if any areas exist.
                            if (gpsPnt.gpsEvent != null && gpsPnt.gpsEvent.Count > 0)
                            {
                                if (gpsPnt.gpsEvent.First().cSensorGraphId == "AreaStart" || gpsPnt.gpsEvent.First().cSensorGraphId == "AreaStop")
                                {
                                    ret.ReloadAreas();
                                    if (ret.Areas.Count > 0)
                                    {
                                        flyAreaChangedNeedRedisplay = true;
                                    }
                                }
                            }
                        }
                    }
                }

                //*****************************************************
                //Определенний стиль мобильного объекта. Только 1 раз.
                //*****************************************************
                if (mapController != null && strSet != null)
                {
                    // On the GIS map the style is chosen per subscriber Number and kept on the
                    // subscriber, then copied to the track below. Other map types set the shared
                    // track style on the track directly.
                    if (mapController.MapType == MapControllerType.GisMap)
                    {
                        abonent.TrackStyle = RC.Get<IGisStyleManager>().GetStyle("TrackStyle", abonent.Number, mapController.GetType(), null);
                    }
                    else
                    {
                        ret.Track.Style = RC.Get<IGisStyleManager>().GetStyle("TrackStyle", null, mapController.GetType(), null);
                    }
                }
                // mapController may be null at this point (only an Info message is logged for that
                // case).
                if (abonent.TrackStyle != null && mapController != null && mapController.MapType == MapControllerType.GisMap)
                {
                    ret.Track.Style = abonent.TrackStyle;
                }

                bool drawTrack = false;
                lock (ret.Track.LockObject)
                {
                    // A track line needs at least two points; the count is read under the track's
                    // own lock.
                    if (ret.Track.TrackPoints.Count > 1)
                    {
                        drawTrack = true;
                    }
                }

                if (drawTrack && mapController != null)
                {
                    // forceRedraw, or a RouteStop in this batch, makes the controller redraw the
                    // whole track and not just the new points.
                    mapController.DrawGPSTrack(ret.Track, newRoutePoints, false, forceRedraw || routeStopEvent);//рисуем объект на карте.
                }

                if (routeStopEvent)
                {
                    // After a RouteStop the unit is dropped, so the next call for this subscriber
                    // starts a new track even without a six-hour gap.
                    lock (SyncRoot)//Зашли в одну из точек без связей
                    {
                        Trackings.Remove(ret);
                    }
                }

                if (flyAreaChangedNeedRedisplay)
                {
                    //В этой ветке могут быть результаты работы, как ГИС-карты, так и через конвертацию Гис->Cэмл, но ветка не используется pocket.
                    //Заметим, что треки(ret), которые содержат результат работы MapX карты, всегда уже нарисованы, 
                    //поэтому заполнять MapX карту никакими стилями НЕ надо.
                    //Для Гис-старый - AbonentPanel(trackAbonent.TrackStyle). Стиль будет заполнен, больше, повторно не нуждается
                    //Для Cэмл через конвертацию заполним в соответствующей ветке.

                    if (mapController != null && mapController.MapType == MapControllerType.GisMap && strSet != null)
                    {
                        // The GIS map gets the per-subscriber area style, which is applied to the
                        // current area further below.
                        abonent.FlyAreaStyle = RC.Get<IGisStyleManager>().GetStyle("AreaStyle", abonent.Number, mapController.GetType(), null);
                    }
                    else
                    {//Для Сэмл через конвертацию.
                        // Other map types take the first unit with an open area from the
                        // registered IMapDrawer's Trackings and copy its Area into this unit's
                        // current area. The shared AreaStyle is then set when a controller exists.
                        TrackingUnit track = RC.Get<IMapDrawer>().Trackings.FirstOrDefault(x => x.CurrentFlyArea != null);
                        //стиль закрашивания зоны полета  -  фуксия. 
                        if (track != null)
                        {
                            ret.CurrentFlyArea.Area = track.CurrentFlyArea.Area;
                        }
                        if (mapController != null)
                            ret.CurrentFlyArea.Style = RC.Get<IGisStyleManager>().GetStyle("AreaStyle", null, mapController.GetType(), null);
                    }

                    // For sources other than GPS_OLD only the current area is redrawn, and its
                    // ended flag goes to DrawFlyArea. An ended area is then released, so the next
                    // AreaStart opens a fresh one.
                    if (abonent.NavigationSource != NavigationSourceType.GPS_OLD)
                    {
                        if (abonent.FlyAreaStyle != null && mapController != null && mapController.MapType == MapControllerType.GisMap)
                        {
                            ret.CurrentFlyArea.Style = abonent.FlyAreaStyle;
                        }

                        if (mapController != null && ret.CurrentFlyArea.TrackFlyArea.TrackPoints.Count > 2)
                        {
                            mapController.DrawFlyArea(ret.CurrentFlyArea, flyAreaEnded);
                        }

                        if (flyAreaEnded)
                        {
                            ret.CurrentFlyArea = null;
                        }
                    }
                    else
                    {
                        // GPS_OLD areas are rebuilt as a whole, so the layer is cleared and every
                        // area is drawn again as ended, using the subscriber's area style.
                        if (mapController != null)
                            mapController.ClearUserLayer("FlyArea");

                        foreach (var area in ret.Areas)
                        {
                            area.Style = abonent.FlyAreaStyle;

                            if (mapController != null && area.TrackFlyArea.TrackPoints.Count > 2)
                            {
                                mapController.DrawFlyArea(area, true);
                            }
                        }                       
                    }
                }

                return ret;
            }
            catch (ClientContextException)
            {
                // A ClientContextException passes through unchanged. Anything else that reaches
                // the next clause is logged and replaced by a UIException with the generic text.
                throw;
            }
            catch (Exception ex)
            {
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex, true);
                throw new UIException(Uierrordraw);
            }
        }
        
        /// <summary>
        /// Отрисовка зоны полета для мобильного объекта.
        /// </summary>
        /// <returns>Габарит нарисованного объекта.</returns>
        public BoundingBox DrawFlyArea()
        {
            // Nothing is drawn here, and the result is always an empty box; fly areas are drawn
            // inside DrawTrack.
            return BoundingBox.Empty;
        }

        /// <summary>
        /// Отрисовать событие.
        /// </summary>
        /// <param name="mapController">Контроллер карты.</param>
        /// <param name="ev">Событие.</param>
        /// <param name="abonent">Абонент, для которого событие.</param>
        /// <returns>Габарит нарисованного объекта.</returns>
        public BoundingBox DrawEvent(IMapController mapController, gpsEvent ev, DrawAbonent abonent)
        {
            try
            {
                if (mapController == null)
                {
                    RC.Get<Torsalin.Interfaces.Logging.ILog>().Error("Не указан 'mapController'", true);
                    throw new UIException(Uierrordraw);
                }

                if (ev == null)
                {
                    RC.Get<Torsalin.Interfaces.Logging.ILog>().Error("Не указан 'event'", true);
                    throw new UIException(Uierrordraw);
                }


                if (abonent == null)
                {
                    RC.Get<Torsalin.Interfaces.Logging.ILog>().Error("Не указан 'abonent'", true);
                    throw new UIException(Uierrordraw);
                }

                TrackingUnit track = null;

                // The unit must already exist, because DrawTrack creates it. An event for a
                // subscriber without a track is logged as an error and skipped with an empty box.
                lock (SyncRoot)
                {
                    track = this.Trackings.FirstOrDefault(x => x.Abonent.ID == abonent.ID);//трек, предназначенный для отрисовки событий.
                }

                if (track == null)
                {
                    RC.Get<Torsalin.Interfaces.Logging.ILog>().Error("Попытка отрисовки события без начала трека.", true);
                    return BoundingBox.Empty;
                }

                GPSPoint point;

                lock (track.Track.LockObject)
                {
                    // The anchor point is searched by ID among the track's points, under the track
                    // lock. An event whose point has not arrived yet is logged and skipped.
                    point = track.Track.TrackPoints.Values.FirstOrDefault(x => x.ID == ev.cGpsPointId);//точка привязки события.
                }

                if (point == null)
                {
                    RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(string.Format("В треке отсутствует точка с id='{0}'", ev.cGpsPointId), true);
                    return BoundingBox.Empty;
                }

                GPSEventBase eventToDraw = track.Events.FirstOrDefault(x => x.ID == ev.id);
                //если событие уже отрисовывали, то уберем с карты старое.
                if (eventToDraw != null)
                {
                    // An event with the same ID that is already on the map is removed from the
                    // controller before the new one is drawn, so redelivered events do not stack
                    // up.
                    mapController.RemoveEvent(eventToDraw);
                    RC.Get<Torsalin.Interfaces.Logging.ILog>().Info(string.Format("Событие с id='{0}' уже отрисовано. Рисуем еще раз.", ev.id), true);
                }

                // The new event takes the sensor graph ID and text value and gets the shared
                // EventStyle. It is appended to the unit's Events, which is where DrawTrack looks
                // for AreaStart and AreaStop.
                GPSLogicalEvent newEvent = new Data.Gis.Model.BaseObject.GPSLogicalEvent(ev.id, point, ev.cSensorGraphId) { TextValue = ev.TextValue };
                newEvent.Style = RC.Get<IGisStyleManager>().GetStyle("EventStyle", null, mapController.GetType(), null);

                track.Events.Add(newEvent);
                mapController.DrawEvent(newEvent);//рисуем объект на карте.

                return newEvent.GPSLocation.GetBoundingBox();
            }
            catch (ClientContextException)
            {
                throw;
            }
            catch (Exception ex)
            {
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex, true);
                throw new UIException(Uierrordraw);
            }
        }

        /// <summary>
        /// Отрисовать фото точки.
        /// </summary>
        /// <param name="controller">Контроллер карты.</param>
        /// <param name="photoPnts">Фото точки.</param>
        /// <returns>Габарит нарисованного объекта.</returns>
        public BoundingBox DrawPhotoPoints(IMapController controller, List<GPSPoint> photoPnts)
        {
            // The old layer is removed on every call, so an empty list clears the photos. The
            // layer is recreated only when there is something to draw.
            controller.RemoveCustomLayer("PhotoPoint", false);
            using (DataTable customTable = new DataTable("PhotoPoint"))
            {
                customTable.Columns.Add("id", typeof(string));
                customTable.Columns.Add("label", typeof(string));
                customTable.ExtendedProperties.Add("LayerCaption", "Фотографии");

                if (photoPnts.Count != 0)
                {
                    // The layer keeps its data in the DataTable, is selectable, hides labels, and
                    // is placed at order 6.
                    controller.CreateCustomLayer(LayerSaveType.InDataTable, customTable, true, false, 6);
                }

                BoundingBox bb = BoundingBox.Empty;

                var parameters = new Hashtable();
                parameters.Add("PhotoPoint", "");

                foreach (GPSPoint photoPnt in photoPnts)
                {
                    // Only the web map gets an explicit style; other maps draw with the style each
                    // point already has.
                    if (controller.MapType == MapControllerType.WebMap)
                    {
                        photoPnt.Style = RC.Get<IGisStyleManager>().GetStyle("PhotoPointStyle", null, controller.GetType(), null);
                    }

                    controller.DrawBitmap(photoPnt, "PhotoPoint", parameters);

                    //габарит.
                    bb = bb.Join(photoPnt.GetBoundingBox());
                }
                return bb;
            }
        }

        public DrawLine DrawNavigationToPointLine(IMapController mapCMapx, GPSPoint currentLocation, GPSPoint followGpsPoint, DrawLine navigLine, bool drawLineToFollowPoint)
        {
            bool isCreateNewNavigLine = false;

            //Если нет навигуемой точки, то удалим линию.
            if (followGpsPoint == null || drawLineToFollowPoint == false)
            {
                // With no target, or with drawing switched off, an existing line is removed and
                // the counter reset. Null is returned, so the caller drops its reference.
                if (navigLine != null)
                {
                    mapCMapx.RemoveLine(navigLine, StaticTablesDict.GpsCourse);
                    countNavigLineDraw = MaxCountNavigLineDraw;
                    navigLine = null;
                }
                isCreateNewNavigLine = false;
            }
            else
            {
                //Если выбрали новую цель, то надо пересоздать линию.
                if (navigLine != null && navigLine.Points.Last().ID != followGpsPoint.ID)
                {
                    // A new target, detected by comparing the last point's ID, resets the counter,
                    // so the changed line is drawn on the next queued update instead of up to ten
                    // calls later.
                    countNavigLineDraw = MaxCountNavigLineDraw;
                    isCreateNewNavigLine = true;
                }
                else//Если выбрали снова туже цель, то просто подкоректируем линию. Создавать ее заново не надо.
                {
                    // For the same target the line object is kept, and only its points are
                    // replaced below.
                    isCreateNewNavigLine = true;
                }
            }

            if (isCreateNewNavigLine == true)
            {
                //линия еще не создавалась.
                if (navigLine == null)
                {
                    // A new line gets a fresh GUID as its id.
                    navigLine = new DrawLine(cGuid.Guid());
                }

                lock (navigLine.LockObject)
                {
                    // The point list is rebuilt under the line's lock, with the current location
                    // first and the target second.
                    navigLine.Points.Clear();

                    // A null ID is replaced with a fixed string before the point is stored, which
                    // also changes the ID on the caller's object.
                    if (currentLocation.ID == null) { currentLocation.ID = "123"; }

                    //первая точка - текущее положение абонента.
                    navigLine.Points.Add(currentLocation);

                    if (followGpsPoint.ID == null) { followGpsPoint.ID = "321"; }

                    //вторая точка - точка назначения.
                    navigLine.Points.Add(followGpsPoint);
                }

                dispatcher.BeginInvoke(new Action(() =>
                {
                    // The throttle runs on the UI thread. The first update after a reset draws and
                    // sets the counter to 1, the next nine only increment it, and the one after
                    // that draws again. Example: with an unchanged target, calls 1, 11 and 21
                    // draw. The points are still refreshed on every call.
                    if (countNavigLineDraw == MaxCountNavigLineDraw)
                    {
                        countNavigLineDraw = 1;
                        //Рисуем линию.
                        navigLine.Style = RC.Get<IGisStyleManager>().GetStyle("GpsCourseStyle", null, mapCMapx.GetType(), null);
                        mapCMapx.DrawLine(navigLine, StaticTablesDict.GpsCourse, false, false, null);
                    }
                    else
                    {
                        ++countNavigLineDraw;
                    }
                }));
            }

            return navigLine;
        }

        #endregion

        /// <summary>
        /// Отрисовать прогнозы распространения пожаров.
        /// </summary>
        /// <param name="mapController">Контроллер карты.</param>
        /// <param name="fireForecasts">Исходные данные.</param>
        /// <returns>Габарит нарисованного объекта.</returns>
        public BoundingBox DrawFireForecast(IMapController mapController, IList<FireForecast> fireForecasts)
        {
            var result = BoundingBox.Empty;
            foreach (var fireForecast in fireForecasts)
            {
                // Each forecast's iterations are sorted newest first before drawing, and the boxes
                // of all forecasts are joined into one.
                result = result.Join(this.DrawFireForecastIteration(mapController, fireForecast.FireForecastIteration.OrderByDescending(x => x.Date).ToList()));
            }

            return result;
        }

        /// <summary>
        /// Creates an empty custom layer backed by a DataTable with id and label columns and marked
        /// DeleteWhenClear. With withRemoving, an existing layer of the same name is removed first,
        /// so repeated calls replace it instead of adding to it.
        /// </summary>
        private void CreateLayer(IMapController mapController, string layerAndTableName, bool withRemoving = true, bool selectable = true, bool labelVisible = true, int order = 6)
        {
            //убираем старый слой перед созданием нового.
            if (withRemoving)
            {
                mapController.RemoveCustomLayer(layerAndTableName, false);
            }

            using (DataTable customTable = new DataTable(layerAndTableName))
            {
                customTable.Columns.Add("id", typeof(string));
                customTable.Columns.Add("label", typeof(string));
                customTable.ExtendedProperties.Add("DeleteWhenClear", true);

                mapController.CreateCustomLayer(LayerSaveType.InDataTable, customTable, selectable, labelVisible, order);
            }
            
        }

        /// <summary>
        /// Отрисовать итерации прогноза распространения пожара.
        /// </summary>
        /// <param name="mapController">Контроллер карты.</param>
        /// <param name="forecastIterations">Исходные данные.</param>
        /// <returns>Габарит нарисованного объекта.</returns>
        public BoundingBox DrawFireForecastIteration(IMapController mapController, IList<FireForecastIteration> forecastIterations)
        {
            var result = BoundingBox.Empty;
            var i = 0;
            foreach (var fireForecastIteration in forecastIterations)
            {
                // Each iteration gets its own layer, named after the first ten characters of its
                // Id's text, with MaxCountNavigLineDraw used as the length. An Id whose text is
                // shorter makes Substring throw. Layers are not removed first, so earlier
                // forecasts stay on the map.
                var layerAndTableName = string.Format("FireForecast{0}", fireForecastIteration.Id.ToString().Substring(0, MaxCountNavigLineDraw));
                this.CreateLayer(mapController, layerAndTableName, withRemoving: false);
                // Only the last item in the list gets a label. Example: three iterations give i
                // the values 0, 1 and 2, so only the third is labelled; after the descending sort
                // in DrawFireForecast, that is the oldest iteration.
                var dtf = new Data.Gis.Model.BaseObject.DrawFireForecast(fireForecastIteration.Id.ToString().Substring(0, MaxCountNavigLineDraw),
                    fireForecastIteration.WktPolygon,
                    string.Format("Прогноз пожара №{0}", fireForecastIteration.FireForecast.Fires.nNumberLes),
                    i++ == forecastIterations.Count - 1 ? string.Format("Прогноз пожара №{0}", fireForecastIteration.FireForecast.Fires.nNumberLes) : "",
                    "");
                dtf.NamedProperties.Add(new KeyValuePair<string, object>("Пожар №", fireForecastIteration.FireForecast.Fires.nNumberLes));
                dtf.NamedProperties.Add(new KeyValuePair<string, object>("Дата начала", fireForecastIteration.FireForecast.StartDate.ToString()));
                dtf.NamedProperties.Add(new KeyValuePair<string, object>("Кол-во часов", fireForecastIteration.FireForecast.HourCount));
                dtf.NamedProperties.Add(new KeyValuePair<string, object>("Длина дуги, м.", fireForecastIteration.FireForecast.ArcMinimumLength));
                dtf.NamedProperties.Add(new KeyValuePair<string, object>("Время между итерациями, с.", fireForecastIteration.FireForecast.ForecastTimeIncrement));
                dtf.NamedProperties.Add(new KeyValuePair<string, object>("Температура, гр", fireForecastIteration.FireForecast.Temperature));
                dtf.NamedProperties.Add(new KeyValuePair<string, object>("Направление ветра", fireForecastIteration.FireForecast.WindAngle));
                dtf.NamedProperties.Add(new KeyValuePair<string, object>("Скорость ветра, м/с", fireForecastIteration.FireForecast.WindSpeed));
                dtf.NamedProperties.Add(new KeyValuePair<string, object>("Точка росы, гр", fireForecastIteration.FireForecast.Dewpoint));
                dtf.NamedProperties.Add(new KeyValuePair<string, object>("Дата текущей итерации", fireForecastIteration.Date.ToString()));
                // A null area is shown as 0, and values are rounded to two decimals, for example
                // 3.14159 becomes 3.14.
                dtf.NamedProperties.Add(new KeyValuePair<string, object>("Площадь, га.", Math.Round(fireForecastIteration.Area.GetValueOrDefault(), 2)));
                dtf.Style = RC.Get<IGisStyleManager>().GetStyle("FireForecastStyle", null, mapController.GetType(), null);
                // Each polygon goes to its own iteration layer, without extra parameters.
                mapController.DrawPolygone(dtf, layerAndTableName, null);

                result = result.Join(dtf.Polygon.GetBoundingBox());
            }

            return result;
        }

        /// <summary>
        /// Отрисовать камеры Лесного дозора.
        /// </summary>
        /// <param name="mapController">Контроллер карты.</param>
        /// <param name="cameras">Исходные данные.</param>
        /// <returns>Габарит нарисованного объекта.</returns>
        public BoundingBox DrawBrasarioCameras(IMapController mapController, IList<Camera> cameras)
        {
            // The layer is recreated on every call, replacing earlier cameras. Each point gets a
            // new GUID as its id, so the IDs differ from call to call.
            this.CreateLayer(mapController, "BrasarioCamera");
            var result = BoundingBox.Empty;
            foreach (var camera in cameras)
            {
                // The first attribute has an empty value and only carries its caption. The
                // suspension height is rounded to a whole number, and missing texts become empty
                // strings.
                var cameraPoint = new GPSPoint(cGuid.Guid(), camera.Latitude, camera.Longitude, DateTime.Now)
                {
                    Name = camera.Name,
                    Label = camera.Name,
                    NamedProperties = new List<KeyValuePair<string, object>>
                    {
                        new KeyValuePair<string, object>("Лесной дозор камера", ""),
                        new KeyValuePair<string, object>("Название", string.IsNullOrEmpty(camera.Name) ? "" : camera.Name),
                        new KeyValuePair<string, object>("Регион", camera.RegionObjectView == null ? "" : camera.RegionObjectView.Name),
                        new KeyValuePair<string, object>("Широта", string.IsNullOrEmpty(camera.LatitudeView) ? "" : camera.LatitudeView),
                        new KeyValuePair<string, object>("Долгота", string.IsNullOrEmpty(camera.LongitudeView) ? "" : camera.LongitudeView),
                        new KeyValuePair<string, object>("Высота подвеса", Math.Round(camera.Height, 0).ToString()),
                        new KeyValuePair<string, object>("Состояние", string.IsNullOrEmpty(camera.StateView) ? "" : camera.StateView),
                    },
                };

                if (RC.IsRegistered<IGisStyleManager>())
                {
                    cameraPoint.Style = RC.Get<IGisStyleManager>().GetStyle("BrasarioCameraStyle", null, mapController.GetType(), null);
                }
                mapController.DrawBitmap(cameraPoint, "BrasarioCamera", null);

                result = result.Join(cameraPoint.GetBoundingBox());
            }

            return result;
        }
        /// <summary>
        /// Отрисовать пожары Лесного дозора.
        /// </summary>
        /// <param name="mapController">Контроллер карты.</param>
        /// <param name="fires">Исходные данные.</param>
        /// <returns>Габарит нарисованного объекта.</returns>
        public BoundingBox DrawBrasarioFires(IMapController mapController, IList<Priravo.Common.Brasario.Model.Fire> fires)
        {
            // Same pattern as the cameras: the layer is replaced, every point gets a fresh GUID,
            // and missing texts fall back to empty strings.
            this.CreateLayer(mapController, "BrasarioFires");
            var result = BoundingBox.Empty;
            foreach (var fir in fires)
            {
                var pnt = new GPSPoint(cGuid.Guid(), fir.Latitude, fir.Longitude, DateTime.Now)
                {
                    Name = fir.Name,
                    Label = fir.Name,
                    NamedProperties = new List<KeyValuePair<string, object>>
                    {
                        new KeyValuePair<string, object>("Лесной дозор пожар", ""),
                        new KeyValuePair<string, object>("Дата", fir.CreationDate.ToString()),
                        new KeyValuePair<string, object>("Название", string.IsNullOrEmpty(fir.Name) ? "" : fir.Name),
                        new KeyValuePair<string, object>("Регион", fir.RegionObjectView == null ? "" : fir.RegionObjectView.Name),
                        new KeyValuePair<string, object>("Широта", string.IsNullOrEmpty(fir.LatitudeView) ? "" : fir.LatitudeView),
                        new KeyValuePair<string, object>("Долгота", string.IsNullOrEmpty(fir.LongitudeView) ? "" : fir.LongitudeView),
                        new KeyValuePair<string, object>("Состояние", string.IsNullOrEmpty(fir.StateView) ? "" : fir.StateView),
                    },
                };

                if (RC.IsRegistered<IGisStyleManager>())
                {
                    pnt.Style = RC.Get<IGisStyleManager>().GetStyle("BrasarioFireStyle", null, mapController.GetType(), null);
                }

                mapController.DrawBitmap(pnt, "BrasarioFires", null);

                result = result.Join(pnt.GetBoundingBox());
            }

            return result;

        }

        /// <summary>
        /// Отрисовать ПДО Лесного дозора.
        /// </summary>
        /// <param name="mapController">Контроллер карты.</param>
        /// <param name="pdos">Исходные данные.</param>
        /// <returns>Габарит нарисованного объекта.</returns>
        public BoundingBox DrawBrasarioPdo(IMapController mapController, IList<Pdo> pdos)
        {
            // Same pattern again; here the 'Состояние' attribute is filled from TypeView.
            this.CreateLayer(mapController, "BrasarioPdos");
            var result = BoundingBox.Empty;
            foreach (var pd in pdos)
            {
                var pnt = new GPSPoint(cGuid.Guid(), pd.Latitude, pd.Longitude, DateTime.Now)
                {
                    Name = pd.Name,
                    Label = pd.Name,
                    NamedProperties = new List<KeyValuePair<string, object>>
                    {
                        new KeyValuePair<string, object>("Лесной дозор поо", ""),
                        new KeyValuePair<string, object>("Дата", pd.CreationDate.ToString()),
                        new KeyValuePair<string, object>("Название", string.IsNullOrEmpty(pd.Name) ? "" : pd.Name),
                        new KeyValuePair<string, object>("Регион", pd.RegionObjectView == null ? "" : pd.RegionObjectView.Name),
                        new KeyValuePair<string, object>("Широта", string.IsNullOrEmpty(pd.LatitudeView) ? "" : pd.LatitudeView),
                        new KeyValuePair<string, object>("Долгота", string.IsNullOrEmpty(pd.LongitudeView) ? "" : pd.LongitudeView),
                        new KeyValuePair<string, object>("Состояние", string.IsNullOrEmpty(pd.TypeView) ? "" : pd.TypeView),
                    },
                };

                if (RC.IsRegistered<IGisStyleManager>())
                {
                    pnt.Style = RC.Get<IGisStyleManager>().GetStyle("BrasarioPdoStyle", null, mapController.GetType(), null);
                }

                mapController.DrawBitmap(pnt, "BrasarioPdos", null);

                result = result.Join(pnt.GetBoundingBox());
            }

            return result;
        }

        /// <summary>
        /// Отрисовать метеостанции.
        /// </summary>
        /// <param name="mapController">Контроллер карты.</param>
        /// <param name="meteos">Метеостанции.</param>
        /// <returns>Габарит нарисованных объектов.</returns>
        public BoundingBox DrawMeteo(IMapController mapController, IList<Meteo> meteos)
        {
            // Dispatches by map type. The GIS map gets one themed table layer, the web map gets
            // individual points, and any other type draws nothing and returns an empty box.
            if (mapController.MapType == MapControllerType.GisMap)
            {
                return this.DrawMeteoForMapX(mapController, meteos);
            }

            if (mapController.MapType == MapControllerType.WebMap)
            {
                return this.DrawMeteoForWebMap(mapController, meteos);
            }

            return BoundingBox.Empty;
        }

        private BoundingBox DrawMeteoForMapX(IMapController mapController, IList<Meteo> meteos)
        {
            // The KPO method setting is read once for the whole table; without an
            // IAdjustmentSaver, method 0 is used.
            int meteoMethod = 0;

            IAdjustmentSaver saver = RC.Get<IAdjustmentSaver>();
            if (saver != null)
            {
                MeteoAdjustmentModel model = new MeteoAdjustmentModel();
                saver.Fill(model);

                meteoMethod = model.MeteoMethod;
            }

            // Null values are not written into the row, so those cells stay DBNull.
            DataTable dt = new DataTable();
            dt.Columns.Add("meteostationCod", typeof(Int32));
            dt.Columns.Add("meteostationName", typeof(String));
            dt.Columns.Add("fShirota", typeof(Double));
            dt.Columns.Add("fDolgota", typeof(Double));
            dt.Columns.Add("KPO", typeof(Int32));
            dt.Columns.Add("Osadki", typeof(Double));
            dt.Columns.Add("Temperatura", typeof(Double));
            dt.Columns.Add("Rosa", typeof(Double));
            dt.Columns.Add("Veter", typeof(Int32));
            dt.Columns.Add("Date", typeof(DateTime));
            BoundingBox result = BoundingBox.Empty;

            //наполняем данными.
            foreach (Meteo meteo in meteos)
            {
                DataRow dr = dt.NewRow();

                dr["meteostationCod"] = meteo.Meteostation.Code;
                dr["meteostationName"] = meteo.Meteostation.Name;
                if (meteo.Meteostation.Latitude.HasValue)
                    dr["fShirota"] = meteo.Meteostation.Latitude.Value;
                if (meteo.Meteostation.Longitude.HasValue)
                    dr["fDolgota"] = meteo.Meteostation.Longitude.Value;
                if (meteo.Precipitation.HasValue)
                    dr["Osadki"] = meteo.Precipitation.Value;
                if (meteo.Temperature.HasValue)
                    dr["Temperatura"] = meteo.Temperature.Value;
                if (meteo.DewPoint.HasValue)
                    dr["Rosa"] = meteo.DewPoint.Value;
                if (meteo.WindAvg.HasValue)
                    dr["Veter"] = meteo.WindAvg.Value;
                dr["Date"] = meteo.Date;
                // Method 0, 1 or 2 picks KPONesterov, KPOPV1 or KPOPV2, using 0 when the chosen
                // value is missing. Any other method leaves KPO as DBNull.
                switch (meteoMethod)
                {
                    case 0:
                        dr["KPO"] = meteo.KPONesterov == null ? 0 : meteo.KPONesterov.Value;
                        break;
                    case 1:
                        dr["KPO"] = meteo.KPOPV1 == null ? 0 : meteo.KPOPV1.Value;
                        break;
                    case 2:
                        dr["KPO"] = meteo.KPOPV2 == null ? 0 : meteo.KPOPV2.Value;
                        break;
                }

                dt.Rows.Add(dr);
            }

            Hashtable parameters = new Hashtable();
            parameters["System"] = "Yasen";

            // The whole table is drawn in a single call, and the box the controller returns
            // becomes the result.
            result = result.Join(mapController.DrawThemeLayer(dt, parameters));
            return result;
        }

        private BoundingBox DrawMeteoForWebMap(IMapController mapController, IList<Meteo> meteos)
        {
            BoundingBox result = BoundingBox.Empty;

            // Stations without a Meteostation record are skipped; missing coordinates become 0.
            foreach (var meteo in meteos.Where(x => x.Meteostation != null))
            {
                double lat = meteo.Meteostation.Latitude.GetValueOrDefault();
                double lon = meteo.Meteostation.Longitude.GetValueOrDefault();

                // The meteo record id becomes the point id, and the point is tagged with LayerName
                // 'meteo'.
                var pnt = new GPSPoint(meteo.MeteoId.ToString(), lat, lon, DateTime.Now)
                {
                    Name = meteo.Meteostation.Name,
                    LayerName = "meteo"
                };
                

                pnt.Label = pnt.Name;

                pnt.NamedProperties.Add(new KeyValuePair<string, object>("Код метеостанции", meteo.Meteostation.Code));
                pnt.NamedProperties.Add(new KeyValuePair<string, object>("Осадки", meteo.Precipitation));
                pnt.NamedProperties.Add(new KeyValuePair<string, object>("Температура", meteo.Temperature));
                pnt.NamedProperties.Add(new KeyValuePair<string, object>("Точка росы", meteo.DewPoint));
                pnt.NamedProperties.Add(new KeyValuePair<string, object>("Ветер", meteo.WindAvg));
                pnt.NamedProperties.Add(new KeyValuePair<string, object>("Дата", meteo.Date));

                int meteoMethod = 0;

                // Unlike the GIS variant, the setting is read again for every station. Without an
                // IAdjustmentSaver no KPO attribute is added at all.
                IAdjustmentSaver saver = RC.Get<IAdjustmentSaver>();
                if (saver != null)
                {
                    MeteoAdjustmentModel model = new MeteoAdjustmentModel();
                    saver.Fill(model);

                    meteoMethod = model.MeteoMethod;
                    switch (meteoMethod)
                    {
                        case 0:
                            // KPO is inserted at index 0, so it is listed first. A missing value
                            // shows as 0, and a method outside 0 to 2 adds nothing.
                            pnt.NamedProperties.Insert(0, new KeyValuePair<string, object>("КПО", meteo.KPONesterov ?? 0));
                            break;
                        case 1:
                            pnt.NamedProperties.Insert(0, new KeyValuePair<string, object>("КПО", meteo.KPOPV1 ?? 0));
                            break;
                        case 2:
                            pnt.NamedProperties.Insert(0, new KeyValuePair<string, object>("КПО", meteo.KPOPV2 ?? 0));
                            break;
                    }
                }

                if (RC.IsRegistered<IGisStyleManager>())
                {
                    pnt.Style = RC.Get<IGisStyleManager>().GetStyle("MeteoStyle", null, mapController.GetType(), null);
                }

                var parameters = new Hashtable();
                parameters.Add("Meteo", "Meteo");



                mapController.DrawBitmap(pnt, "Meteo", parameters);

                result = result.Join(pnt.GetBoundingBox());
            }

            return result;
        }

        /// <summary>
        /// Отрисовать АЛО
        /// </summary>
        /// <param name="mapController">Контроллер карты.</param>
        /// <param name="aloList">Список АЛО.</param>
        /// <returns>Габарит нарисованного объекта.</returns>
        public BoundingBox DrawAlo(IMapController mapController, IList<ALO> aloList, out int counter)
        {
            // counter reports how many entries were skipped for missing coordinates.
            counter = 0;
            // An empty list is treated as an error here, unlike the camera, forecast and meteo
            // methods, which draw nothing and return an empty box.
            if (aloList == null || aloList.Count == 0)
            {
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error("Не указан или пуст 'aloList'", true);
                throw new UIException(Uierrordraw);
            }

            if (mapController == null)
            {
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error("Не указан 'mapController'", true);
                throw new Torsalin.Exceptions.UIException(Uierrordraw);
            }

            // The Alo layer is created only when the controller exposes Layers and has no such
            // layer yet, so repeated calls add to the same layer and earlier points stay.
            if (mapController.Layers != null && mapController.Layers.GetLayer("Alo") == null)
            {
                this.CreateLayer(mapController, "Alo", withRemoving: false);
            }

            BoundingBox result = BoundingBox.Empty;
            foreach (ALO alo in aloList)
            {              

                //если координат нет, то отрисовывать нечего, увеличим счетчик.
                if (alo.nLat == 0 && alo.nLon == 0 || alo.nLat == null || alo.nLon == null)
                {
                    counter++;
                    continue;
                }

                GPSPoint pnt = new GPSPoint(cGuid.Guid(), Convert.ToDouble(alo.nLat), Convert.ToDouble(alo.nLon), DateTime.Now);
                pnt.Name = alo.alo_sokr;
                pnt.Label = alo.alo_sokr;
                // The first attribute is the trimmed alo_bzo code.
                pnt.NamedProperties = new List<KeyValuePair<string, object>>()
                {
                    new KeyValuePair<string, object>("Код", alo.alo_bzo.Trim())
                };

                pnt.NamedProperties.Add(new KeyValuePair<string, object>("Местонахождение", string.IsNullOrWhiteSpace(alo.alo_loc) ? "" : alo.alo_loc));
                // The area gets ' га' appended, for example 150 becomes '150 га'; a missing area
                // is shown as an empty string.
                pnt.NamedProperties.Add(new KeyValuePair<string, object>("Осм. площадь", alo.LookRoundArea.HasValue ? alo.LookRoundArea.Value.ToString() + " га" : ""));

                if (RC.IsRegistered<IGisStyleManager>())
                {
                    pnt.Style = RC.Get<IGisStyleManager>().GetStyle("AloStyle", null, mapController.GetType(), null);
                }
 
                mapController.DrawBitmap(pnt, "Alo", null);
                result = result.Join(pnt.GetBoundingBox());
            }

            return result;
        }

        /// <summary>
        /// Отрисовать ОКАТО
        /// </summary>
        /// <param name="mapController">Контроллер карты.</param>
        /// <param name="okatokList">Список окатков.</param>
        /// <returns>Габарит нарисованного объекта.</returns>
        public BoundingBox DrawOkatok(IMapController mapController, IList<OkatokViewModel> okatokList, out int counter)
        {
            counter = 0;
            if (okatokList == null || okatokList.Count == 0)
            {
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error("Не указан или пуст 'okatokList'", true);
                throw new UIException(Uierrordraw);
            }

            if (mapController == null)
            {
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error("Не указан 'mapController'", true);
                throw new Torsalin.Exceptions.UIException(Uierrordraw);
            }

            // As with Alo, the layer is created only when absent, so points accumulate across
            // calls.
            if (mapController.Layers != null && mapController.Layers.GetLayer("Okatok") == null)
            {
                this.CreateLayer(mapController, "Okatok", withRemoving: false);
            }

            BoundingBox result = BoundingBox.Empty;
            foreach (OkatokViewModel okatok in okatokList)
            {
                // Zero coordinates are detected by comparing the exact DMS text, so only this
                // formatting of zero is skipped and counted.
                if (okatok.lat == "00°00'00\"" && okatok.lon == "000°00'00\"")
                {
                    counter++;
                    continue;
                }

                // The point is parsed from the DMS strings. Its ID is then the trimmed OKATO code,
                // and its time is the moment of drawing.
                GPSPoint pnt = GPSPoint.CreatePoint(okatok.lat, okatok.lon, "DMS");
                pnt.ID = okatok.code.Trim();
                pnt.DateTime = DateTime.Now;
                pnt.Name = okatok.name;
                pnt.Label = okatok.name;
                pnt.NamedProperties = new List<KeyValuePair<string, object>>()
                                                    {
                                                        new KeyValuePair<string, object>("Префикс", !string.IsNullOrWhiteSpace(okatok.prefix) ? okatok.prefix : ""),
                                                        new KeyValuePair<string, object>("Код ОКАТО", okatok.code.Trim()),
                                                        new KeyValuePair<string, object>("Район", !string.IsNullOrWhiteSpace(okatok.RNKName) ? okatok.RNKName : "")
                                                    };

                if (RC.IsRegistered<IGisStyleManager>())
                {
                    pnt.Style = RC.Get<IGisStyleManager>().GetStyle("OkatokStyle", null, mapController.GetType(), null);
                }

                mapController.DrawBitmap(pnt, "Okatok", null);
                result = result.Join(pnt.GetBoundingBox());
            }

            return result;
        }
    }
}
