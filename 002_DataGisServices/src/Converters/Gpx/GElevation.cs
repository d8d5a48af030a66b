/*
 * Fills in elevation text for a list of dynamic point objects by querying the Google elevation web
 * service once per point, at most four points at a time. A point is queried only when forced or
 * when its elevation is blank. After each point, queried or not, a shared counter advances and
 * progress goes to the given BackgroundWorker.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using System.ComponentModel;

namespace Data.Gis.Services.Converters.Gpx
{
    public class GElevation : IElevation
    {
        const string urlTemplate = @"http://maps.googleapis.com/maps/api/elevation/xml?locations={0},{1}&sensor=false";
        const string UserAgent = "Mozilla/5.0 (Windows; U; Windows NT 6.0; en-US; rv:1.9.1.7) Gecko/20091221 Firefox/3.5.7";
        const int Timeout = 30000;

        public void UpdateElevationData(List<dynamic> listWpt, Boolean forceUpdate,string format,BackgroundWorker wrker)
        {
            Int32 index = 0;
            ParallelOptions options = new ParallelOptions();
            options.MaxDegreeOfParallelism = 4;
            Parallel.ForEach(listWpt,options, item =>
                {

                    // The items are bound at run time and must expose Elevation, Latitude and
                    // Longitude as strings for these calls to work.
                    if (forceUpdate || string.IsNullOrWhiteSpace(item.Elevation))
                    {
                        HttpWebRequest request = (HttpWebRequest)WebRequest.Create(string.Format(urlTemplate, item.Latitude.Trim(), item.Longitude.Trim()));
                        request.UserAgent = UserAgent;
                        // Timeout limits the wait for the response at 30 s, while ReadWriteTimeout
                        // limits reading its stream at 3 minutes.
                        request.Timeout = Timeout;
                        request.ReadWriteTimeout = 3 * 60000;
                        request.Accept = "*/*";

                        using (var response = request.GetResponse() as HttpWebResponse)
                        {
                            var xml = XDocument.Load(response.GetResponseStream());
                            var elevations = from result in xml.Descendants("result")
                                             select result.Element("elevation").Value;

                            // Only the first result element is used. A response without one
                            // (an error or over-limit status) keeps the point's elevation.
                            item.Elevation = elevations.FirstOrDefault() ?? item.Elevation;
                        }
                    }

                    Interlocked.Increment(ref index);
                    // The percent is truncated, so 3 of 8 points reports 37 (0.375 × 100). format
                    // receives the count as {0} and the total as {1}.
                    wrker.ReportProgress((Int32)(((float)index / (float)listWpt.Count) * 100), string.Format(format, index, listWpt.Count));
                });

        }
    }
}
