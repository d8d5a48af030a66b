using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Torsalin.Common.Notification;
using Torsalin.Enums;
using Torsalin.UI.Adjustment;
using Torsalin.UI.Navigation;
using Torsalin.UI.Navigation.Service;
using Data.Gis.Model.BaseObject;
using Torsalin.Common.Notification.Entity;

namespace Priravo.Bkpo.UI.Controls.NavigationBar.Mediator
{
	/// <summary>
	/// Посредник для управления панелью навигации.
	/// </summary>
	public class NavigationBarMediator : INavigationBarMediator, IEntityMonitorSubscriber<AdjustmentNotification>
    {
        //панель навигации
        private NavigationBarControl _navigationBarControl;
        //формат координат
        private CoordinatesFormatEnum _coordinatesFormat = CoordinatesFormatEnum.Degrees;
        //дистанция
        private int _commonDistance;
        //признак северного полюса
        private bool _isGpsTrueDirection;
        //следим за координатой
        private GPSPoint _followGpsPoint;
		
        /// <summary>
        /// Получает NavigationBarControl.
        /// </summary>
        public System.Windows.Controls.UserControl NavigationBarControl
        {
            get
            {
                return _navigationBarControl;
            }
        }
        /// <summary>
        /// Получает или задает CoordinatesFormat.
        /// </summary>
        public CoordinatesFormatEnum CoordinatesFormat
        {
            get
            {
                return _coordinatesFormat;
            }
            set
            {
                _coordinatesFormat = value;
            }
        }

        /// <summary>
        /// Получает или задает MagneticVariationValue.
        /// </summary>
      	public int MagneticVariationValue { get; set; }
        /// <summary>
        /// Получает или задает SetMagneticVariation.
        /// </summary>
        public bool SetMagneticVariation { get; set; } = true;

        /// <summary>
        /// Получает CurrentFollowGpsPoint.
        /// </summary>
        public GPSPoint CurrentFollowGpsPoint { get; private set; }

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="NavigationBarMediator" />.
        /// </summary>
        public NavigationBarMediator(NavigationBarControl navigationBar)
        {
            _navigationBarControl = navigationBar ?? throw new ArgumentNullException(nameof(navigationBar));
        }
        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="NavigationBarMediator" />.
        /// </summary>
        public NavigationBarMediator(NavigationBarControl navigationBar, bool isMagneticVariation, int MagneticVariationValue)
        {
            _navigationBarControl = navigationBar ?? throw new ArgumentNullException(nameof(navigationBar));

            SetMagneticVariation = isMagneticVariation;
            this.MagneticVariationValue = MagneticVariationValue;
        }
        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="NavigationBarMediator" />.
        /// </summary>
        public NavigationBarMediator(NavigationBarControl navigationBar, CoordinatesFormatEnum coordinatesFormat)
        {
            _navigationBarControl = navigationBar ?? throw new ArgumentNullException(nameof(navigationBar));
            CoordinatesFormat = coordinatesFormat;
        }

        /// <summary>
        /// Переводит время в строку
        /// </summary>
        /// <param name="TimeLenght">время в секундах</param>
        /// <returns>строка</returns>
        private string ConvertTimeLength(int TimeLenght)
		{
            string time;
			var day = TimeSpan.FromSeconds(TimeLenght).Days;
			var hour = TimeSpan.FromSeconds(TimeLenght).Hours;
			// When a day or more remains only days and hours are shown, e.g. 90000 s gives "1д,
			// 1ч"; minutes are dropped.
			if (day > 0)
			{
				time = day + "д, " + hour + "ч";
			}
			else if (hour >= 10)
			{
				time = hour + "ч, " + TimeSpan.FromSeconds(TimeLenght).Minutes + "м";
			}
			else if (hour >= 1)
			{
				time = hour + "ч, ";
				if (TimeSpan.FromSeconds(TimeLenght).Minutes > 0)
				{
                    time += TimeSpan.FromSeconds(TimeLenght).Minutes + "м";
				}
			}
			else
			{
				time = TimeSpan.FromSeconds(TimeLenght).Minutes + "м";
			}
            return time;
		}

        /// <summary>
        /// Обрабатывает длину
        /// </summary>
        /// <param name="length">длина</param>
        /// <returns>строка</returns>
        private string ConvertLength(double length)
        {
            var dTextMeter = "м";
            var dTextKilo = "км";
            var dAdjustment = 0.0;
            var dIndex = length;
            // Zero or negative lengths produce an empty string, so no distance is shown rather
            // than "0м".
            if (dIndex <= 0)
            {
                return string.Empty;
            }
            // Above 999 m the value is shown in kilometres, so 1500 becomes "1.5км" and 999 stays
            // "999м"; rounding to two places uses the current culture's decimal separator.
            var adjustment = dIndex > 999 ? dAdjustment = dIndex / 1000 : dIndex;
            return Math.Round(adjustment, 2) + (dIndex > 999 ? dTextKilo : dTextMeter);
        }

        /// <summary>
        /// Приводит в порядок строку, исходя из настроек (Широта)
        /// </summary>
        /// <param name="Latitude"></param>
        /// <returns></returns>
        private string ConvertLatitude(double Latitude)
		{
			// Only one coordinate is set on PhotoData; the string form of the double depends on
			// the current culture, and GpsPhotoData does the formatting for each CoordinatesFormat
			// value.
			var photoData = new PhotoData()
			{
				Latitude = Convert.ToString(Latitude)
			};

			var gpsPhotoData = new GpsPhotoData(photoData);

			if (CoordinatesFormat == CoordinatesFormatEnum.Degrees)
			{
				return gpsPhotoData.Latitude;
			}
			else if (CoordinatesFormat == CoordinatesFormatEnum.Minutes)
			{
				return gpsPhotoData.LatitudeWithMinute;
			}
			else
			{
				return gpsPhotoData.LatitudeWithSecond;
			}
		}

        /// <summary>
        /// Приводим в порядок строку,исходя из настроек (Долгота)
        /// </summary>
        /// <param name="Longitude"></param>
        /// <returns></returns>
        private string ConvertLongitude(double Longitude)
		{
			var photoData = new PhotoData()
			{
				Longitude = Convert.ToString(Longitude)
			};

			var gpsPhotoData = new GpsPhotoData(photoData);

			if (CoordinatesFormat == CoordinatesFormatEnum.Degrees)
			{
				return gpsPhotoData.Longitude;
			}
			else if (CoordinatesFormat == CoordinatesFormatEnum.Minutes)
			{
				return gpsPhotoData.LongitudeWithMinute;
			}
			else
			{
				return gpsPhotoData.LongitudeWithSecond;
			}
        }
        /// <summary>
        /// Обработать GPS данные
        /// </summary>
        /// <param name="GPSPoint"></param>
        /// <returns></returns>
        private NavBarGpsPoint ConvertGPSPoint(GPSPoint GPSPoint)
		{
			if (GPSPoint == null)
			{
                return null;
            }
            // The point carries the current format, declination and true-north flag, so it must be
            // rebuilt after any of these change for the display to follow them.
            var val = new NavBarGpsPoint(this.CoordinatesFormat
			, GPSPoint.Heading
			, GPSPoint.Latitude
			, GPSPoint.Longitude
			, GPSPoint.Speed
            , GPSPoint.Time
			, GPSPoint.Altitude
			, MagneticVariationValue
			, _isGpsTrueDirection);

            return val;
		}
        /// <summary>
        /// Переобразовать GPS данные
        /// </summary>
        /// <param name="NavBarGpsPoint"></param>
        /// <returns></returns>
        private GPSPoint ConvertGPSPointBack(NavBarGpsPoint NavBarGpsPoint)
		{
			// Builds a GPSPoint from the displayed point's Point; throws if the argument or its
			// Point is null.
			return new GPSPoint
			{
				Latitude = NavBarGpsPoint.Point.Latitude,
                Longitude = NavBarGpsPoint.Point.Longitude,
                Heading = NavBarGpsPoint.Point.Heading,
                Altitude = NavBarGpsPoint.Point.Altitude,
                Time = NavBarGpsPoint.Point.Time,
                Speed = NavBarGpsPoint.Point.Speed,
                PdopCorrectionExists = NavBarGpsPoint.Point.PdopCorrectionExists,
                HdopCorrectionExists = NavBarGpsPoint.Point.HdopCorrectionExists,
                VdopCorrectionExists = NavBarGpsPoint.Point.VdopCorrectionExists
            };
		}
        /// <summary>
        /// Посчитать дистанцию
        /// </summary>
        /// <param name="currentNavigPoint">GPS новой точки</param>
        /// <returns>
        /// Дистанция
        /// </returns>
        private double CountDistanse(GPSPoint currentNavigPoint)
		{
			// Distance is measured from the point currently held as GpsUsingData, so it reflects
			// whatever the last update put there.
			var currentGps = ConvertGPSPointBack(_navigationBarControl.navigationData.GpsUsingData);
            return GpsHelper.GetDistanceBetweenPoints(currentGps, currentNavigPoint);
		}
        /// <summary>
        /// Посчитать время до точки
        /// </summary>
        /// <param name="distance"> дистанция</param>
        /// <param name="speed">скорость</param>
        /// <returns>время</returns>
        private string CountTimeLength(double distance, int speed)
		{
            int timeLength;
            const double errorSpeed = 0.1;
            const double secondsInMinute = 60;
            const double secondsInHour = 3600;
            var speedMs = speed / 3.6; //Метры в секунду из км/час
            var speedMh = speedMs / secondsInHour;
            // The km/h value is compared with 0.1, so any integer speed of 1 or more takes the
            // seconds branch: distance divided by metres per second gives seconds, e.g. 1000 m at
            // 36 km/h is 10 m/s, 100 s, "1м".
            if (speed > errorSpeed)
            {
                timeLength = (int)(distance / speedMs); //Секунды 
            }
            else
            {
                // Reached only for speed 0 or below; with 0 the divisor is zero, so the double
                // division gives infinity or NaN before the int cast.
                speedMh = speedMs / secondsInMinute;
                timeLength = (int)(distance / speedMh);
            }

            return ConvertTimeLength(timeLength);
        }
		
        /// <summary>
        /// Рассчитать время
        /// </summary>
        /// <param name="span">Тайм спан</param>
        /// <returns></returns>
        private string CountTimeLength(TimeSpan span)
        {
            const string zeroTime = "0м";
            const double minSeconds = 5;
            const double oneDay = 1;
            // A span from 0 to 5 seconds shows "0м"; other spans under one minute also show "0м"
            // because TotalMinutes < 1 is checked here, while one minute or more goes through
            // ConvertTimeLength. For example, 3 seconds gives "0м", 90 seconds gives "1м".
            var isTimeNothing = (span.TotalMinutes <= 0 || span.TotalSeconds > minSeconds) &&
                                span.TotalMinutes < oneDay;
            return isTimeNothing ? zeroTime : ConvertTimeLength((int)span.TotalSeconds);
        }

        /// <summary>
        /// Доступны ли данные
        /// </summary>
        /// <param name="reability">доступны</param>
        private void ReabilityData(bool reability)
		{
			_navigationBarControl.NavTimeIconPath.Visibility = reability ? Visibility.Visible : Visibility.Collapsed;
			_navigationBarControl.TimeLabel.Visibility = reability ? Visibility.Visible : Visibility.Collapsed;

			_navigationBarControl.NavDistIconPath.Visibility = reability ? Visibility.Visible : Visibility.Collapsed;
			_navigationBarControl.DistanceLabel.Visibility = reability ? Visibility.Visible : Visibility.Collapsed;
		}
        /// <summary>
        /// Сбросить информацию об объекте
        /// </summary>
        private void SetStartState()
		{
			// The reset point keeps the last known distance and the followed point so they stay
			// available while time and distance are hidden.
			var gps = new NavBarGpsPoint();
			gps.DistToCoursePoint = ConvertLength(_commonDistance);
            gps.NavigationPoint = ConvertGPSPoint(_followGpsPoint);
            _navigationBarControl.navigationData.GpsUsingData = gps;
			ReabilityData(false);
        }

        /// <summary>
        /// Обновить данные точки назначения, навигации, дистанции, а также дистанцию от gps точки
        /// </summary>
        /// <param name="gpsPoint">данные точки назначения для навигации</param>
        public void UpdateNav(Data.Gis.Model.BaseObject.GPSPoint gpsPoint)
		{
            // The followed point is stored before the null check so a later reset uses the cleared
            // value.
            _followGpsPoint = gpsPoint;

            if (gpsPoint == null)
            {
                SetStartState();
                return;
            }

            var gpsNav = ConvertGPSPoint(_followGpsPoint);

            _navigationBarControl.navigationData.GpsNavigationData = gpsNav;

		}

        /// <summary>
        /// Обновить данные для точки интереса (спутники, дистанция)
        /// </summary>
        /// <param name="GPSPoint"> Gps Данные нового объекта</param>
        /// <param name="commonDistance">Дистанция</param>
        /// <param name="satelliteCount">количество спутников</param>
        public void UpdateNavSatDist(GPSPoint GPSPoint, int commonDistance, int satelliteCount)
		{
            ReabilityData(true);

			var gpsNav = new NavBarGpsPoint();
            var gps = _navigationBarControl.navigationData.GpsUsingData;

			// Speed, satellites and HDOP are copied only when a previous point exists; otherwise
			// the new point starts with defaults and the incoming satellite count is lost.
			if (gps != null)
			{
				gpsNav.Speed = gps.Speed;
				gpsNav.Satellite = satelliteCount;
				// HDOP comes from the new object here, unlike UpdateNavSat, which keeps the
				// previous value; GPSPoint must not be null when a previous point exists.
				gpsNav.HDOP = GPSPoint.HDOP;
			}
			gpsNav.Distance = ConvertLength(commonDistance);
			_navigationBarControl.navigationData.GpsUsingData = gpsNav;
            // The stored distance is updated together with the displayed distance text.
            _commonDistance = commonDistance;
		}

        /// <summary>
        /// Обновить данные для точки интереса (спутники)
        /// </summary>
        /// <param name="GPSPoint"> Gps Данные нового объекта</param>
        /// <param name="satelliteCount">количество спутников</param>
        public void UpdateNavSat(GPSPoint GPSPoint, int satelliteCount)
		{
            ReabilityData(true);

			var gpsNav = new NavBarGpsPoint();
			var gps = _navigationBarControl.navigationData.GpsUsingData;

			if (gps != null)
			{
				gpsNav.Speed = gps.Speed;
				gpsNav.Satellite = satelliteCount;
				gpsNav.HDOP = gps.HDOP;
				gpsNav.Distance = gps.Distance;
				gpsNav.DistToCoursePoint = gps.DistToCoursePoint;
			}
			_navigationBarControl.navigationData.GpsUsingData = gpsNav;
		}

        /// <summary>
        /// Обновить данные для точки интереса (дистанция)
        /// </summary>
        /// <param name="commonDistance">Дистанция</param>
        public void UpdateDist(int commonDistance)
		{
			_commonDistance = commonDistance;

			// Assumes GpsUsingData is already set; a null value throws here.
			var gpsNav = _navigationBarControl.navigationData.GpsUsingData;
			gpsNav.Distance = ConvertLength(commonDistance);
			// Reassigning the same object lets the control react to the property being set.
			_navigationBarControl.navigationData.GpsUsingData = gpsNav;
		}

        /// <summary>
        /// Обновить данные для точки интереса (дистанция)
        /// </summary>
        /// <param name="GPSPoint"> Gps Данные нового объекта</param>
        /// <param name="commonDistance">Дистанция</param>
        public void UpdateNavDist(GPSPoint GPSPoint, int commonDistance)
		{
			ReabilityData(true);
			var gpsNav = new NavBarGpsPoint();
			var gps = _navigationBarControl.navigationData.GpsUsingData;

			if (gps != null)
			{
				// Speed is taken from the new object while satellites and HDOP come from the
				// previous point.
				gpsNav.Speed = GPSPoint.Speed;
				gpsNav.Satellite = gps.Satellite;
				gpsNav.HDOP = gps.HDOP;
			}
			_navigationBarControl.navigationData.GpsUsingData = gpsNav;
			// Must run after the new point is assigned so that the distance text is written onto
			// it rather than onto the replaced one.
			UpdateDist(commonDistance);
		}
		
        /// <summary>
        /// Следить за точкой
        /// </summary>
        /// <param name="gpsPoint">Указанная gps точка</param>
        public void SetFollowGpsPoint(GPSPoint gpsPoint)
        {
            CurrentFollowGpsPoint = gpsPoint;

            if (CurrentFollowGpsPoint == null)
            {
                // Without a followed point the extra data block is hidden and the remaining labels
                // get larger fonts and centred alignment to fill the space.
                _navigationBarControl.NavGpsData.Visibility = Visibility.Collapsed;
                _navigationBarControl.Font.FontSize = 24;
                _navigationBarControl.LabelSpeedDistance.FontSize = 20;

                _navigationBarControl.LabelSpeedDistance.VerticalAlignment = VerticalAlignment.Center;
            }
            else
            {
                _navigationBarControl.NavGpsData.Visibility = Visibility.Visible;
                _navigationBarControl.Font.FontSize = 18;
                _navigationBarControl.LabelSpeedDistance.FontSize = 16;

                _navigationBarControl.LabelSpeedDistance.VerticalAlignment = VerticalAlignment.Top;
            }
        }
        /// <summary>
        /// уведомить
        /// </summary>
        /// <param name="monitorEvent">событие</param>
        /// <param name="entities">коллекция</param>
        public void Notify(EntityMonitorEvent monitorEvent, ICollection<AdjustmentNotification> entities)
        {
            if (entities == null || entities.Count == 0)
            {
                return;
			}

			// Only the first notification in the collection is used; the rest are ignored.
			var currentTransport = entities.First();

            if (currentTransport.Monitor == null)
            {
                return;
            }

            //во главе угла лежит север? (для магнитного склонения)
            _isGpsTrueDirection = !currentTransport.Monitor.TurnMonitoringVehicle;
            MagneticVariationValue = currentTransport.Monitor.MonitoringVehicle.MagneticVariationValue;

			// Position is updated only when the vehicle has GPS enabled; the yaw offset below is
			// applied either way.
			if (currentTransport.Monitor.MonitoringVehicle.GpsEnable)
			{
				var gpsPoint = currentTransport.Monitor.GpsPoint;
				if (gpsPoint != null)
				{
					var value = ConvertGPSPoint(currentTransport.Monitor.GpsPoint);
					_navigationBarControl.navigationData.GpsNavigationData = value;
				}
			}

            _navigationBarControl.navigationData.YawingalOffset = currentTransport.Monitor.MonitoringVehicle.YawingalOffset;
        }
    }
}
