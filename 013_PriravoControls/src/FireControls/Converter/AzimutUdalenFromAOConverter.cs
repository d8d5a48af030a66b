/*
 * Recomputes a bearing or distance between an ALO point and a second point while the card is in
 * edit mode, and otherwise passes the stored value in slot [2] through. Slot [0] is the edit flag,
 * [3] and [4] are the second point's latitude and longitude, [5] is the ALO, and [6] and [7] are
 * two flags that block recomputation. The parameter "AzimutAO" gives the bearing, and anything
 * else gives the distance.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using Data.Galretia.Model.Old;
using Data.Gis.Model.BaseObject;
using Priravo.Controls.FireControls.Model;
using Data.Gis.Model;

namespace Priravo.Controls.FireControls.Converter
{
    public class AzimutUdalenFromAOConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool isEdit = false;
            if (!bool.TryParse(System.Convert.ToString(values[0]), out isEdit))
                isEdit = false;
            // Only a non-null slot [0] that parses as true enables recomputation.
            bool isEdit_val = (values[0] != null ? (isEdit == true ? true : false) : false);
            string parameterString = System.Convert.ToString(parameter);

            isEdit = false;
            if (!bool.TryParse(System.Convert.ToString(values[6]), out isEdit))
                isEdit = false;

            bool isDlWithSource = false;
            if (!bool.TryParse(System.Convert.ToString(values[7]), out isDlWithSource))
                isDlWithSource = false;


            // Recomputation also needs slots [6] and [7] to be false or unparseable, and an ALO in
            // slot [5].
            if (isEdit_val && !isEdit && !isDlWithSource && (values[5] != null))
            {
                double lat = 0, lon = 0;

                ALO ao = (values[5] != null ? values[5] as ALO : null);
                if (ao != null)
                {
                    // The ALO point stays at 0, 0 unless both its latitude and its longitude are
                    // set.
                    if (ao.nLat != null)
                        if (ao.nLon != null)
                        {
                            lat = System.Convert.ToDouble(RoundData.RoundToFive(ao.nLat.Value));
                            lon = System.Convert.ToDouble(RoundData.RoundToFive(ao.nLon.Value));
                        }
                }

                double latL = (values[3] != null ? System.Convert.ToDouble(RoundData.RoundToFive(values[3])) : 0), lonL = (values[4] != null ? System.Convert.ToDouble(RoundData.RoundToFive(values[4])) : 0);

                var p_la = new GPSPoint(lat, lon);
                var p_lo = new GPSPoint(latL, lonL);
                // The bearing runs from the ALO to the second point. The distance is Distance2
                // divided by 1000 and rounded to one decimal, so 12345 gives "12.3". The new value
                // is returned when it differs from the stored text, and the stored text is
                // returned otherwise.
                if (parameterString == "AzimutAO")
                {
                    var result = (GeoMath.GetAzim(p_la, p_lo) % 360).ToString("00");
                    if (result != System.Convert.ToString(values[2]))
                        return result;
                }
                else
                {
                    var result = decimal.Round(System.Convert.ToDecimal(GeoMath.Distance2(p_lo, p_la) / 1000), 1);
                    if (System.Convert.ToString(result) != System.Convert.ToString(values[2]))
                        return System.Convert.ToString(result);
                }
                return System.Convert.ToString(values[2]);
            }
            return System.Convert.ToString(values[2]);
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // The edited text goes back to slot [2], the stored value, and every other slot gets
            // null.
            return new object[] { null, null, value, null, null, null, null, null };
        }
    }
}
