/*
 * Tracks progress along an ordered list of GPS points and publishes the derived target, distance,
 * time and state through PropertyChanged. The constructor copies the points and precomputes each
 * point's course, cumulative distance and time. Each new position is then passed to UpdateData,
 * which picks one of two calculators by FollowRoute and uses the returned state to move the
 * NextPointByRoute usage mark and raise OnChangeRoutePointEvent. That mark on the points is the
 * state shared between calls: both calculators read the marked point as the current target, so a
 * point must carry it before UpdateData or ChangeRoute runs. The calculators also leave
 * nextNumberPoint and nearestRoutePoint behind for UpdateData and the FollowRoute setter.
 */
namespace Priravo.Bkpo.UI.Logic
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using Priravo.Common.Model.Adjustments;
    using Data.Common.Models.Base;
    using Data.Gis.Model.BaseObject;
    using Data.Gis.Model.GeoMath;

    public class RouteManager : INotifyPropertyChanged
    {
    #region Поля
        /// <summary>
        /// Target exposed through NextRoutePoint; UpdateData sets it to the point after
        /// nextNumberPoint, or to the last point when the end of the list is reached.
        /// </summary>
        private GPSPoint nextRoutePoint;
        /// <summary>
        /// Point last marked by ChangeRoute. Both calculators accept a closer point only when its
        /// Numeration equals this one's, ignoring case. So while this is null no candidate is
        /// taken, and the first route point stays the result.
        /// </summary>
        private GPSPoint nextPointByRoute;

        /// <summary>
        ///     Точки маршрута
        /// </summary>
        private List<GPSPoint> routePoints;

        /// <summary>
        ///     Максимальное число точки маршрута в маршруте
        /// </summary>
        private int maxNumberPoint;

        /// <summary>
        ///     Номер следующей точка маршрута
        /// </summary>
        private int nextNumberPoint;

        /// <summary>
        ///     Ближайшая точка
        /// </summary>
        private GPSPoint nearestRoutePoint;

        /// <summary>
        /// Speed used for travel times; a value of zero or less makes both UpdateData and
        /// CalculateRouteTime produce TimeSpan.Zero.
        /// </summary>
        private int currentSpeed;
        private FollowType followRoute;
        private int candidateNextNumPoint = -1;
        private int candidateNextNumPointTime = -1;
        private double distanceRoutePoint;
        /// <summary>
        /// Maximum bearing difference, in degrees, for which CalcaulateClosestPointOnCourse accepts
        /// a candidate point.
        /// </summary>
        private int anglePointCapture = 50;
        private int delayTimeToChangeNextRoutePoint = 3;
        /// <summary>
        /// Compared with DistanceFromPoint results: in course mode, being inside this radius of the
        /// marked point means Reached.
        /// </summary>
        private double radiusArrival = Settings.DefaultRadiusArrival;
        private TimeSpan timeRoutePoint;
        private double commonRouteDistance;
        private TimeSpan commonRouteTime;
        private RouteState routeState;

        #endregion

        #region Свойства

        /// <summary>
        ///     Точки маршрута
        /// </summary>
        public IEnumerable<GPSPoint> RoutePoints
        {
            // Exposes the internal list without copying, so it reflects later additions and
            // deletions.
            get { return this.routePoints; }
        }

        public double RadiusArrival
        {
            get
            {
                return this.radiusArrival;
            }

            set
            {
                this.radiusArrival = value;
                this.ChangeProperty(nameof(this.RadiusArrival));
            }
        }

        public int DelayTimeToChangeNextRoutePoint
        {
            get
            {
                return this.delayTimeToChangeNextRoutePoint;
            }

            set
            {
                this.delayTimeToChangeNextRoutePoint = value;
                this.ChangeProperty(nameof(this.DelayTimeToChangeNextRoutePoint));
            }
        }

        public int AnglePointCapture
        {
            get
            {
                return this.anglePointCapture;
            }

            set
            {
                this.anglePointCapture = value;
                this.ChangeProperty(nameof(this.AnglePointCapture));
            }
        }

        public FollowType FollowRoute
        {
            get
            {
                return this.followRoute;
            }

            set
            {
                this.followRoute = value;
                this.ChangeProperty(nameof(this.FollowRoute));
                // Recomputes with the stored nearest route point as the position, so the new mode
                // takes effect without waiting for the next fix. Before the first UpdateData there
                // is no such point, and nothing is recomputed.
                if (this.nearestRoutePoint != null)
                {
                    this.UpdateData(this.nearestRoutePoint);
                }
            }
        }

        public GPSPoint NextRoutePoint
        {
            get
            {
                return this.nextRoutePoint;
            }

            set
            {
                this.nextRoutePoint = value;
                this.ChangeProperty(nameof(this.NextRoutePoint));
            }
        }

        public double DistanceRoutePoint
        {
            get
            {
                return this.distanceRoutePoint;
            }

            private set
            {
                this.distanceRoutePoint = value;
                this.ChangeProperty(nameof(this.DistanceRoutePoint));
            }
        }

        public TimeSpan TimeRoutePoint
        {
            get
            {
                return this.timeRoutePoint;
            }

            private set
            {
                this.timeRoutePoint = value;
                this.ChangeProperty(nameof(this.TimeRoutePoint));
            }
        }

        public double CommonRouteDistance
        {
            get
            {
                return this.commonRouteDistance;
            }

            private set
            {
                this.commonRouteDistance = value;
                this.ChangeProperty(nameof(this.CommonRouteDistance));
            }
        }

        public TimeSpan CommonRouteTime
        {
            get
            {
                return this.commonRouteTime;
            }

            private set
            {
                this.commonRouteTime = value;
                this.ChangeProperty(nameof(this.CommonRouteTime));
            }
        }

        public RouteState RouteState
        {
            get
            {
                return this.routeState;
            }

            private set
            {
                this.routeState = value;
                this.ChangeProperty(nameof(this.RouteState));
            }
        }

        public int CurrentSpeed
        {
            get
            {
                return this.currentSpeed;
            }

            set
            {
                this.currentSpeed = value;
                this.ChangeProperty(nameof(this.CurrentSpeed));
            }
        }

        #endregion

        #region События

        /// <summary>
        ///     Событие на OnChange
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raised by UpdateData on Reached, with RouteItemChangedEventArgs carrying the previous
        /// and the new target.
        /// </summary>
        public event EventHandler OnChangeRoutePointEvent;

        #endregion

        #region Конструктор

        public RouteManager(
            IEnumerable<GPSPoint> routePoints,
            FollowType followType,
            double radiusArrival,
            int anglePointCapture,
            int delayTimeToChangeNextRoutePoint)
        {
            // Materialises the sequence once so it is not enumerated twice; an empty route is
            // rejected with NullReferenceException.
            var gpsPoints = routePoints as GPSPoint[] ?? routePoints.ToArray();
            if (routePoints == null || !gpsPoints.Any())
            {
                throw new NullReferenceException();
            }

            // The list is a new container, but its GPSPoint objects are shared with the caller, so
            // the Usage, course, distance and time values written later appear on the caller's
            // points too.
            this.routePoints = gpsPoints.ToList();
            // CurrentSpeed is still zero here, so CalculateRouteTime returns TimeSpan.Zero and
            // CommonRouteTime starts at zero.
            this.CommonRouteTime = this.CalculateRouteTime(0);
            this.maxNumberPoint = this.routePoints.Count - 1;
            // Fields are assigned directly, so no PropertyChanged is raised for these settings.
            this.followRoute = followType;
            this.anglePointCapture = anglePointCapture;
            this.delayTimeToChangeNextRoutePoint = delayTimeToChangeNextRoutePoint;
            this.radiusArrival = radiusArrival;
            // Runs last, walking the copied list and writing course, cumulative distance and time
            // into every point.
            this.CalculateRouteDistanceCourseAndTime();
        }

        /// <summary>
        /// Uses course mode, the default arrival radius, a 50 degree capture angle and a delay of
        /// 3, the same values the field initialisers hold.
        /// </summary>
        public RouteManager(IEnumerable<GPSPoint> routePoints)
            : this(routePoints, FollowType.ModeCourse, Settings.DefaultRadiusArrival, 50, 3)
        {
        }
        #endregion

        #region Открытые методы

        /// <summary>
        ///     Добавить точку маршрута в маршрут
        /// </summary>
        /// <param name="routePoint">Точка маршрут, для добавления</param>
        public void AddRoutePoint(GPSPoint routePoint)
        {
            // Contains relies on GPSPoint equality, so an equal point is ignored; a new point is
            // appended at the end.
            if (!this.routePoints.Contains(routePoint))
            {
                this.routePoints.Add(routePoint);
                // ChangeRoute needs a point already marked NextPointByRoute, otherwise its First
                // call throws InvalidOperationException.
                ChangeRoute();
                this.maxNumberPoint = this.routePoints.Count - 1;
            }
        }

        /// <summary>
        ///     Удалить точку маршрута из маршрута по заданному условию
        /// </summary>
        /// <param name="routePoint">Точка маршрута, для удаления</param>
        public void DeleteRoutePoint(GPSPoint routePoint)
        {
            // Matches by Numeration ignoring case, so every point with that label is removed, for
            // example both "a1" and "A1".
            this.routePoints?.RemoveAll(
                x => string.Compare(x.Numeration, routePoint.Numeration, StringComparison.OrdinalIgnoreCase) == 0);
            if (this.routePoints != null)
            {
                // Keeps maxNumberPoint at the last valid index, which UpdateData uses to clamp its
                // list lookups.
                this.maxNumberPoint = this.routePoints.Count - 1;
            }
        }

        public void ChangeRoute()
        {
            // Throws InvalidOperationException if no point carries the mark.
            GPSPoint tempPoint = this.routePoints.First(x => x.Usage == GPSPointUsage.NextPointByRoute);
            // Demoting the old point before re-marking tempPoint matters when both are the same
            // object: the reverse order would leave it unmarked.
            if (this.nextPointByRoute != null)
            {
                this.nextPointByRoute.Usage = GPSPointUsage.PointByRoute;
            }

            tempPoint.Usage = GPSPointUsage.NextPointByRoute;
            this.nextPointByRoute = tempPoint;
            this.RouteState = RouteState.Changing;
            this.nextPointByRoute = this.routePoints.First(x => x.Usage == GPSPointUsage.NextPointByRoute);
        }

        public GPSPoint GetNearestRoutePoint()
        {
            return this.nearestRoutePoint;
        }

        /// <summary>
        ///     Производит обновление данных пути к следующей точке
        /// </summary>
        /// <param name="currentPoint">Текущая точка</param>
        public void UpdateData(GPSPoint currentPoint)
        {
            int next;
            // Both calculators return a RouteState value as a number, and leave nextNumberPoint
            // and nearestRoutePoint set for the steps below.
            if (this.followRoute == FollowType.ModeCourse)
            {
                next = (int)this.CalcaulateNextPointOnCourse(currentPoint);
            }
            else
            {
                next = (int)this.CalcaulateClosestPointOnCourse(
                           currentPoint,
                           this.AnglePointCapture,
                           this.delayTimeToChangeNextRoutePoint);
            }

            // Clears every mark first, so after the switch exactly one point is NextPointByRoute.
            // The next call's lookups depend on that mark.
            this.routePoints.ForEach(c => c.Usage = GPSPointUsage.PointByRoute);

            // nextNumberPoint is the nearest point's index, and the target is the point after it,
            // clamped to the last point. With 5 points (maxNumberPoint 4), nearest index 2 gives
            // index 3, and nearest index 4 gives index 4.
            if (this.nextNumberPoint < this.maxNumberPoint)
            {
                this.NextRoutePoint = this.routePoints[this.nextNumberPoint + 1];
            }
            else
            {
                this.NextRoutePoint = this.routePoints[this.maxNumberPoint];
            }

            // OnRoute and OutOfRoute only mark the target; Reached moves the mark one point
            // further and reports the old and new target.
            switch (next)
            {
                case (int)RouteState.OutOfRoute:
                case (int)RouteState.OnRoute:
                    this.nextRoutePoint.Usage = GPSPointUsage.NextPointByRoute;
                    break;
                case (int)RouteState.Reached:
                    // Example with 5 points: nearest index 1 gives 3 < 4, so index 3 is marked and
                    // the event carries indexes 2 and 3. Nearest index 2 gives 4 < 4, which is
                    // false, so the last point is marked instead.
                    if (this.nextNumberPoint + 2 < this.maxNumberPoint)
                    {
                        this.routePoints[this.nextNumberPoint + 2].Usage = GPSPointUsage.NextPointByRoute;

                        this.OnChangeRoutePointEvent?.Invoke(
                            this,
                            new RouteItemChangedEventArgs(
                                this.routePoints[this.nextNumberPoint + 1],
                                this.routePoints[this.nextNumberPoint + 2]));
                    }
                    else
                    {
                        this.routePoints[this.maxNumberPoint].Usage = GPSPointUsage.NextPointByRoute;
                        this.OnChangeRoutePointEvent?.Invoke(
                            this,
                            new RouteItemChangedEventArgs(
                                this.nextRoutePoint,
                                this.routePoints[this.maxNumberPoint]));
                    }

                    break;
                // Both calculators return only Reached, OnRoute or OutOfRoute, so this branch is
                // not hit by the shown calculators.
                default:
                    throw new ArgumentOutOfRangeException(next.ToString());
            }

            // The distance is scaled by 1000 and feeds the time below: 500 at CurrentSpeed 30
            // gives 500 / 30000 * 3600 = 60 seconds. Point (0, 0) is used when nextRoutePoint is
            // null.
            this.DistanceRoutePoint = currentPoint.DistanceFromPoint(
                                          (this.nextRoutePoint as GPSPoint) ?? new GPSPoint(0, 0)) * 1000;
            this.TimeRoutePoint = this.CurrentSpeed > 0
                                      ? TimeSpan.FromSeconds(this.DistanceRoutePoint / (this.CurrentSpeed * 1000d) * 3600)
                                      : TimeSpan.Zero;
        }
        #endregion

        #region Вычисления

        /// <summary>
        /// Функция вычисляет следующую точку на маршруте, в зависимости от курса
        /// </summary>
        /// <param name="currentPoint">Текущая координата</param>
        /// <returns>Номер следующей точки</returns>
        private double CalcaulateNextPointOnCourse(GPSPoint currentPoint)
        {
            // Starts from the first route point; a later point replaces it only if it is closer
            // and matches nextPointByRoute by Numeration.
            GPSPoint nearestRouteNode = this.routePoints.First();
            var nearestIndex = 0;

            // FirstOrDefault yields null when no point is marked, and the Numeration access below
            // then throws NullReferenceException.
            GPSPoint nextRouteNode = this.routePoints.FirstOrDefault(x => x.Usage == GPSPointUsage.NextPointByRoute);
            int currentNextPoint = this.routePoints.FindIndex(
                x => string.Compare(x.Numeration, nextRouteNode.Numeration, StringComparison.OrdinalIgnoreCase) == 0);

            // The search starts one point before the marked point; when FindIndex returns -1,
            // Math.Max makes it start at 0.
            for (int i = Math.Max(0, currentNextPoint - 1); i < this.routePoints.Count; i++)
            {
                if (i < this.routePoints.Count && currentPoint.DistanceFromPoint(this.routePoints[i]) <
                    currentPoint.DistanceFromPoint(nearestRouteNode))
                {
                    if (this.nextPointByRoute != null && string.Compare(
                            this.nextPointByRoute.Numeration,
                            this.routePoints[i].Numeration,
                            StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        nearestRouteNode = this.routePoints[i];
                        nearestIndex = i;
                    }
                }
            }

            int temp;
            // Being inside radiusArrival of the marked point counts as Reached, whatever the
            // heading.
            if (currentPoint.DistanceFromPoint(nextRouteNode) < this.radiusArrival)
            {
                temp = (int)RouteState.Reached;
            }
            else
            {
                // Both points are projected from the position along the inverted bearing from the
                // marked point to the position: one at radiusArrival, one at the full current
                // distance. OnRoute is reported when the first lands nearer the marked point.
                GPSPoint nextDist = currentPoint.GetCoordsPointFrom(
                    CourseInRadian.Create(nextRouteNode.DirectionToPoint(currentPoint)).Invert(),
                    this.radiusArrival,
                    RadianOrDegree.Radian);
                GPSPoint currentDist = currentPoint.GetCoordsPointFrom(
                    CourseInRadian.Create(nextRouteNode.DirectionToPoint(currentPoint)).Invert(),
                    currentPoint.DistanceFromPoint(nextRouteNode),
                    RadianOrDegree.Radian);

                // Проверка движения в сторону маршрута
                if (nextDist.DistanceFromPoint(nextRouteNode) < currentDist.DistanceFromPoint(nextRouteNode))
                {
                    temp = (int)RouteState.OnRoute;
                }
                else
                {
                    temp = (int)RouteState.OutOfRoute;
                }
            }

            // Here nextNumberPoint holds a list index, which UpdateData uses directly;
            // nearestIndex stays 0 when no candidate qualified.
            this.nextNumberPoint = nearestIndex;
            this.nearestRoutePoint = nearestRouteNode;

            return temp;
        }

        private double CalcaulateClosestPointOnCourse(
            GPSPoint currentPoint,
            int searchAngle = 10,
            int delayTime = 30)
        {
            // Defaults to the first point, and stays so when no candidate passes the checks below.
            GPSPoint routePoint = this.routePoints.First();

            // Unlike the course-mode method, First throws InvalidOperationException when no point
            // is marked.
            GPSPoint nextRouteNode = this.routePoints.First(x => x.Usage == GPSPointUsage.NextPointByRoute);
            int currentNextPoint = this.routePoints.FindIndex(
                x => string.Compare(x.Numeration, nextRouteNode.Numeration, StringComparison.OrdinalIgnoreCase) == 0);

            for (int i = Math.Max(0, currentNextPoint - 1); i < this.routePoints.Count; i++)
            {
                // Расчитывать курс в зависимости, если рассчитана информация по текущей точка маршрута.

                if (i < this.routePoints.Count)
                {
                    if (currentPoint.DistanceFromPoint(this.routePoints[i])
                        < currentPoint.DistanceFromPoint(routePoint))
                    {
                        if (this.nextPointByRoute != null
                            && string.Compare(
                                this.nextPointByRoute.Numeration,
                                this.routePoints[i].Numeration,
                                StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            // Bearing from the target to the position, in degrees. Convert.ToInt32
                            // rounds it, to even on .5, so 12.5 becomes 12.
                            double deg = DirectionInRadian.Create(this.nextRoutePoint.DirectionToPoint(currentPoint)).Deg;
                            int direction = System.Convert.ToInt32(deg, System.Globalization.CultureInfo.InvariantCulture);
                            // The magnetic bearing is compared with the target's MaxSpeedAngle,
                            // and the candidate is accepted only when the difference is below
                            // anglePointCapture. The difference is taken around the circle, so 359
                            // and 1 count as 2 degrees apart.
                            int delta = Math.Abs(
                                CalculateMagneticAnlge(direction, (int)currentPoint.MagneticDeclination) - this.nextRoutePoint.MaxSpeedAngle) % 360;
                            delta = Math.Min(delta, 360 - delta);

                            // Если найдиная точка находится по курсу, учитываем ее условия и погрешность
                            if (delta < this.anglePointCapture)
                            {
                                routePoint = this.routePoints[i];
                            }
                        }
                    }
                }
            }

            List<GPSPoint> pointForMinimal;
            int position;
            int nextNum = this.routePoints.First(x => x.Usage == GPSPointUsage.NextPointByRoute).PointNumber;

            // Проверка, если в списке найдено больше одной точки, то выбираем точку, которая дальше по маршруту
            if (this.routePoints.Count(
                    x => string.Compare(x.Numeration, routePoint.Numeration, StringComparison.OrdinalIgnoreCase) == 0) > 1)
            {
                pointForMinimal = this.routePoints.Where(
                        x => string.Compare(x.Numeration, routePoint.Numeration, StringComparison.OrdinalIgnoreCase) == 0)
                    .ToList();
                double[] distance = new double[pointForMinimal.Count];
                for (int i = 0; i < pointForMinimal.Count; i++)
                {
                    distance[i] = pointForMinimal[i].DistanceFromPoint(currentPoint);
                }

                // The nearest copy is taken. When distances are equal, the copy found first in the
                // list wins.
                position = Array.IndexOf(distance, distance.Min());

                routePoint = pointForMinimal[position];
                // UpdateData indexes the list with nextNumberPoint, so taking PointNumber here
                // relies on it equalling the point's list position.
                this.nextNumberPoint = routePoint.PointNumber;
            }

            int temp;
            // Reached when the chosen point carries the same label as the marked target.
            if (string.Compare(nextRouteNode.Numeration, routePoint.Numeration, StringComparison.OrdinalIgnoreCase) == 0)
            {
                temp = (int)RouteState.Reached;
            }
            else
            {
                // Otherwise the state depends on history: OnRoute if any unmarked point has
                // IsReached set, else OutOfRoute. OutOfRoute leaves nextNumberPoint as it was,
                // unless the duplicate branch above set it.
                if (this.routePoints.Count(x => x.Usage == GPSPointUsage.PointByRoute && x.IsReached) >= 1)
                {
                    temp = (int)RouteState.OnRoute;
                    this.nextNumberPoint = routePoint.PointNumber;
                }
                else
                {
                    temp = (int)RouteState.OutOfRoute;
                }
            }

            // Kept for GetNearestRoutePoint and for the FollowRoute setter's recomputation.
            this.nearestRoutePoint = routePoint;

            return temp;
        }

        private int CompareRoutePoints(GPSPoint p1, GPSPoint p2)
        {
            // Returns 0 only when both arguments are non-null and equal by Equals; any null
            // argument, even both, gives -1.
            if (p1 == null || p2 == null)
            {
                return -1;
            }

            if (p1.Equals(p2))
            {
                return 0;
            }

            return p1.Equals(p2) ? 0 : -1;
        }

        private void CalculateRouteDistanceCourseAndTime()
        {
            double sumDistance = 0d;
            DirectionInRadian directionTo;
            CourseInRadian courseAtPointKnowNextPoint;
            // Gives each point the inverted course of its incoming leg as RoadCourseForNode, with
            // 0 for the first point, and adds each outgoing leg to a running sum. The sum is
            // stored after adding the outgoing leg, so with legs of 2 and 3 the three points get
            // 2, 5 and 5.
            for (int i = 0; i < this.routePoints.Count; i++)
            {
                if (i == 0)
                {
                    this.routePoints[i].RoadCourseForNode = DirectionInRadian.Create(0);
                }
                else
                {
                    directionTo = this.routePoints[i - 1].DirectionToPoint(this.routePoints[i]);
                    // A leg whose direction is not IsReal sets no course, and in the block below
                    // adds no distance or time.
                    if (directionTo.IsReal)
                    {
                        courseAtPointKnowNextPoint = CourseInRadian.Create(directionTo).Invert();
                        this.routePoints[i].RoadCourseForNode = DirectionInRadian.Create(courseAtPointKnowNextPoint);
                    }
                }

                if (i != this.routePoints.Count - 1)
                {
                    directionTo = this.routePoints[i].DirectionToPoint(this.routePoints[i + 1]);
                    if (directionTo.IsReal)
                    {
                        sumDistance += this.routePoints[i].DistanceFromPoint(this.routePoints[i + 1]);

                        courseAtPointKnowNextPoint = CourseInRadian.Create(directionTo).Invert();
                        // Writes the same course that the next iteration computes for point i + 1
                        // from its incoming leg.
                        this.routePoints[i + 1].RoadCourseForNode = DirectionInRadian.Create(courseAtPointKnowNextPoint);

                        // Every point except the last gets its time here, which is zero while
                        // CurrentSpeed is not positive.
                        this.routePoints[i].TimeFromPosRouteNode = this.CalculateRouteTime(i);
                    }
                }

                this.routePoints[i].DistanceFromPosRouteNode = sumDistance;
            }
        }

        private TimeSpan CalculateRouteTime(int indexRoute)
        {
            TimeSpan result;

            // Zero when speed is not positive or indexRoute is the last point; the second check
            // also keeps indexRoute + 1 inside the list.
            if (this.CurrentSpeed <= 0 || indexRoute + 1 >= this.routePoints.Count)
            {
                return TimeSpan.Zero;
            }

            // Sums the distances from every route point to point indexRoute + 1, divides by speed
            // to get hours, then converts to seconds: a sum of 6 at speed 60 gives 0.1 h, which is
            // 360 seconds.
            result = TimeSpan.FromSeconds(
                this.routePoints.Sum(x => x.DistanceFromPoint(this.routePoints[indexRoute + 1])) / this.CurrentSpeed * 3600);

            return result;
        }

        #endregion

        #region Внутренние методы

        /// <summary>
        /// Метод для вызова события OnChange
        /// </summary>
        /// <param name="prop">Свойство</param>
        private void ChangeProperty(string prop)
        {
            // The null-conditional invoke does nothing when no handler is subscribed.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(prop));
        }

        #endregion

        public static int CalculateMagneticAnlge(int realAngle, int magneticDeclination)
        {
            // Subtracts the declination and wraps the result into 0 to 359. Adding 360 keeps the
            // dividend non-negative for differences down to -360; for example, 10 and 15 give (-5
            // + 360) % 360 = 355.
            return ((realAngle - magneticDeclination) + 360) % 360;
        }
    }
}
