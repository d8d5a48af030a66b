/*
 * Builds section 3 of form 1-LO for one region as an XML file and stores it in the Report. For
 * each aircraft brand code it gives flights, counts and hours from the start of the report year
 * through the report day, split into monitoring and fire-fighting work, plus the number of active
 * aircraft of that brand. Flights and aircraft come from the "Nalets" and "VS" parameters when
 * "Nalets" is present, and from the database otherwise. The form is serialized to a uniquely named
 * temp file, which is then read back as the report body.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using Data.FormLo.Model.Models;
using Data.Galretia.Model.Old;
using DateTime = System.DateTime;

namespace Priravo.Regional.Server.Report
{
    public class Form1LoPart3XmlTask : Torsalin.Server.Services.Reporting.MessageDrivenBaseReport
    {
        #region properties

        #endregion

        #region constructor

        public Form1LoPart3XmlTask()
            : base()
        {

        }

        #endregion

        #region public methods

        /// <summary>
        /// Раздел 3 формы 1-ЛО (FormLo1R3) на дату ReportDate для региона RegionCode в XML: по каждой марке ВС число ВС
        /// и налет (ч) на мониторинге (работы без пожара) и на борьбе с пожарами (работы по пожару) с начала года
        /// по дату отчета, и число действующих ВС марки (готовы к работе). Налеты и ВС берутся из параметров
        /// "Nalets" и "VS", иначе из базы.
        /// </summary>
        public override void GenerateReport()
        {
            // The date is truncated, and dayEnd is the next midnight, so the half-open range
            // [yearBegin, dayEnd) covers the whole report day.
            DateTime reportDate = GetValueCheck<DateTime>("ReportDate").Date;
            string regionCode = GetValueCheckType<string>("RegionCode");
            DateTime yearBegin = new DateTime(reportDate.Year, 1, 1);
            DateTime dayEnd = reportDate.AddDays(1);

            List<Nalet> nalets;
            List<VS> aircrafts;
            if (Values.ContainsKey("Nalets"))
            {
                nalets = GetValueCheckType<IEnumerable<Nalet>>("Nalets").ToList();
                // "VS" is optional here; without it the list is empty, every ReadyAircraftCount is
                // 0, and brand codes come only from flights.
                aircrafts = Values.ContainsKey("VS") ? GetValueCheckType<IEnumerable<VS>>("VS").ToList() : new List<VS>();
            }
            else
            {
                using (var context = new YasenOldEntities())
                {
                    nalets = context.Nalet.Include("VS.Marka").Include("NaletWork")
                        .Where(n => n.dPolet >= yearBegin && n.dPolet < dayEnd).ToList();
                    aircrafts = context.VS.Include("Marka").Where(v => v.lAct == true).ToList();
                }
            }

            // The date filter is repeated because supplied flights may be unfiltered; flights with
            // no aircraft or no brand are dropped. A work item counts as fire fighting when either
            // Fires or id_fires is set.
            var works = nalets
                .Where(n => n.dPolet >= yearBegin && n.dPolet < dayEnd && n.VS != null && n.VS.Marka != null)
                .SelectMany(n => n.NaletWork.Select(w => new { Code = n.VS.Marka.MarkaCode.ToString("0"), n.Id_VS, Fight = w.Fires != null || w.id_fires != null, w.nTime }))
                .ToList();

            var form = new AircraftWorkFormLo();
            form.Region.Code = regionCode;
            form.Date.Date = reportDate;
            // Brand codes from flights and from aircraft are merged as strings formatted with no
            // decimals, so both sources match on the same key; they sort as text, so "10" comes
            // before "9".
            foreach (var code in works.Select(w => w.Code).Union(aircrafts.Where(v => v.Marka != null).Select(v => v.Marka.MarkaCode.ToString("0"))).Distinct().OrderBy(c => c))
            {
                var monitoring = works.Where(w => w.Code == code && !w.Fight).ToList();
                var fight = works.Where(w => w.Code == code && w.Fight).ToList();
                form.AircraftWorks.Add(new AircraftWork
                {
                    AircraftCode = code,
                    FireMonitoringAircraftCount = monitoring.Select(w => w.Id_VS).Distinct().Count(),
                    FireMonitoringFlight = (int)Math.Round(monitoring.Sum(w => w.nTime) / 60m),
                    FightFireAircraftCount = fight.Select(w => w.Id_VS).Distinct().Count(),
                    FightFireFlight = (int)Math.Round(fight.Sum(w => w.nTime) / 60m),
                    ReadyAircraftCount = aircrafts.Count(v => v.lAct == true && v.Marka != null && v.Marka.MarkaCode.ToString("0") == code),
                });
            }

            string directory = PathManager != null ? PathManager.ReportTempPath : Path.GetTempPath();
            Directory.CreateDirectory(directory);
            // The GUID makes file names unique, so two runs for the same region and date do not
            // overwrite each other.
            string fileName = Path.Combine(directory, "FormLo1R3 " + regionCode + " " + reportDate.ToString("yyyyMMdd") + " " + Guid.NewGuid().ToString("N") + ".xml");
            // UTF-8 is written without a byte-order mark.
            using (var writer = new StreamWriter(fileName, false, new UTF8Encoding(false)))
                new XmlSerializer(typeof(AircraftWorkFormLo)).Serialize(writer, form);

            Report.FileName = Path.GetFileNameWithoutExtension(fileName);
            Report.FileExtension = ".xml";
            Report.Body = File.ReadAllBytes(fileName);
        }

        #endregion
    }
}
