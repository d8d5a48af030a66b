/*
 * Edits one route segment between two route points and keeps the segment running the other way in
 * step with it. Initialize fills both point combo boxes from one list of active points, binds the
 * segment to ctrGrid and stores the caller's callback and edit mode. SelectionChanged then
 * recalculates distance and magnetic angle from the chosen points' coordinates. Save validates the
 * bound segment, then writes both it and its reverse, whose angle is turned by 180 degrees. Save
 * and Cancel both end by calling the stored callback once, with true only after a successful save.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using Priravo.Common;
using Data.Gis.Model;
using Data.Gis.Model.BaseObject;
using Data.Galretia.Model.Old;
using Torsalin.Exceptions;
using Torsalin.GenUI.Controls;
using Torsalin.GenUI.Enums;
using Torsalin.Server.Management;
using Torsalin.Interfaces.Environment;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using Torsalin.Common.Querying;
using Torsalin.UI.WPF;
using Torsalin.UI.WPF.Card;
using Priravo.Common.Model.Adjustments;
using Data.Common.Model;

namespace Priravo.Controls.GisControls.RouteControls
{
    public partial class RouteSegmentCard : UIPageContent
    {
        /// <summary>
        /// Completion callback taken from the Initialize tuple; ctrCancel_Click calls it with true
        /// after a successful save or false for a plain cancel, then clears it so it runs at most
        /// once.
        /// </summary>
        private Action<bool> method;
        /// <summary>
        /// Stays Insert unless the tuple supplies a mode; Insert prefills terrain height, zeroes
        /// values for points at (0,0) and makes Save reject equal or duplicate endpoints, while
        /// Update locks both point combos.
        /// </summary>
        private CardEditMode mode;

        public RouteSegmentCard()
        {
            this.InitializeComponent();
            this.mode = CardEditMode.Insert;
            this.Loaded += RouteSegmentCardLoaded;
        }

        private void RouteSegmentCardLoaded(object sender, RoutedEventArgs e)
        {
            this.ctrHeightRelief.Focus();
        }

#region Override methods

        /// <summary>
        /// Expects a Tuple of segment, callback, edit mode and whether Cancel is enabled; any other
        /// object leaves the combos filled but nothing bound, with mode still Insert and no
        /// callback.
        /// </summary>
        public override void Initialize(object data)
        {
            try
            {
                IClientContext context = RC.GetContext<YasenOldEntities>();

                // Получение всех пунктов маршрута
                var routePoints = context.GetList<RoutePoint>(q => q.Where(r => r.IsActive == true).OrderBy(r => r.Name));

                this.ctrFromCmb.ItemsSource = routePoints;
                this.ctrFromCmb.SelectedValuePath = "Id";
                this.ctrFromCmb.DisplayMemberPath = "Name";
                this.ctrFromCmb.SelectedItem = null;

                this.ctrEndCmb.ItemsSource = routePoints;
                this.ctrEndCmb.SelectedValuePath = "Id";
                this.ctrEndCmb.DisplayMemberPath = "Name";
                this.ctrEndCmb.SelectedItem = null;

                var tpl = data as Tuple<RouteSegment, Action<bool>, CardEditMode, bool>;

                if (tpl != null)
                {
                    RouteSegment routeSegment;                    

                    // Редактирование существующего отрезка маршрута
                    if (tpl.Item1.ChangeTracker.State != global::Data.Galretia.Model.Old.ObjectState.Added)
                    {
                        // A segment whose tracked state is not Added is reloaded from the context
                        // by Id, so the card edits the stored copy; a newly added one is edited as
                        // passed.
                        routeSegment = context.GetList<RouteSegment>(q => q.Where(s => s.Id == tpl.Item1.Id)).FirstOrDefault();
                    }
                    // Создание нового отрезка маршрута
                    else
                    {
                        routeSegment = tpl.Item1;
                    }                    

                    // Only the reload can give null here, when no stored segment has that Id.
                    if (routeSegment == null)
                    {
                        throw new UIException("Ошибка получения объекта."); 
                    }
                    this.ctrGrid.DataContext = routeSegment;
                    this.method = tpl.Item2;
                    this.mode = tpl.Item3;
                    // When Item4 is false the Cancel button is disabled, leaving the callback to
                    // be reached through Save.
                    this.ctrCancel.IsEnabled = tpl.Item4;

                    this.ctrInfoTxt.Text = "Создание нового отрезка";

                    if (this.mode == CardEditMode.Update)
                    {
                        this.ctrFromCmb.IsEnabled = false;
                        this.ctrEndCmb.IsEnabled = false;
                        this.ctrInfoTxt.Text = "Редактирование отрезка";
                    }
                    else
                    {
                        // In Insert with both endpoints already set, the pair is fixed by the
                        // caller, so the combos are locked and only the measurements are entered.
                        if (tpl.Item1.RoutePointBegin != Guid.Empty && tpl.Item1.RoutePointEnd != Guid.Empty)
                        {
                            this.ctrInfoTxt.Text = "Необходимо создать отрезок";
                            this.ctrFromCmb.IsEnabled = false;
                            this.ctrEndCmb.IsEnabled = false;
                        }

                        // New segments get their terrain height prefilled from the adjustment
                        // model's LandHeight after IAdjustmentSaver fills it.
                        BortJournalAdjustmentModel model = new BortJournalAdjustmentModel();
                        RC.Get<IAdjustmentSaver>().Fill(model);
                        routeSegment.HeightRelief = (decimal)model.LandHeight;
                    }
                }
            }
            catch (UIException)
            {
                // UIException is passed on unlogged; any other failure is logged first and then
                // rethrown.
                throw;
            }
            catch (Exception e)
            {
                RC.Get<ILog>().Error(e);
                throw;
            }
        }

#endregion

#region Events

        private void ctrSave_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (this.Save())
            {
                // The null sender is how ctrCancel_Click tells a post-save close apart, so the
                // callback receives true.
                this.ctrCancel_Click(null, null);
            }
        }

        private void ctrCancel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.ctrError.Content = "";
            if (this.method != null)
            {
                this.method(sender == null);
                this.method = null;
            }
        }

        private void ctrFromCmb_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            SelectionChanged();
        }
        
        private void ctrEndCmb_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            SelectionChanged();
        }

#endregion

        /// <summary>
        /// Shared by both combo handlers; it changes the bound RouteSegment only when both points
        /// are chosen and both have latitude and longitude.
        /// </summary>
        private void SelectionChanged()
        {
            try
            {
                // Fields are unlocked first so that any early return leaves distance and angle
                // open for manual entry.
                this.ctrMagmenticTxt.IsEnabled = true;
                this.ctrDistanceTxt.IsEnabled = true;

                if (this.ctrFromCmb.SelectedItem == null || this.ctrEndCmb.SelectedItem == null)
                {
                    return;
                }

                RouteSegment routeSegment = this.ctrGrid.DataContext as RouteSegment;
                if (routeSegment == null)
                {
                    return;
                }

                RoutePoint beginPoint = this.ctrFromCmb.SelectedItem as RoutePoint;
                RoutePoint endPoint = this.ctrEndCmb.SelectedItem as RoutePoint;

                // Проверяется на наличие координат начала и конца отрезка.
                if (!beginPoint.Latitude.HasValue || !beginPoint.Longitude.HasValue || !endPoint.Latitude.HasValue || !endPoint.Longitude.HasValue)
                {
                    return;
                }

                // Проверяются координаты на 0.
                if ((beginPoint.Longitude == 0 && beginPoint.Latitude == 0) || (endPoint.Latitude == 0 && endPoint.Longitude == 0))
                {
                    // A point at (0,0) is treated like one without coordinates: Insert zeroes the
                    // values for manual entry, while Update keeps the stored ones.
                    if (this.mode == CardEditMode.Insert)
                    {
                        routeSegment.Distance = 0;
                        routeSegment.MagneticAngle = 0;
                    }
                    
                    this.ctrMagmenticTxt.IsEnabled = true;
                    this.ctrDistanceTxt.IsEnabled = true;

                    return;
                }

                GPSPoint beginPointGps = new GPSPoint((double)beginPoint.Latitude.Value, (double)beginPoint.Longitude.Value);
                GPSPoint endPointGps = new GPSPoint((double)endPoint.Latitude.Value, (double)endPoint.Longitude.Value);

                // Вычисляются расстояние и магнитный азимут между начальной и конечной точками отрезка.
                double distance = Math.Round(GeoMath.Distance3(beginPointGps, endPointGps), 2, MidpointRounding.AwayFromZero);
                // Distance is rounded to 2 decimal places and the azimuth to 1, half away from
                // zero.
                double magneticAngle = Math.Round(GeoMath.GetAzim(beginPointGps, endPointGps), 1, MidpointRounding.AwayFromZero);

                // An azimuth of 359.95 or more rounds up to 360.0, which is folded to 0 so the
                // same direction is never stored as both 0 and 360.
                if (magneticAngle == 360)
                {
                    magneticAngle = 0;
                }
                
                routeSegment.Distance = (decimal)distance;
                routeSegment.MagneticAngle = (decimal)magneticAngle;

                // Once distance and angle come from coordinates, both fields are locked against
                // editing.
                this.ctrMagmenticTxt.IsEnabled = false;
                this.ctrDistanceTxt.IsEnabled = false;
            }
            catch (UIException ex)
            {
                this.ctrError.Content = ex.UIMessage;
            }
            catch (Exception ex)
            {
                this.ctrError.Content = ex.Message;
                RC.Get<ILog>().Error(ex, true);
            }
        }

        /// <summary>
        /// Returns true only when both the segment and its reverse were saved; every failure is
        /// shown in ctrError and yields false instead of being thrown.
        /// </summary>
        private bool Save()
        {
            int magneticAngleMax = 180;

            this.ctrError.Content = "";
            try
            {
                IClientContext context = RC.GetContext<YasenOldEntities>();
                if (context == null) { throw new UIException("Ошибка получения контекста."); }

                RouteSegment segment = this.ctrGrid.DataContext as RouteSegment;
                if (segment == null) { throw new UIException("Нельзя сохранить пустой объект."); }

                if (this.ctrFromCmb.SelectedIndex == -1)
                {
                    throw new UIException("Необходимо указать начальный пункт отрезка.");
                }
                
                if (this.ctrEndCmb.SelectedIndex == -1) 
                {
                    throw new UIException("Необходимо укзать конечный пункт отрезка.");
                }

                // Distance must be set and non-zero, so a segment whose point sits at (0,0) needs
                // it entered by hand.
                if (segment.Distance == null || segment.Distance == 0)
                {
                    throw new UIException("Расстояние отрезка не может быть нулевым.");
                }
                
                if (segment.HeightRelief == null || segment.HeightRelief.Value == decimal.Zero)
                {
                    throw new UIException("Укажите высоту рельефа отличную от 0.");
                }

                RoutePoint beginPoint = this.ctrFromCmb.SelectedItem as RoutePoint;
                RoutePoint endPoint = this.ctrEndCmb.SelectedItem as RoutePoint;

                // Equal endpoints and duplicates are checked only on insert; in Update the combos
                // are locked, so the pair cannot change.
                if (this.mode == CardEditMode.Insert)
                {
                    // Проверка, что пункт отправления не равен пункту назначения.
                    if (beginPoint.Id == endPoint.Id)
                    {
                        throw new UIException("Начало и конец отрезка маршрута должны различаться.");
                    }

                    // Проверка, что такой отрезок не существует.
                    if (context.GetList<RouteSegment>(q => q.Include("RoutePoint").Where(r => r.RoutePointBegin == beginPoint.Id && r.RoutePointEnd == endPoint.Id)).Count > 0)
                    {
                        // An existing segment with the same start and end blocks the insert, so
                        // this card never adds a second one for that ordered pair.
                        throw new UIException("Отрезок уже существует.");
                    }
                }

                // A missing angle is stored as 0 so the reverse calculation below always has a
                // value.
                if (segment.MagneticAngle == null)
                {
                    segment.MagneticAngle = 0;
                }

                //Ищется обратный к созданному.
                RouteSegment segmentReversed = context.GetList<RouteSegment>(q => q.Where(r => r.RoutePointBegin == endPoint.Id && r.RoutePointEnd == beginPoint.Id)).FirstOrDefault();

                // Without a segment running from end back to start, a new one with a fresh Id is
                // created; otherwise the existing reverse is overwritten.
                if (segmentReversed == null)
                {
                    segmentReversed = new RouteSegment();
                    segmentReversed.Id = Guid.NewGuid();
                }

                // The reverse copies height and distance, and its endpoints are swapped from the
                // segment's own RoutePointBegin and RoutePointEnd rather than taken from the combo
                // selections.
                segmentReversed.HeightRelief = segment.HeightRelief;
                segmentReversed.Distance = segment.Distance;
                segmentReversed.MagneticAngle = segment.MagneticAngle;
                // В обратном отрезке меняется начало и конец.
                segmentReversed.RoutePointBegin = segment.RoutePointEnd;
                segmentReversed.RoutePointEnd = segment.RoutePointBegin;

                // В обратном отрезке MagneticAngle вычисляется как магнитный курс на этом отрезке +180 градусов.
                if (segmentReversed.MagneticAngle >= magneticAngleMax)
                {
                    // Adding or subtracting 180 keeps the result below 360: 45 becomes 225, 270
                    // becomes 90 and 180 becomes 0.
                    segmentReversed.MagneticAngle = segmentReversed.MagneticAngle - magneticAngleMax ;
                }
                else if (segmentReversed.MagneticAngle < magneticAngleMax)
                {
                    segmentReversed.MagneticAngle = segmentReversed.MagneticAngle + magneticAngleMax;
                }

                context.SaveObject(segment);
                context.SaveObject(segmentReversed);
            }
            catch (UIException msg)
            {
                this.ctrError.Content = msg.UIMessage;
                return false;
            }
            catch (Exception ex)
            {
                // Unexpected errors show a generic message and are logged, unlike UIException,
                // whose own text is shown.
                this.ctrError.Content = "Ошибка при сохранении объекта.";
                RC.Get<ILog>().Error(ex);
                return false;
            }
            return true;
        }
    }//end of class
}//end of namespace
