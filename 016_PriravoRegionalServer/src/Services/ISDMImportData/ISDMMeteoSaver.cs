using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Xml.Linq;
using Data.Galretia.Model.Old;
using Torsalin.Common.Environment;
using Torsalin.Interfaces.Logging;
using Torsalin.Server.Services.Processing;
using Yasen = Data.Galretia.Model.Old;

namespace Priravo.Regional.Server.Services.ISDMImportData
{
    public class ISDMMeteoSaver : IISDMSaver
    {
        /// <summary>
        /// Two elements are equal when Date and Value text match; hashing on Date alone keeps equal
        /// elements in the same bucket.
        /// </summary>
        class DuplicateComparer : IEqualityComparer<XElement>
        {
            public bool Equals(XElement x, XElement y)
            {
                return x.Attribute("Date").Value == y.Attribute("Date").Value &&
                       x.Attribute("Value").Value == y.Attribute("Value").Value;
            }

            public int GetHashCode(XElement obj)
            {
                return obj.Attribute("Date").Value.GetHashCode();
            }
        }

        IProcessingCenter processingCenter;
        string subject;
        DateTime beginDate;
        DateTime endDate;
        UserInfo userInfo;
        Action<int, string> updateData = null;
        Func<bool> abortDownload = null;
        ISDMMessage message;
        ILog log;
        string taskName;
        bool meteoForecast;

        public void SaveData(ISDMMessage messageArg, Action<int, string> updateDataArg, Func<bool> abortDownloadArg)
        {
            message = messageArg;
            updateData = updateDataArg;
            abortDownload = abortDownloadArg;
            SaveMeteoData(message.Data);
        }

        void Save()
        {
            SendDataMessage(0);
        }

        void SendDataMessage(int percent)
        {
            // Progress is not reported when no callback is set or when the abort check returns
            // true; the import itself is never stopped here.
            if (updateData == null || (abortDownload != null && abortDownload()))
                return;
            updateData(percent, "");
        }

        /// <summary>
        /// Returns the text after the last underscore, or the whole string when there is none;
        /// "a_b_c" gives "c".
        /// </summary>
        string GetALO_BZO(string alo_bzo)
        {
            if (alo_bzo == null) return null;
            var spl = alo_bzo.Split(new[] { '_' });
            return spl[spl.Length - 1];
        }

        void SaveMeteoData(string meteoData)
        {
            if (string.IsNullOrEmpty(meteoData))
                return;
            new Yasen.DAL.Yasen().Execute(context =>
            {
                var doc = XDocument.Parse(meteoData);
                var duplicateComparer = new DuplicateComparer();

                // The outer ToArray runs the station lookup once per MeteostationData element,
                // while each data sequence stays deferred and is re-enumerated by both Count() and
                // foreach below.
                var elements = doc.Root.Elements("MeteostationData")
                    .Select(m => new
                    {
                        meteoObj = context.Meteo
                            .Include(a => a.Meteostation)
                            .Include(a => a.Meteoscale)
                            .FirstOrDefault(a => a.Meteostation.Code.ToUpper().Equals(m.Attribute("Code").Value.ToUpper())),
                        data = m.Elements("MeteoscaleData")
                            .Select(e => new
                            {
                                eText = e.Attribute("Shtm").Value,
                                scale = e.Attribute("ShortName").Value.ToLower(),
                                date = DateTime.Parse(e.Attribute("Date").Value),
                                value = e.Attribute("Value").Value
                            })
                    }).ToArray();
                
                // ToArray forces every station's work before SaveChanges, since the Select is
                // otherwise lazy and would never run.
                var changes = elements.Where(m => m.meteoObj != null).Select(meteoObject =>
                {
                    var newMeteoObj = new Meteo { Date = DateTime.Now };
                    try
                    {
                        var dateArray = new DataContainer[meteoObject.data.Count()];
                        var i = 0;

                        foreach (var e in meteoObject.data)
                        {
                            // Convert.ToInt32 throws on a non-integer value, which ends this
                            // station's import through the catch below.
                            var tempInt = Convert.ToInt32(e.value);
                            // A reading counts as new only when no stored modified row matches
                            // scale, station, date and value; a matching row leaves a null slot in
                            // dateArray.
                            var tempMeteomodifiedObj =  context.MeteoModified.FirstOrDefault(a => a.Meteoscale.Name.ToLower() == e.scale
                                && a.Meteostation.Code.ToUpper() == meteoObject.meteoObj.Meteostation.Code.ToUpper()
                                && a.Date == e.date
                                && a.Value == tempInt);
                            if (tempMeteomodifiedObj == null)
                                dateArray[i] = new DataContainer
                                {
                                    date = e.date,
                                    str = e.scale,
                                    str2 = e.eText,
                                    value = tempInt
                                };
                            else
                                dateArray[i] = null;
                            i += 1;
                        }

                        var modifiedMeteo = dateArray.Where(a=>!ReferenceEquals(a,null)).Select(m =>
                            {
                                var scale = context.Meteoscale.FirstOrDefault(a => a.Name.ToLower() == m.str);
                                // A second lookup ignores the value, so a reading whose date
                                // already exists for this scale and station is dropped here even
                                // when its value changed.
                                var tempCheck = context.MeteoModified.FirstOrDefault(a =>
                                    a.Meteoscale.Name.ToLower() == m.str && a.Meteostation.Code.ToUpper() == meteoObject.meteoObj.Meteostation.Code.ToUpper() && a.Date == m.date);
                                if (tempCheck == null)
                                    return new MeteoModified
                                    {
                                        Guid = Guid.NewGuid(),
                                        Meteoscale = scale,
                                        Meteostation = meteoObject.meteoObj.Meteostation,
                                        Value = m.value,
                                        Date = m.date
                                    };
                                return null;
                            }).Where(a=>!ReferenceEquals(a,null)).ToArray();

                        if (modifiedMeteo.Any())
                        {
                            // Earlier modified rows for the station, and Meteo1 rows linked
                            // through them, are removed only when this message brings at least one
                            // new reading.
                            if (context.MeteoModified.Any(a => a.Meteostation.Guid == meteoObject.meteoObj.Meteostation.Guid))
                            {
                                var allRecords = context.MeteoModified.Where(a => a.Meteostation.Guid == meteoObject.meteoObj.Meteostation.Guid);
                                foreach (var record in allRecords)
                                {
                                    context.MeteoModified.Remove(record);
                                }
                                var filteredRecords = context.Meteo1.Where(a => a.Meteo.MeteoModifiedColection.Any(b => b.Meteostation.Guid == meteoObject.meteoObj.Meteostation.Guid));
                                foreach (var record in filteredRecords)
                                {
                                    context.Meteo1.Remove(record);
                                }
                            }
                            // Duplicates are removed only from what is attached; the returned
                            // array keeps them.
                            newMeteoObj.MeteoModifiedColection.AddRange(modifiedMeteo.Distinct(new MeteoModifiedEqualityComparer()));
                            // Meteo rows are only added when there is something to store, so a
                            // station with no new readings writes nothing.
                            context.Meteo.Add(newMeteoObj);
                        }

                        return modifiedMeteo;
                    }
                    catch (Exception ex)
                    {
                        log.Log(ex);
                        return null;
                    }
                }).ToArray();

                // Progress is reported before and after the single SaveChanges for the whole
                // message, so nothing is stored until every station has been processed.
                SendDataMessage(20);
                context.SaveChanges();
                SendDataMessage(100);
            });
        }
    }

    public class DataContainer
    {
        public string str;
        public string str2;
        public int value;
        public DateTime date;
    }

    public static class ExtensionMethods
    {
        public static void AddRange<T>(this ICollection<T> destination, IEnumerable<T> source)
        {
            // A null source adds nothing rather than throwing.
            if (source == null) return;
            foreach (T item in source)
            {
                destination.Add(item);
            }
        }
    }
}
