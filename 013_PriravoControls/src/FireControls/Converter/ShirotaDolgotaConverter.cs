/*
 * Produces the latitude or longitude for a coordinate field, chosen by the parameter: "Dolgota"
 * gives longitude with 3 integer digits, anything else latitude with 2. Auto display (values[1])
 * must be on and the coordinate not marked as changed (values[2]). Then the Okatok in values[3] is
 * rounded, passed with the distance in values[5] and azimuth in values[4] to
 * GeoMath.GetPointByAzimuthAndDistance, and the resulting X or Y is formatted; without an Okatok,
 * values[0] is formatted instead. values[7] switches the text to degrees, minutes and seconds.
 * Otherwise values[0] is returned as a double, so that path yields a double and the auto path a
 * string.
 */
using Data.Gis.Model;
using Data.Gis.Model.BaseObject;
using Data.Gis.Model.GeoObject.Geometries;
using Data.Galretia.Model.Old;
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace Priravo.Controls.FireControls.Converter
{
    public class ShirotaDolgotaConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            #region Обработка входящих данных

            // A null values[1] is read as false, and no catch surrounds the parsing.
            var isAutoShowUnits = bool.TryParse(values[1]?.ToString(), out var isAutoShowWork);
            var isAutoShow = values[1] != null && isAutoShowWork;

            string type = (string)parameter;

            // pos is the number of digits the integer part is padded to.
            int pos = type == "Dolgota" ? 3 : 2;

            var isDegree = bool.TryParse(values[7]?.ToString(), out var isDegreeWork);
            var isDegreeRes = values[7] != null && isDegreeWork;

            #endregion

            #region Выполнение

            if (isAutoShow)
            {
                var IsChangeCoord = bool.TryParse(values[2]?.ToString(), out var IsChangeCoordWork);
                var isChange = values[2] != null && IsChangeCoordWork;

                if (!isChange)
                {
                    Okatok addressData = values[3] == null ? null : values[3] as Okatok;

                    if (addressData != null)
                    {
                        // An Okatok without both lat and lon yields null rather than falling back
                        // to values[0].
                        if (!addressData.lat.HasValue || !addressData.lon.HasValue)
                        {
                            return null;
                        }

                        // Both coordinates go through RoundData.RoundToFive before the GPSPoint is
                        // built, and a missing azimuth or distance counts as 0.
                        double shir = System.Convert.ToDouble(Priravo.Controls.FireControls.Model.RoundData.RoundToFive(addressData.lat.Value));
                        double dol = System.Convert.ToDouble(Priravo.Controls.FireControls.Model.RoundData.RoundToFive(addressData.lon.Value));

                        GPSPoint currentCoordinates =
                            new Data.Gis.Model.BaseObject.GPSPoint(shir, dol);

                        double azimut = values[4] != null ? System.Convert.ToDouble(values[4]) : 0;
                        double distant = values[5] != null ? System.Convert.ToDouble(values[5]) : 0;

                        GPSPoint point = GeoMath.GetPointByAzimuthAndDistance(currentCoordinates, distant, azimut, true);

                        // The result is cast to Point, where X is read as longitude and Y as
                        // latitude. Each is turned into text in the current culture before
                        // formatting.
                        if (type == "Dolgota")
                        {
                            var longitudeStringValue = System.Convert.ToString(((Data.Gis.Model.GeoObject.Geometries.Point)point).X);
                            return PositionValue(pos, longitudeStringValue, isDegreeRes);
                        }
                        else
                        {
                            var latitudeStringValue = System.Convert.ToString(((Data.Gis.Model.GeoObject.Geometries.Point)point).Y);
                            return PositionValue(pos, latitudeStringValue, isDegreeRes);
                        }
                    }

                    string value = System.Convert.ToString(values[0]);

                    return PositionValue(pos, value, isDegreeRes);
                }
            }

            // Reached when auto display is off or the coordinate was changed. Text that does not
            // parse gives 0, so "abc" returns 0 while "55" returns 55.
            double val = 0;
            if (!double.TryParse(values[0].ToString(), out val))
            {
                val = 0;
            }

            return val;

            #endregion
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // ConvertBack splits the text on spaces and sends each piece, as a string, to the
            // sources in order.
            var ss = System.Convert.ToString(value).Split(' ').ToArray<object>();
            return ss;
        }

        /// <summary>
        /// Форматирует координату: дополняет целую часть нулями до pos знаков либо переводит в градусы, минуты и секунды
        /// </summary>
        private string PositionValue(int pos, string value, bool Isdegree)
        {
            string str = value;

            // Empty text and "0" are returned unchanged.
            if (!string.IsNullOrEmpty(str) && str != "0")
            {
                // Only a comma counts as the decimal separator. Text without a comma skips this
                // block and goes to the integer padding below.
                int index = str.IndexOf(",");
                if (index != -1)
                {
                    if (Isdegree)
                    {
                        //Получаю градусы  из значения
                        var temp = ((int)System.Convert.ToDouble(value)).ToString();
                        //Получаю минуты из значения
                        double temp2 = System.Convert.ToDouble(value) % 1;
                        // For example, 55,7625 gives degrees "55", then 0,7625 × 60 = 45,75
                        // minutes, then 0,75 × 60 = 45 seconds, so the text is 55°45'45".
                        temp2 = temp2 * 60;
                        // Получаю Секунды без округления
                        double temp3 = temp2 % 1;
                        temp3 = temp3 * 60;
                        //Округление до целого
                        temp2 = System.Convert.ToInt32(temp3) == 60 ? temp2 + 1 : temp2;
                        temp3 = System.Convert.ToInt32(temp3) == 60 ? 0 : System.Convert.ToInt32(temp3);
                        //Формирую строку в виде 00°00'00"
                        str = temp.PadLeft(pos, '0') + "°" + ((int)temp2).ToString().PadLeft(2, '0') + "'" + ((int)temp3).ToString().PadLeft(2, '0') + "\"";
                    }
                    else
                    {
                        // Decimal form keeps the fraction and pads only the integer part, so
                        // "5,12345" with width 2 becomes "05,12345".
                        str = str.Substring(0, index).PadLeft(pos, '0') + str.Substring(index);
                    }


                }

                // Whole numbers are padded on the left, so "7" with width 3 gives "007". PadLeft
                // leaves text that is already longer as it is.
                if (index == -1 && str.Length != pos)
                {
                    str = str.PadLeft(pos, '0');
                }
            }
            return str;
        }
    }
}
