/*
 * Turns a stored bearing or distance into display text, either showing the stored number or
 * recomputing it from two points. The bound values are read by position: [0] is the stored value,
 * [1] the read-only flag, [2] the computed flag, [3] and [4] the fire longitude and latitude, [5]
 * a code, [6] a List<Okatok>, and [7] a flag that chooses which point is the origin. The parameter
 * "Azimut" selects a bearing, and any other parameter selects a distance. ConvertBack returns the
 * edited text for slot [0] and null for the rest.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Collections.Generic;
using System.Linq;

using Data.Galretia.Model.Old;
using Priravo.Controls.FireControls.Model;
using Data.Gis.Model.BaseObject;

namespace Priravo.Controls.FireControls.Converter
{
    public class AzimutNpUdalenNpConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // With no read-only value in slot [1], nothing is shown and the method returns null.
            if (values[1] != null)
            {
                bool isReadOnly = false;
                // Anything that does not parse as a boolean, such as an empty string, counts as
                // editable.
                if (!bool.TryParse(values[1].ToString(), out isReadOnly))
                    isReadOnly = false;

                string parameterString = System.Convert.ToString(parameter);
                if (parameterString == "Azimut")
                {
                    Decimal val = 0;
                    if (!Decimal.TryParse(System.Convert.ToString(values[0]), out val))
                        val = 0;

                    bool isComputed = false;
                    // In edit mode the stored bearing is turned by 180 degrees, wrapped into
                    // 0..359 and shown with two digits: 200 gives 380 % 360 = 20, shown as "20",
                    // and 10 gives "190". A read-only bearing that is not flagged as computed is
                    // shown unchanged. Only a read-only, computed bearing falls through to the
                    // recomputation below.
                    if (isReadOnly == false)
                        return ((val + 180) % 360).ToString("00");
                    else if (values[2] == null || !bool.TryParse(values[2].ToString(), out isComputed) || !isComputed)
                        return val.ToString("00");
                }

                // Both read-only distances and read-only computed bearings reach this point. In
                // edit mode a distance skips to the final return and is shown as stored.
                if (values[1] != null && isReadOnly == true)
                {
                    double lat = 0, lon = 0;
                    double lonFires = values[3] != null ? System.Convert.ToDouble(RoundData.RoundToFive(values[3])) : 0,
                    latFires = values[4] != null ? System.Convert.ToDouble(RoundData.RoundToFive(values[4])) : 0;
                    double lonALO = 0, latALO = 0;
                    // isReadOnly is reused here to hold the computed flag from slot [2]. A missing
                    // or unparseable flag means the stored value is kept.
                    if (values[2] == null || !bool.TryParse(values[2].ToString(), out isReadOnly))
                        isReadOnly = false;

                    if (values[2] != null && isReadOnly == true)
                    {
                        // The second point comes from the Okatok whose code equals slot [5]. If
                        // the list, the match or its coordinates are missing, that point stays at
                        // 0, 0.
                        List<Okatok> spisok = values[6] != null ? values[6] as List<Okatok> : null;

                        if (spisok != null)
                        {
                            var code = values[5] != null ? System.Convert.ToString(values[5]) : null;
                            var OkatokWhere = spisok.Where(q => q.code == code).FirstOrDefault();
                            if (OkatokWhere != null)
                            {
                                lonALO = OkatokWhere.lon != null ? System.Convert.ToDouble(RoundData.RoundToFive(OkatokWhere.lon.Value)) : 0;
                                latALO = OkatokWhere.lat != null ? System.Convert.ToDouble(RoundData.RoundToFive(OkatokWhere.lat.Value)) : 0;
                            }
                        }

                        // When slot [7] is true, the Okatok point is the origin and the fire is
                        // the target. Otherwise, including when slot [7] is null, the fire is the
                        // origin.
                        lat = (System.Convert.ToBoolean(values[7]) && values[7] != null) ? latALO : latFires;
                        lon = (System.Convert.ToBoolean(values[7]) && values[7] != null) ? lonALO : lonFires;
                        var oLat = (System.Convert.ToBoolean(values[7]) && values[7] != null) ? latFires : latALO;
                        var oLon = (System.Convert.ToBoolean(values[7]) && values[7] != null) ? lonFires : lonALO;

                        GPSPoint pointA = new GPSPoint(lat, lon);
                        GPSPoint pointB = new GPSPoint(oLat, oLon);

                        // The bearing from origin to target is wrapped into 0..359 and shown with
                        // at least two digits. The distance is GeoMath.Distance2 divided by 1000
                        // and rounded to one decimal, so 12345 gives 12.345, shown as "12.3".
                        if (parameterString == "Azimut")
                        {
                            return (Data.Gis.Model.GeoMath.GetAzim(pointA, pointB) % 360).ToString("00");
                        }
                        else
                            return System.Convert.ToString(decimal.Round(System.Convert.ToDecimal(Data.Gis.Model.GeoMath.Distance2(pointB, pointA) / 1000), 1));
                    }
                    // A value that is read-only but not computed is shown as stored.
                    return System.Convert.ToString(values[0]);
                }
                return System.Convert.ToString(values[0]);
            }
            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // ConvertBack has eight slots. Only slot [0], the stored value, carries the edited
            // text, and the others get null.
            return new object[] { value, null, null, null, null, null, null, null };
        }
    }
}
