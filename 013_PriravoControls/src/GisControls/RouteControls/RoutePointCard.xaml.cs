/*
 * Edit card for a single route point. Initialize receives a tuple with the point, a completion
 * callback, an edit mode and optionally a cancel callback, binds the point to ctrGrid and sets the
 * latitude and longitude boxes to the configured coordinate format. Save validates the bound point
 * and the box values, persists the point and, when updating, recomputes the segments and routes
 * that use it. The save button runs Save, then the cancel path that closes the card, then the
 * completion callback. The fields method, mode and cancelMethod are filled by Initialize, so it
 * has to run before either button is used.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using Priravo.Client.Logic;
using Priravo.Common.Model;
using Priravo.Common.Model.Adjustments;

using Data.Gis.Model.BaseObject;
using Data.Galretia.Model.Old;
using Torsalin;
using Torsalin.Common.Querying;
using Torsalin.Enums;
using Torsalin.Exceptions;
using Torsalin.GenUI.Controls;
using Torsalin.GenUI.Enums;
using Torsalin.ReferenceCollector;
using Torsalin.UI.WPF.Behaviors;
using Torsalin.Interfaces.Environment;
using Torsalin.Interfaces.Logging;


namespace Priravo.Controls.GisControls.RouteControls
{
    public partial class RoutePointCard : UIPageContent
    {
        public RoutePointCard()
        {
            InitializeComponent();
            Loaded += new System.Windows.RoutedEventHandler(RoutePointCardLoaded);
        }

        /// <summary>
        /// Puts keyboard focus in the name box once the control has loaded; Initialize focuses it
        /// as well and selects its text.
        /// </summary>
        private void RoutePointCardLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            ctrNameTxt.Focus();
        }

        /// <summary>
        /// Completion callback from Initialize; ctrSave_Click calls it once after a successful save
        /// and then clears it.
        /// </summary>
        private Action method;
        /// <summary>
        /// Insert or Update, as passed to Initialize; it decides whether Save checks for duplicate
        /// names and whether dependent segments and routes are recalculated.
        /// </summary>
        private CardEditMode mode;
        /// <summary>
        /// Raw format from the coordinate adjustment; it is read through CoordinatesFormat, which
        /// reduces it to a family.
        /// </summary>
        private CoordinatesFormatEnum coordinatesFormat;

        /// <summary>
        /// Reduces the stored format to one of three families whose names Initialize parses into
        /// FormatsDegree: DEGREES_MINUTES_SECONDS gives DEGREES, DEGREES_MINUTES_EXT gives
        /// DEGREES_EXT, KILOMETERS or MILES give METERS, and any unlisted value also falls to
        /// METERS.
        /// </summary>
        private CoordinatesFormatEnum CoordinatesFormat
        {
            get
            {
                switch (coordinatesFormat)
                {
                    case CoordinatesFormatEnum.DEGREES:
                    case CoordinatesFormatEnum.DEGREES_MINUTES:
                    case CoordinatesFormatEnum.DEGREES_MINUTES_SECONDS:
                        return CoordinatesFormatEnum.DEGREES;
                    case CoordinatesFormatEnum.DEGREES_EXT:
                    case CoordinatesFormatEnum.DEGREES_MINUTES_EXT:
                    case CoordinatesFormatEnum.DEGREES_MINUTES_SECONDS_EXT:
                        return CoordinatesFormatEnum.DEGREES_EXT;
                    case CoordinatesFormatEnum.METERS:
                    case CoordinatesFormatEnum.KILOMETERS:
                    case CoordinatesFormatEnum.MILES:
                        return CoordinatesFormatEnum.METERS;
                    default:
                        return CoordinatesFormatEnum.METERS;
                }
            }
            set
            {
                coordinatesFormat = value;
            }
        }

        /// <summary>
        /// Only a true result from Save continues. The card then goes through the cancel path,
        /// which clears the error label and either runs the cancel callback or collapses the
        /// parent. After that the completion callback runs and is cleared, so it fires once per
        /// Initialize. On failure the card stays open with Save's message in ctrError.
        /// </summary>
        private void ctrSave_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (Save())
            {
                ctrCancel_Click(null, null);
                if (method != null)
                {
                    method();
                    method = null;
                }
            }
        }

        /// <summary>
        /// Optional callback that only the four-item tuple in Initialize supplies; when present it
        /// is called with false instead of collapsing the parent.
        /// </summary>
        private Action<bool> cancelMethod;

        /// <summary>
        /// Also called by ctrSave_Click with null arguments after a successful save, so the cancel
        /// callback receives false in both cases.
        /// </summary>
        private void ctrCancel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            ctrError.Content = "";
            if (cancelMethod != null)
            {
                // Cleared after the call so the callback runs at most once per Initialize.
                cancelMethod(false);
                cancelMethod = null;
            }
            else
            {
                (Parent as System.Windows.Controls.Control).Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        public override void PageContentLoaded()
        {
            base.PageContentLoaded();
        }

        public override void Initialize(object data)
        {
            try
            {
                // The three-item tuple carries no cancel callback; any other data is read as the
                // four-item form below.
                var data1 = data as System.Tuple<RoutePoint, Action, CardEditMode>;
                if (data1 != null)
                {
                    var d1 = data1.Item1;
                    RoutePoint routePoint1 = null;
                    // A point that is already stored is read again by Id from the context, and the
                    // card edits that instance. A point still in the Added state exists only in
                    // memory, so it is bound as given.
                    if (d1.ChangeTracker.State != global::Data.Galretia.Model.Old.ObjectState.Added)
                    {
                        var coc1 = RC.GetContext<YasenOldEntities>();
                        if (coc1 == null)
                        {
                            throw new UIException("Ошибка получения контекста.");
                        }
                        // FirstOrDefault gives null if no row has this Id, and the check below
                        // turns that into a UIException.
                        routePoint1 = coc1.GetList<RoutePoint>(x => x.Where(q => q.Id == d1.Id)).FirstOrDefault();
                    }
                    else
                    {
                        routePoint1 = d1;
                    }
                    if (routePoint1 == null)
                    {
                        throw new UIException("Ошибка получения объекта.");
                    }
                    ctrGrid.DataContext = routePoint1;

                    method = data1.Item2;
                    mode = data1.Item3;
                }
                else
                {
                    // The four-item form binds the point without reloading it and also stores the
                    // cancel callback from the nested one-item tuple.
                    var dataT = data as Tuple<RoutePoint, Action, CardEditMode, Tuple<Action<bool>>>;
                    ctrGrid.DataContext = dataT.Item1;

                    method = dataT.Item2;
                    mode = dataT.Item3;
                    cancelMethod = dataT.Item4.Item1;
                }

                ctrInfoTxt.Text = "Редактирование ППМ";
                // For a new point the header text changes. If the journal adjustment enables it,
                // the point's magnetic declination is preset from that adjustment.
                if (mode == CardEditMode.Insert)
                {
                    ctrInfoTxt.Text = "Создание нового ППМ";
                    var adjModel1 = new BortJournalAdjustmentModel();
                    RC.Get<IAdjustmentSaver>().Fill(adjModel1);
                    if (adjModel1.SetMagneticDeclination)
                        (ctrGrid.DataContext as RoutePoint).MagneticDeclination = (decimal)adjModel1.MagneticDeclination;
                }

                // The configured format is reduced by CoordinatesFormat and then parsed by name
                // into FormatsDegree. Enum.Parse throws if that name does not exist, and the
                // general catch reports it. Both boxes get the same format.
                var adjModel = new CoordinateFormatAdjustmentModel();
                RC.Get<IAdjustmentSaver>().Fill(adjModel);
                coordinatesFormat = adjModel.CoordinateFormat;
                var formatDegree = (FormatsDegree)Enum.Parse(typeof(FormatsDegree), CoordinatesFormat.ToString());
                CoordinateBoxBehavior.SetFormatDegree(ctrLatTxt, formatDegree);
                CoordinateBoxBehavior.SetFormatDegree(ctrLonTxt, formatDegree);
                // Focus goes to the name box with its text selected, so typing replaces the name.
                System.Windows.Input.FocusManager.SetFocusedElement(this, ctrNameTxt);
                System.Windows.Input.Keyboard.Focus(ctrNameTxt);
                ctrNameTxt.SelectAll();
            }
            catch (UIException ex)
            {
                // Both failure kinds show the same label text and are logged; the card keeps
                // whatever was bound before the failure.
                ctrError.Content = "Ошибка заполнения карточки ППМ";
                RC.Get<ILog>().Error("Ошибка заполнения карточки ППМ", ex, true);
            }
            catch (Exception ex)
            {
                ctrError.Content = "Ошибка заполнения карточки ППМ";
                RC.Get<ILog>().Error("Ошибка заполнения карточки ППМ", ex, true);
            }
        }

        /// <summary>
        /// Returns true only when every check passes and every save goes through; each failure puts
        /// a message in ctrError and returns false. Validation failures are raised as UIException
        /// so their own message is shown without logging. Any other exception shows a generic
        /// message and is logged.
        /// </summary>
        private bool Save()
        {
            ctrError.Content = "";
            try
            {
                var coc = RC.GetContext<YasenOldEntities>();
                if (coc == null)
                {
                    throw new UIException("Ошибка получения контекста.");
                }

                var newPoint = ctrGrid.DataContext as RoutePoint;

                if (newPoint == null)
                {
                    throw new UIException("Нельзя сохранить пустой объект.");
                }

                if (string.IsNullOrWhiteSpace(newPoint.Name))
                {
                    throw new UIException("Название ППМ не может быть пустым.");
                }

                // Zero is treated like a missing value, so a point with latitude 0 or longitude 0
                // is rejected.
                if (newPoint.Latitude == null || newPoint.Latitude == 0 || newPoint.Longitude == null || newPoint.Longitude == 0)
                {
                    throw new UIException("Необходимо обязательно указать координаты точки.");
                }

                // Only inserts are checked for an existing point with the same Name.
                if (mode == CardEditMode.Insert)
                {
                    var isSame = coc.GetList<RoutePoint>(x => x.Where(q => q.Name == newPoint.Name)).Count > 0;
                    if (isSame)
                    {
                        throw new UIException("ППМ с таким названием уже существует.");
                    }
                }

                // Compares the box values rather than the bound properties: exactly one nonzero
                // box is rejected, while two zero boxes or two nonzero boxes pass.
                if ((CoordinateBoxBehavior.GetValue(ctrLatTxt) != 0 && CoordinateBoxBehavior.GetValue(ctrLonTxt) == 0) || (CoordinateBoxBehavior.GetValue(ctrLatTxt) == 0 && CoordinateBoxBehavior.GetValue(ctrLonTxt) != 0))
                {
                    throw new UIException("Необходимо указать вторую координату.");
                }

                // The box values are written back to the point before saving, so the stored
                // coordinates come from the boxes.
                newPoint.IsActive = true;
                newPoint.Latitude = (decimal)CoordinateBoxBehavior.GetValue(ctrLatTxt);
                newPoint.Longitude = (decimal)CoordinateBoxBehavior.GetValue(ctrLonTxt);

                coc.SaveObject(newPoint);

                // After the point is saved, an update whose coordinates are both nonzero
                // recomputes the geometry that depends on the point; inserts skip this step.
                if (mode == CardEditMode.Update && newPoint.Latitude != 0 && newPoint.Longitude != 0)
                {
                    // Ids of the routes that contain the point, collected before any segment is
                    // changed.
                    var r2ps =
                        coc.GetListExt<Route2Point, Guid>(
                            q => q.Where(x => x.RoutePointId == newPoint.Id).Select(x => x.RouteId)).ToList();

                    // Segments that begin or end at the point, with both endpoint points loaded
                    // through Include because each segment reads both sets of coordinates.
                    var segments = coc.GetList<RouteSegment>(q => q.Include("RoutePoint").Include("RoutePoint1").Where(x => x.RoutePointBegin == newPoint.Id || x.RoutePointEnd == newPoint.Id));

                    if (segments.Count > 0)
                    {
                        foreach (var segment in segments)
                        {
                            var beginPoint = new Data.Gis.Model.BaseObject.GPSPoint((double)segment.RoutePoint.Latitude, (double)segment.RoutePoint.Longitude);
                            var endPoint = new Data.Gis.Model.BaseObject.GPSPoint((double)segment.RoutePoint1.Latitude, (double)segment.RoutePoint1.Longitude);
                            // Distance is rounded to 2 decimals and the angle to 1, with halves
                            // rounded away from zero, so 0.125 becomes 0.13 rather than 0.12.
                            segment.Distance = Convert.ToDecimal(Math.Round(global::Data.Gis.Model.GeoMath.Distance3(beginPoint, endPoint), 2, MidpointRounding.AwayFromZero));
                            segment.MagneticAngle = Convert.ToDecimal(Math.Round(global::Data.Gis.Model.GeoMath.GetAzim(beginPoint, endPoint), 1, MidpointRounding.AwayFromZero));
                            coc.SaveObject(segment);
                        }
                    }

                    if (r2ps.Count > 0)
                    {
                        // Each affected route is loaded with its points and their segments, after
                        // the segments above have been saved. BortJournalLogic recomputes the
                        // route's points and its total distance, and the total is stored in
                        // LengthFlight.
                        var routes = coc.GetList<Route>(q => q.Include("Route2Point.RoutePoint.RouteSegment").Where(x => r2ps.Contains(x.Id)));
                        var routeLogic = new BortJournalLogic();
                        foreach (var route in routes)
                        {
                            routeLogic.CalculateRoutePoints(route);
                            var d = routeLogic.CalculateRouteDistance(route);
                            route.LengthFlight = Convert.ToDecimal(d);
                            coc.SaveObject(route);
                        }
                    }
                }
            }
            catch (UIException ex)
            {
                // Validation messages are shown unchanged and are not logged.
                ctrError.Content = ex.UIMessage;
                return false;
            }
            catch (Exception ex)
            {
                ctrError.Content = "Ошибка при сохранении объекта.";
                RC.Get<ILog>().Error(ex, true);
                return false;
            }
            return true;
        }
    }
}
