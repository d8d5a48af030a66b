/*
 * Converts GPS point lists to and from a line-based flight-plan text in which each line reads
 * PG(latitude;longitude); #n. ConvertToString numbers the lines from 1, and ConvertToPoints
 * expects that same numbering when it parses text back.
 */
namespace Data.Gis.Services.Converters
{
    using Model.BaseObject;
    using Model.Utility;

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    public class ZalaFlightPlanConverter
    {
        public static string ConvertToString(TypedCollection<GPSPoint> pnts)
        {
            return ConvertToString(pnts.ToList());
        }

        public static string ConvertToString(IEnumerable<GPSPoint> pnts)
        {
            string formatter = "PG({0};{1}); #{2}";

            StringBuilder str = new StringBuilder();
            int idx = 1;
            foreach (GPSPoint pnt in pnts)
            {
                // A point at 55.123456, 37.5 becomes PG(55.12346;37.50000); #1, rounded to five
                // decimals in the current culture.
                str.AppendLine(string.Format(formatter, pnt.Latitude.ToString("0.00000"), pnt.Longitude.ToString("0.00000"), idx++));
            }

           
            return str.ToString();
        }

        public static TypedCollection<GPSPoint> ConvertToPoints(string zalaFlightPlanText)
        {
            // Lines are split only on CRLF and empty ones are dropped, so idx counts non-empty
            // lines.
            var lst = zalaFlightPlanText.Split(new string[] {"\r\n"}, StringSplitOptions.RemoveEmptyEntries);
            TypedCollection<GPSPoint> result = new TypedCollection<GPSPoint>();

            int idx = 1;
            foreach (var s in lst)
            {
                // The suffix is removed only when its number equals the line's position; any
                // leftover text makes Double.Parse throw.
                var pnt = s.Replace("PG(", "").Replace("); #" + idx, "").Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                // Each point gets the first ten characters of a new Guid as its id, plus the
                // current time.
                GPSPoint newPnt = new GPSPoint(Guid.NewGuid().ToString().Substring(0, 10), Double.Parse(pnt[0]), Double.Parse(pnt[1]), DateTime.Now);
                newPnt.Number = idx;
                result.Add(newPnt);

                idx++;
            }
            return result;
        }
    }
}
