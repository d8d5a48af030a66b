using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml.Serialization;
using System.Collections.ObjectModel;
using Data.Gis.Model.Style;
using Data.Gis.Model.BaseObject;
using Data.Gis.Model.GeoObject.Geometries;
using Point = Data.Gis.Model.GeoObject.Geometries.Point;
using Data.Gis.Model.GeoObject;

namespace Data.Gis.Model.BaseObject
{
    /// <summary>
    /// Описывает точку на карте
    /// </summary>
    [Serializable]
    public class GPSPoint : Point, IDrawBitmap
    {
        #region Fields
        /// <summary>
        /// Поле для GradusX
        /// </summary>
        private int _gradusX;
        /// <summary>
        /// Поле для MinuteX
        /// </summary>
        private int _minuteX;
        /// <summary>
        /// Поле для GradusY
        /// </summary>
        private int _gradusY;
        /// <summary>
        /// Поле для MinuteY
        /// </summary>
        private int _minuteY;
        private int _RotateDX;
        private int _RotateDY;

        public override string ID { get; set; }

        public override object ID2 { get; set; }

        [XmlIgnore]
        public override object Style { get; set; }

        public override string Name { get; set; }

        private List<KeyValuePair<string, object>>
            _namedProperties1 = new List<KeyValuePair<string, object>>();

        public override
            List<KeyValuePair<string, object>>
            NamedProperties
        {
            get { return _namedProperties1; }
            set { _namedProperties1 = value; }
        }

        public override string Label { get; set; }

        public override string Hint { get; set; }

        public override bool Visible { get; set; }

        public bool IsSelected { get; set; }
        #endregion

        #region Calculated Properties
        /// <summary>
        /// Градусы X
        /// </summary>
        [XmlIgnore]
        public int GradusX { get { return this._gradusX; } }

        /// <summary>
        /// Минуты X (x 100 000)
        /// </summary>
        [XmlIgnore]
        public int MinuteX { get { return this._minuteX; } }

        /// <summary>
        /// Градусы Y
        /// </summary>
        [XmlIgnore]
        public int GradusY { get { return this._gradusY; } }

        /// <summary>
        /// Минуты Y (x 100 000)
        /// </summary>
        [XmlIgnore]
        public int MinuteY { get { return this._minuteY; } }

        /// <summary>
        /// Дата и время получения
        /// </summary>
        public DateTime DateTime { get; set; }
        /// <summary>
        /// Дата редактирования
        /// </summary>
        public DateTime DEdit { get; set; }

        /// <summary>
        /// Северная/Южная широта
        /// </summary>
        [XmlIgnore]
        public char NS { get; set; }

        /// <summary>
        /// Западная/Восточная долгота
        /// </summary>
        [XmlIgnore]
        public char WE { get; set; }

        /// <summary>
        /// Скорость
        /// </summary>
        public int Speed { get; set; }

        /// <summary>
        /// Курс
        /// </summary>
        public double Course { get; set; }

        /// <summary>
        /// Высота
        /// </summary>
        public int Altitude { get; set; }

        /// <summary>
        /// Достоверность данных
        /// </summary>
        public bool Reliability { get; set; }

        /// <summary>
        /// Длина от предыдущей точки
        /// </summary>
        public double Length { get; set; }

        public int TimeLength { get; set; }

        /// <summary>
        /// Порядковый номер
        /// </summary>
        public virtual int Number { get; set; }
        #endregion
        #region Independent Properties
        [XmlIgnore]
        public override object Tag { get; set; }
        #endregion
        /// <summary>
        /// X
        /// </summary>
        public override double X
        {
            get
            {
                return base.X;
            }
            set
            {
                // Longitude's setter already stores into base.X and refreshes the degree and
                // minute fields. The chained assignment then stores the same value into base.X
                // again.
                Longitude = base.X = value;
                SetGradMinLon();
            }
        }
        /// <summary>
        /// Y
        /// </summary>
        public override double Y
        {
            get
            {
                return base.Y;
            }
            set
            {
                // Same pattern as X: latitude is stored and its degree and minute fields are
                // recomputed.
                Latitude = base.Y = value;
                SetGradMinLat();
            }
        }

        /// <summary>
        /// Внешний контур полигона, заданного в полином описывается
        /// </summary>
        public DrawLinearRing ExteriorRing { get; set; }

        public string LayerName { get; set; }

        /// <summary>
        /// Посчитанный Курс рассчитывается из DX и DY
        /// </summary>
        [XmlIgnore]
        public float CalculatedCourse
        {
            get
            {
                float courseCalc = 0;
                // The course is the angle of the last displacement set by CalculateCourse,
                // measured from the DY axis. The cast to short drops the fractional degrees. For
                // example, DX = 100 and DY = 100 gives 45, and DX = 100 and DY = -100 gives -45 +
                // 180 = 135.
                if (_RotateDY != 0)
                {
                    courseCalc = (short)(Math.Atan((double)_RotateDX / _RotateDY) / Math.PI * 180.0);
                }
                else
                {
                    // When DY is zero, Atan is avoided: a non-negative DX gives 90 and a negative
                    // DX gives 270.
                    if (_RotateDX >= 0)
                        courseCalc = 90;
                    if (_RotateDX < 0)
                        courseCalc = 270;
                }
                if (_RotateDY < 0)
                    courseCalc += 180;
                return courseCalc;
            }
        }

        /// <summary>
        /// Долгота
        /// </summary>
        public virtual double Longitude
        {
            get { return X; }
            set { base.X = value; SetGradMinLon(); }
        }
        /// <summary>
        /// Широта
        /// </summary>
        public virtual double Latitude
        {
            get { return Y; }
            set { base.Y = value; SetGradMinLat(); }
        }

        [XmlIgnore]
        public System.Drawing.Point DevicePoint { get; set; }
        #region Ctor
        /// <summary>
        /// Пустой конструктор
        /// </summary>
        public GPSPoint()
            : this(0, 0)
        { }
        /// <summary>
        /// Дополнитеьный конструктор
        /// </summary>
        /// <param name="Lat"></param>
        /// <param name="Lon"></param>
        public GPSPoint(double Lat, double Lon)
            : this(null, null, Lat, Lon)
        { }
        /// <summary>
        /// Дополнитеьный конструктор
        /// </summary>
        /// <param name="Lat"></param>
        /// <param name="Lon"></param>
        /// <param name="DateTime"></param>
        public GPSPoint(double Lat, double Lon, DateTime DateTime)
            : this(null, null, Lat, Lon, DateTime)
        { }
        /// <summary>
        /// Доп конструктор
        /// </summary>
        /// <param name="ID"></param>
        /// <param name="Name"></param>
        /// <param name="Lat"></param>
        /// <param name="Lon"></param>
        public GPSPoint(string ID, string Name, double Lat, double Lon)
            : this(ID, Name, Lat, Lon, DateTime.MinValue)
        { }
        /// <summary>
        /// Доп конструктор
        /// </summary>
        /// <param name="ID"></param>
        /// <param name="Lat"></param>
        /// <param name="Lon"></param>
        /// <param name="DateTime"></param>
        public GPSPoint(string ID, double Lat, double Lon, DateTime DateTime)
            : this(ID, null, Lat, Lon, DateTime)
        { }
        /// <summary>
        /// Доп конструктор
        /// </summary>
        /// <param name="ID"></param>
        /// <param name="Name"></param>
        /// <param name="Lat"></param>
        /// <param name="Lon"></param>
        /// <param name="DateTime"></param>
        public GPSPoint(string ID, string Name, double Lat, double Lon, DateTime DateTime)
            : base(Lon, Lat)
        {

            this.ID = ID;
            this.Name = Name;
            this.DateTime = DateTime;
            Latitude = Lat;
            Longitude = Lon;
            NamedProperties = new List<KeyValuePair<string, object>>();
            SetGradMinLat();
            SetGradMinLon();
            Visible = true;
        }
        /// <summary>
        /// Конструктор копирования
        /// </summary>
        /// <param name="arg"></param>
        public GPSPoint(GPSPoint arg)
        {
            // This copy constructor skips the other constructors, so NamedProperties stays as the
            // field initializer left it when the source list is null. A non-null Style must be a
            // StyleSet, or the cast throws.
            ID = arg.ID;
            ID2 = arg.ID2;
            Name = arg.Name;
            Latitude = arg.Latitude;
            Longitude = arg.Longitude;
            Visible = arg.Visible;
            Speed = arg.Speed;
            Altitude = arg.Altitude;
            Course = arg.Course;
            DateTime = arg.DateTime;
            if (arg.Style != null)
                Style = ((StyleSet)arg.Style).Clone();
            Reliability = arg.Reliability;
            Label = arg.Label;
            Hint = arg.Hint;
            if (arg.NamedProperties != null)
            {
                this.NamedProperties = new List<KeyValuePair<string, object>>();
                foreach (var namedProp in arg.NamedProperties)
                    this.NamedProperties.Add(new KeyValuePair<string, object>(namedProp.Key, namedProp.Value));
            }
        }
        /// <summary>
        /// Вычисление градусов и минут широты
        /// </summary>
        private void SetGradMinLat()
        {
            // A NaN value, or one outside the int range, leaves the previous degree, minute and
            // hemisphere fields untouched, because Convert.ToInt32 would throw on it.
            if (Latitude < Int32.MinValue || Latitude > Int32.MaxValue || double.IsNaN(Latitude)) return;
            // Convert.ToInt32 rounds half to even. Subtracting 0.5 makes it yield the integer part
            // for fractional values: 55.75 becomes 55.25, which rounds to 55.
            _gradusY = Convert.ToInt32(Latitude - 0.5);
            // Minutes are kept in thousandths of a minute, 60000 per degree. For 55.75, (0.75 /
            // 100 * 60 * 100000) gives 45000, which is 45.000 minutes.
            _minuteY = Convert.ToInt32((Latitude - _gradusY) / 100.0 * 60.0 * 100000.0);
            NS = Latitude >= 0 ? 'N' : 'S';
        }
        /// <summary>
        /// Вычисление градусов и минут долготы
        /// </summary>
        private void SetGradMinLon()
        {
            if (Longitude < Int32.MinValue || Longitude > Int32.MaxValue || double.IsNaN(Longitude)) return;
            _gradusX = Convert.ToInt32(Longitude - 0.5);
            _minuteX = Convert.ToInt32((Longitude - _gradusX) / 100.0 * 60.0 * 100000.0);
            WE = Longitude >= 0 ? 'E' : 'W';
        }
        /// <summary>
        /// Конструктор для преобразования входного буфера GPGAA
        /// </summary>
        /// <param name="b1y"></param>
        /// <param name="b2y"></param>
        /// <param name="b3y"></param>
        /// <param name="b1x"></param>
        /// <param name="b2x"></param>
        /// <param name="b3x"></param>
        /// <remarks> 
        /// Байты b1x, b2y и.т.д. – дополнительные, нужны для расчета градусов и минут.
        /// То есть:  b1X, b2x и b3X дают число градусов, а b1y, b2X и b3y – минуты. 
        /// Все они (вместе с b3x и b3y) дают координаты X и Y.
        /// </remarks>
        public GPSPoint(byte b1y, byte b2y, byte b3y, byte b1x, byte b2x, byte b3x)
        {
            _gradusY = b1y;
            // Degrees come from one byte and minutes from a little-endian 16-bit pair, in
            // thousandths of a minute. For example, b2 = 0x10 and b3 = 0x27 give 10000, which adds
            // 10000 / 60000 ≈ 0.1667 degree.
            _minuteY = b2y + b3y * 256;
            _gradusX = b1x;
            _minuteX = b2x + b3x * 256;
            // Setting Longitude and Latitude calls SetGradMinLon and SetGradMinLat, which
            // recompute the degree and minute fields from the decimal values in place of the raw
            // byte values.
            Longitude = _gradusX + _minuteX / 60000.0;
            Latitude = _gradusY + _minuteY / 60000.0;
        }
        /// <summary>
        /// Конструктор для создания новой точки на основании смещения точки
        /// </summary>
        /// <param name="pnt">Исходная точка</param>
        /// <param name="dx">Смещение по X</param>
        /// <param name="dy">Смещение по Y</param>
        public GPSPoint(GPSPoint pnt, int dx, int dy)
        {
            // The offsets are in thousandths of a minute. At most one degree is carried or
            // borrowed, so |dx| and |dy| must stay below 60000. For example, minute 59000 plus dx
            // 2000 gives 61000, which becomes the next degree with minute 1000.
            if (Math.Abs(pnt._minuteX + dx) < 60000 && pnt._minuteX + dx >= 0)
            {
                _gradusX = pnt._gradusX;
                _minuteX = pnt._minuteX + dx;
            }
            else if (Math.Abs(pnt._minuteX + dx) >= 60000)
            {
                _gradusX = pnt._gradusX + 1;
                _minuteX = pnt._minuteX + dx - 60000;
            }
            else
            {
                _gradusX = pnt._gradusX - 1;
                _minuteX = pnt._minuteX + dx + 60000;
            }

            if (Math.Abs(pnt._minuteY + dy) < 60000 && pnt._minuteY + dy >= 0)
            {
                _gradusY = pnt._gradusY;
                _minuteY = pnt._minuteY + dy;
            }
            else if (Math.Abs(pnt._minuteY + dy) >= 60000)
            {
                _gradusY = pnt._gradusY + 1;
                _minuteY = pnt._minuteY + dy - 60000;
            }
            else
            {
                _gradusY = pnt._gradusY - 1;
                _minuteY = pnt._minuteY + dy + 60000;
            }

            Longitude = _gradusX + _minuteX / 60000.0;
            Latitude = _gradusY + _minuteY / 60000.0;
        }
        #endregion

        /// <summary>
        /// Вычисляет дистанцию между двумя точками по формуле (1)
        /// </summary>
        /// <param name="other">Другая точка</param>
        /// <returns></returns>
        public double Distance1(GPSPoint other)
        {
            return GeoMath.Distance3(this, other);
        }

        /// <summary>
        /// Вычисляет дистанцию между двумя точками по формуле (2)
        /// </summary>
        /// <param name="other">Другая точка</param>
        /// <returns></returns>
        public double Distance2(GPSPoint other)
        {
            return GeoMath.Distance1(this, other);
        }

        /// <summary>
        /// Вычисление курса между двумя точками
        /// </summary>
        /// <param name="PreviousPoint">Предыдущая точка</param>
        public void CalculateCourse(GPSPoint PreviousPoint)
        {
            int DX = 0;
            int DY = 0;
            //вычисление DX			
            int gdx = PreviousPoint.GradusX - GradusX;
            // The minute difference is corrected by exactly 60000 whenever the degrees differ,
            // whatever the size of that degree difference. The stored DX and DY are current minus
            // previous, in thousandths of a minute.
            int mdx = PreviousPoint.MinuteX - MinuteX;
            if (gdx > 0) mdx += 60000;
            if (gdx < 0) mdx -= 60000;
            DX = -mdx;
            //вычисление DY
            int gdy = PreviousPoint.GradusY - GradusY;
            int mdy = PreviousPoint.MinuteY - MinuteY;
            if (gdy > 0) mdy += 60000;
            if (gdy < 0) mdy -= 60000;
            DY = -mdy;
            _RotateDX = DX;
            _RotateDY = DY;
        }

        #region toString() methods
        /// <summary>
        /// Преобразование точки в строковое представление
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return ToString(null, null);
        }
        /// <summary>
        /// Выводит информацию о точке в определённом формате
        /// </summary>
        /// <param name="format">Формат</param>
        /// <returns></returns>
        public string ToString(string format)
        {
            return ToString(format, null, null);
        }
        /// <summary>
        /// Выводит информацию о координате по заданной широте и долготе
        /// </summary>
        /// <param name="format">Формат</param>
        /// <param name="LatOrLon">Lat или Lon</param>
        /// <returns></returns>
        public string ToString(string format, string LatOrLon)
        {
            return ToString(format, LatOrLon, null);
        }
        /// <summary>
        /// Выводит информацию о координате по заданной широте и долготе
        /// </summary>
        /// <param name="format">Формат</param>
        /// <param name="LatOrLon">Lat или Lon</param>
        /// <param name="formatProvider">Информация о формате</param>
        /// <returns></returns>
        public string ToString(string format, string LatOrLon, IFormatProvider formatProvider)
        {
            return GetFormatString(format, Latitude, Longitude, LatOrLon, formatProvider);
        }

        /// <summary>
        /// Возвращает координата в определённом формате
        /// </summary>
        /// <param name="format">Формат</param>
        /// <param name="Latitude">Широта</param>
        /// <param name="Longitude">Долгота</param>
        /// <param name="LatOrLon">Определяет какую координату нужно выводить - Lat или Lon</param>
        /// <param name="formatProvider">Информация о формате</param>
        /// <returns></returns>
        public static string GetFormatString(string format, double Latitude, double Longitude, string LatOrLon = null, IFormatProvider formatProvider = null)
        {
            string s = "";
            // A null or empty format falls back to plain decimal degrees.
            if (format == null || format.Length == 0) format = "D";
            switch (format.ToUpper())
            {
                case "D":
                    // Each format puts latitude first, then one space, then longitude. The
                    // LatOrLon split below depends on that single separating space. A null
                    // formatProvider means the current culture is used.
                    s = string.Format(formatProvider, "{0:0#.00000}°{1} ", Math.Abs(Latitude), ((Latitude > 0) ? "N" : "S"));
                    s += string.Format(formatProvider, "{0:0##.00000}°{1}", Math.Abs(Longitude), ((Longitude > 0) ? "E" : "W"));
                    break;
                case "DSHORT":
                    s = string.Format(formatProvider, "{0:0#}° ", Math.Abs(Latitude));
                    s += string.Format(formatProvider, "{0:0##}°", Math.Abs(Longitude));
                    break;
                case "DFULLSHORT":
                    s = string.Format(formatProvider, "{0:0#.00000}° ", Math.Abs(Latitude));
                    s += string.Format(formatProvider, "{0:0##.00000}°", Math.Abs(Longitude));
                    break;
                case "DM":
                    int d, m;
                    double s1, s2;
                    bool b1, b2;
                    GetDM(out d, out s1, out b1, out m, out s2, out b2, Latitude, Longitude);
                    s = string.Format(formatProvider, "{0:0#}°{1:0#.000}'{2} ", d, s1, (b1 ? "N" : "S"));
                    s += string.Format(formatProvider, "{0:0##}°{1:0#.000}'{2}", m, s2, (b2 ? "E" : "W"));
                    break;
                case "DMSHORT":
                    int d1, m1;
                    double s11, s21;
                    bool b11, b21;
                    GetDM(out d1, out s11, out b11, out m1, out s21, out b21, Latitude, Longitude);
                    s = string.Format(formatProvider, "{0:0#}°{1:0#}' ", d1, s11);
                    s += string.Format(formatProvider, "{0:0##}°{1:0#}'", m1, s21);
                    break;
                case "DMFULLSHORT":
                    int d2, m2;
                    double s12, s22;
                    bool b12, b22;
                    GetDM(out d2, out s12, out b12, out m2, out s22, out b22, Latitude, Longitude);
                    s = string.Format(formatProvider, "{0:0#}°{1:0#.000}' ", d2, s12);
                    s += string.Format(formatProvider, "{0:0##}°{1:0#.000}'", m2, s22);
                    break;
                case "DMS":
                    int d3, m3, d4, m4;
                    double s13, s23;
                    bool b13, b23;
                    GetDMS(out d3, out m3, out s13, out b13, out d4, out m4, out s23, out b23, Latitude, Longitude);
                    s = string.Format(formatProvider, "{0:0#}°{1:0#}'{2:0#.0}\"{3} ", d3, m3, s13, (b13 ? "N" : "S"));
                    s += string.Format(formatProvider, "{0:0##}°{1:0#}'{2:0#.0}\"{3}", d4, m4, s23, (b23 ? "E" : "W"));
                    break;
                case "DMSSHORT":
                    int d5, m5, d6, m6;
                    double s15, s25;
                    bool b15, b25;
                    GetDMS(out d5, out m5, out s15, out b15, out d6, out m6, out s25, out b25, Latitude, Longitude);
                    // This short DMS form marks a southern or western value with a leading minus
                    // instead of a hemisphere letter.
                    string sn = ((b15) ? "" : "-");
                    string we = ((b25) ? "" : "-");
                    s = string.Format(formatProvider, "{3}{0:0#}°{1:0#}'{2:0#}\" ", d5, m5, s15, sn);
                    s += string.Format(formatProvider, "{3}{0:0##}°{1:0#}'{2:0#}\"", d6, m6, s25, we);
                    break;
                case "DMSFULLSHORT":
                    int d7, m7, d8, m8;
                    double s17, s27;
                    bool b17, b27;
                    GetDMS(out d7, out m7, out s17, out b17, out d8, out m8, out s27, out b27, Latitude, Longitude);
                    s = string.Format(formatProvider, "{0:0#}°{1:0#}'{2:0#.0}\" ", d7, m7, s17);
                    s += string.Format(formatProvider, "{0:0##}°{1:0#}'{2:0#.0}\"", d8, m8, s27);
                    break;

                default:
                    throw new ArgumentException("Coordinate.ToString(): Invalid formatting string.");
            }

            // "lat" returns the text before the first space and "lon" the text after it. The
            // comparison ignores case. Any other value returns both coordinates.
            if (!string.IsNullOrEmpty(LatOrLon) && LatOrLon.ToLower().Equals("lat"))
                return s.Split(' ')[0];
            else if (!string.IsNullOrEmpty(LatOrLon) && LatOrLon.ToLower().Equals("lon"))
                return s.Split(' ')[1];
            else
                return s;
        }

        /// <summary>
        /// Высчитывает градусы и минуты для широты и долготы
        /// </summary>
        /// <param name="latDeg">Градусы широты</param>
        /// <param name="latMin">Минуты широты</param>
        /// <param name="north">Северная или южная широта</param>
        /// <param name="lonDeg">Градусы долготы</param>
        /// <param name="lonMin">Минуты долготы</param>
        /// <param name="east">Восточная или западная долгота</param>
        /// <param name="Latitude">Широта</param>
        /// <param name="Longitude">Долгота</param>
        public static void GetDM(out int latDeg, out double latMin, out bool north,
            out int lonDeg, out double lonMin, out bool east, double Latitude, double Longitude)
        {
            north = Latitude >= 0;
            double a = Math.Abs(Latitude);
            // Degrees are the floor of the absolute value and minutes are the fraction times 60.
            // For example, -55.75 gives 55°, 45.0' and north = false.
            latDeg = (int)Math.Floor(a);
            latMin = (a - latDeg) * 60;

            east = Longitude >= 0;
            a = Math.Abs(Longitude);
            lonDeg = (int)Math.Floor(a);
            lonMin = (a - lonDeg) * 60;
        }

        /// <summary>
        /// Высчитывает градусы, минуты и секунды для широты и долготы
        /// </summary>
        /// <param name="latDeg">Градусы</param>
        /// <param name="latMin">Минуты</param>
        /// <param name="latSec">Секунды</param>
        /// <param name="north">Северная или южная широта</param>
        /// <param name="lonDeg">Градусы</param>
        /// <param name="lonMin">Минуты</param>
        /// <param name="lonSec">Секунды</param>
        /// <param name="east">Восточная или западная долгота</param>
        /// <param name="Latitude">Широта</param>
        /// <param name="Longitude">Долгота</param>
        public static void GetDMS(out int latDeg, out int latMin, out double latSec,
            out bool north, out int lonDeg, out int lonMin, out double lonSec,
            out bool east, double Latitude, double Longitude)
        {
            north = Latitude >= 0;
            double a = Math.Abs(Latitude);
            latDeg = (int)Math.Floor(a);
            a -= latDeg;
            // Rounding to six decimals before flooring stops values such as 29.9999999 from
            // dropping a whole minute.
            latMin = (int)Math.Floor(Math.Round(a * 60, 6));
            latSec = ((Math.Round(a * 60, 6)) - latMin) * 60d;
            // A seconds value that rounds to 60 becomes 0 and carries one minute. For example,
            // 12'59.97" becomes 13'0". A minute count that reaches 60 is not carried into degrees.
            CorrectCoords(ref latMin, ref latSec);

            east = Longitude >= 0;

            a = Math.Abs(Longitude);
            lonDeg = (int)Math.Floor(a);
            a -= lonDeg;
            lonMin = (int)Math.Floor(Math.Round(a * 60, 6));
            lonSec = ((Math.Round(a * 60, 6)) - lonMin) * 60;
            CorrectCoords(ref lonMin, ref lonSec);
        }

        /// <summary>
        /// Корректировка координаты для местной системы координат
        /// </summary>
        /// <param name="coord">Координата</param>
        /// <param name="childCoord">Дочерняя координта</param>
        public static void CorrectCoords(ref int coord, ref double childCoord)
        {
            // Only the seconds value that rounds to 60 is corrected. Anything else passes through
            // unchanged.
            if ((int)Math.Round(childCoord) == 60)
            {
                childCoord = 0;
                coord = coord + 1;
            }
        }
        #endregion

        /// <summary>
        /// Клонирование точки
        /// </summary>
        /// <returns></returns>
        public GPSPoint Clone()
        {
            // A missing Style is filled in on this source point itself, so calling Clone changes
            // the original.
            if (this.Style == null) this.Style = new StyleSet();
            // The copy goes through the constructor, so its degree, minute and hemisphere fields
            // are recomputed from the coordinates rather than copied.
            GPSPoint pt = new GPSPoint(ID, Latitude, Longitude, DateTime)
            {
                ID2 = ID2,
                Altitude = Altitude,
                Course = Course,
                Speed = Speed,
                Style = ((StyleSet)Style).Clone(),
                Visible = Visible,
                Name = Name,
                Reliability = Reliability,
                Label = Label,
                Hint = Hint,
                DEdit = DEdit,
                Number = Number,
                Tag = Tag,
                TimeLength = TimeLength
            };

            if (this.NamedProperties != null)
            {
                pt.NamedProperties = new List<KeyValuePair<string, object>>();
                foreach (var namedProp in this.NamedProperties)
                    pt.NamedProperties.Add(new KeyValuePair<string, object>(namedProp.Key, namedProp.Value));
            }
            return pt;
        }
        /// <summary>
        /// Копирование всех свойств точки в другую точку
        /// </summary>
        /// <param name="pnt"></param>
        public void CopyPropertiesTo(GPSPoint pnt)
        {
            pnt.ID = ID;
            pnt.ID2 = ID2;
            pnt.Name = Name;
            pnt.Latitude = Latitude;
            pnt.Longitude = Longitude;
            pnt.Visible = Visible;
            pnt.Speed = Speed;
            pnt.Altitude = Altitude;
            pnt.Course = Course;
            pnt.DateTime = DateTime;
            pnt.DEdit = DEdit;
            pnt.Reliability = Reliability;
            pnt.Label = Label;
            pnt.Hint = Hint;
            // Unlike Clone, this shares the same Style object instead of copying it, and it does
            // not touch NamedProperties, Number, Tag or TimeLength.
            pnt.Style = this.Style;
        }
        /// <summary>
        /// Парсинг строкового представления координат GPS точки
        /// </summary>
        /// <param name="lat">Координата в виде строки</param>
        /// <param name="lon">Координата в виде строки</param>
        /// <param name="format">Формат</param>
        /// <returns></returns>
        public static GPSPoint CreatePoint(string lat, string lon, string format)
        {
            double latD = 0, lonD = 0;
            // A null format throws NullReferenceException, and an unknown format throws
            // ArgumentException.
            switch (format.ToUpper())
            {
                case "D":
                    // Points are turned into commas and the text is parsed with the ru-RU culture,
                    // whose decimal separator is a comma. "55.75°" therefore parses as 55.75.
                    latD = double.Parse(lat.Replace("°", "").Replace('.', ','),
                        System.Globalization.CultureInfo.GetCultureInfo("ru-Ru"));
                    lonD = double.Parse(lon.Replace("°", "").Replace('.', ','),
                        System.Globalization.CultureInfo.GetCultureInfo("ru-Ru"));
                    break;
                case "DM":
                    latD = GMStoDecLat_Y(lat);
                    lonD = GMStoDecLon_X(lon);
                    break;
                case "DMS":
                    latD = GMSToDec3(lat);
                    lonD = GMSToDec3(lon);
                    break;
                default:
                    throw new ArgumentException("Coordinate.ToString(): Invalid formatting string.");
            }
            return new GPSPoint(latD, lonD);
        }
        /// <summary>
        /// Парсинг строки координат по формату ГМС в координаты в формате DEC
        /// </summary>
        /// <param name="coord">Координата в формате строки ГМС</param>
        /// <returns></returns>
        private static double GMSToDec3(string coord)
        {
            coord = coord.Trim();
            // Every degree, minute and second mark becomes '.', so the parts are degrees, minutes
            // and seconds in that order. For example, 55°30'36" gives 55 + (30 + 36/60) / 60 =
            // 55.51. The parsing uses the current culture.
            coord = coord.Replace('°', '.');
            coord = coord.Replace('\'', '.');
            coord = coord.Replace("\"", ".");
            string[] h = coord.Split('.');
            double s = 0;
            double m = 0;
            double d = 0;
            if (h.Length > 2 && h[2].Trim() != "") m = double.Parse(h[2]) / 60.0;
            if (h.Length > 1 && h[1].Trim() != "") s = (double.Parse(h[1]) + m) / 60.0;
            if (double.TryParse(h[0], out d))
                return h[0].Trim().StartsWith("-") ? d - s : d + s;
            // Unparseable degrees give NaN, and passing NaN into the point constructor skips the
            // degree and minute refresh.
            return double.NaN;
        }
        public static double GMStoDecLat_Y(string LAT)
        {
            string s = LAT.Trim();
            // One trailing comma is dropped. The number is then reformatted so that the first two
            // characters hold degrees and the two after the separator hold whole minutes. For
            // example, "55.30" gives 55 + 30/60 = 55.5. Text that cannot be parsed returns 0.
            if (s.EndsWith(",")) s = s.Substring(0, s.Length - 1);
            double res = 0;
            if (double.TryParse(s, out res))
            {
                s = Math.Abs(res).ToString("00.00");
                double d = double.Parse(s.Substring(0, 2));
                double m = double.Parse(s.Substring(3, 2));
                m = m / 60;
                return res < 0 ? -(d + m) : d + m;
            }
            else return 0;
        }
        public static double GMStoDecLon_X(string LON)
        {
            string s = LON.Trim();
            if (s.EndsWith(",")) s = s.Substring(0, s.Length - 1);
            double res = 0;
            if (double.TryParse(s, out res))
            {
                // Like the latitude parser, but with three degree digits: "037.30" gives 37 +
                // 30/60 = 37.5. Text that cannot be parsed returns 0.
                s = Math.Abs(res).ToString("000.00");
                double d = double.Parse(s.Substring(0, 3));
                double m = double.Parse(s.Substring(4, 2));
                m = m / 60;
                return res < 0 ? -(d + m) : d + m;
            }
            else return 0;
        }

        /// <summary>
        /// Задаёт картинку
        /// </summary>
        [XmlIgnore]
        public Bitmap Bitmap { get; set; }
        /// <summary>
        /// Imformations about bitmap file on Server, e.g. PreviewLink or target image name
        /// </summary>
        public string BitmapName { get; set; }
        /// <summary>
        /// Устанавливает размер картинки
        /// </summary>
        [XmlIgnore]
        public System.Drawing.Size BitmapSize { get { return System.Drawing.Size.Empty; } set { } }
    }

    /// <summary>
    /// Описывает коллекцию точек на карте
    /// </summary>
    [Serializable()]
    public class GPSPointCollection : Collection<GPSPoint>
    { }
}
