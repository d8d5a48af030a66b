using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Data.Galretia.Model.Old;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Torsalin.Common.Reporting;
using Xunit;

namespace Priravo.Regional.Server.Tests
{
    /// <summary>
    /// 016's report tasks that lay out their data through the report engine (the Stimulsoft stand-in writes
    /// PDF) or through the Excel manager; they run as message-driven tasks like the others.
    /// </summary>
    public class StimulsoftReportTasksTests
    {
        /// <summary> Text of the PDF's lines (the stand-in writes each line as one hex string) </summary>
        static string PdfText(byte[] body)
        {
            string pdf = Encoding.ASCII.GetString(body);
            Assert.StartsWith("%PDF-", pdf);
            return string.Join("\n", Regex.Matches(pdf, "<([0-9A-F]*)> Tj").Cast<Match>().Select(m =>
                Encoding.GetEncoding(1251).GetString(Enumerable.Range(0, m.Groups[1].Value.Length / 2)
                    .Select(i => Convert.ToByte(m.Groups[1].Value.Substring(i * 2, 2), 16)).ToArray())));
        }

        static Nalet Flight(DateTime date, string pilot, string marka, byte markaClass, string vs, decimal? price, params int[] minutes)
        {
            var nalet = new Nalet { id = Guid.NewGuid().ToString(), dPolet = date, Id_VS = vs };
            nalet.VS = new VS { id = vs, Price = price, Marka = new Marka { id_marka = marka, Marka1 = marka, MarkaCode = 7, Class = markaClass } };
            nalet.NaletLich.Add(new NaletLich { id = Guid.NewGuid().ToString(), LS = new LS { id = pilot, cName = pilot } });
            foreach (int m in minutes)
                nalet.NaletWork.Add(new NaletWork { id = Guid.NewGuid().ToString(), nTime = m });
            return nalet;
        }

        [Fact]
        public void SheetOfForestFires_WritesPdfRowPerFireOfThePeriod()
        {
            var inPeriod = new Fires { id = "F1", nNumberLes = 12, tSoob = new DateTime(2026, 7, 2, 9, 0, 0) };
            inPeriod.Dinamika.Add(new Dinamika { id = "D1", tDateTime = new DateTime(2026, 7, 2, 9, 0, 0), kod = 1m, nPles = 2m, cKvartal = "K45" });
            inPeriod.Dinamika.Add(new Dinamika { id = "D2", tDateTime = new DateTime(2026, 7, 3, 15, 0, 0), kod = 7m, nPles = 5m, cKvartal = "K45" });
            var later = new Fires { id = "F2", nNumberLes = 13, tSoob = new DateTime(2026, 8, 1) };

            var result = ReportTasksTests.Run("Priravo.Regional.Server.Report.SheetOfForestFiresRentenexTask", new Dictionary<string, object>
            {
                { "DateBegin", new DateTime(2026, 7, 1) },
                { "DateEnd", new DateTime(2026, 7, 31) },
                { "Fires", new List<Fires> { inPeriod, later } },
            });

            var report = Assert.IsType<ReportWrapper>(result);
            Assert.Equal(".pdf", report.FileExtension);
            string text = PdfText(report.Body);
            Assert.Contains("FireCount: 1", text);
            Assert.Contains("ForestArea: 5", text);
            Assert.Contains("0 12 12   K45  02.07.2026 09:00 2 03.07.2026 15:00   0 5 0", text);
            Assert.DoesNotContain(" 13 ", text);
        }

        [Fact]
        public void FillingOfFlightBooks_SumsHoursByPilotMarkaAndMonth()
        {
            var result = ReportTasksTests.Run("Priravo.Regional.Server.Report.FillingOfFlightBooksTask", new Dictionary<string, object>
            {
                { "Year", 2026 },
                { "Nalets", new List<Nalet>
                    {
                        Flight(new DateTime(2026, 3, 5), "Ivanov", "Mi-8", 2, "VS1", null, 90, 30),
                        Flight(new DateTime(2026, 3, 20), "Ivanov", "Mi-8", 2, "VS1", null, 30),
                        Flight(new DateTime(2025, 3, 20), "Ivanov", "Mi-8", 2, "VS1", null, 600),
                    }
                },
            });

            var report = Assert.IsType<ReportWrapper>(result);
            string text = PdfText(report.Body);
            Assert.Contains("Year: 2026", text);
            Assert.Contains("Ivanov Mi-8 0 0 2.5 0 0 0 0 0 0 0 0 0 2.5", text);
        }

        [Fact]
        public void AircraftRaidOnSuppressionFires_ListsFireWorksWithCrewAndHours()
        {
            var nalet = Flight(new DateTime(2026, 6, 10), "Sidorov", "An-2", 1, "VS9", null, 90, 30);
            nalet.VS.cNum = "RA-1234";
            var fire = new Fires { id = "F9", nNumberLes = 21, tSoob = new DateTime(2026, 6, 9) };
            nalet.NaletWork.First().Fires = fire;

            var result = ReportTasksTests.Run("Priravo.Regional.Server.Report.AircraftRaidOnSuppressionFiresTask", new Dictionary<string, object>
            {
                { "DateBegin", new DateTime(2026, 6, 1) },
                { "DateEnd", new DateTime(2026, 6, 30) },
                { "NaletWork", nalet.NaletWork.ToList() },
            });

            string text = PdfText(Assert.IsType<ReportWrapper>(result).Body);
            Assert.Contains("TotalTime: 1.5", text);
            Assert.Contains("1  21    10.06.2026 An-2 RA-1234 1.5  Sidorov", text);
        }

        [Fact]
        public void Form1LoPart3Xml_WritesFlightsOnMonitoringAndFightingSinceYearBegin()
        {
            var patrol = Flight(new DateTime(2026, 5, 1), "P1", "Mi-8", 2, "VS1", null, 100, 50);
            var fighting = Flight(new DateTime(2026, 6, 1), "P2", "Mi-8", 2, "VS2", null, 90);
            fighting.NaletWork.First().Fires = new Fires { id = "F1" };
            var lastYear = Flight(new DateTime(2025, 6, 1), "P2", "Mi-8", 2, "VS2", null, 600);
            var ready = new VS { id = "VS3", lAct = true, Marka = patrol.VS.Marka };

            var result = ReportTasksTests.Run("Priravo.Regional.Server.Report.Form1LoPart3XmlTask", new Dictionary<string, object>
            {
                { "ReportDate", new DateTime(2026, 6, 15) },
                { "RegionCode", "66" },
                { "Nalets", new List<Nalet> { patrol, fighting, lastYear } },
                { "VS", new List<VS> { ready } },
            });

            var report = Assert.IsType<ReportWrapper>(result);
            Assert.Equal(".xml", report.FileExtension);
            var xml = System.Xml.Linq.XDocument.Parse(Encoding.UTF8.GetString(report.Body));
            Assert.Equal("FormLo1R3", xml.Root.Name.LocalName);
            Assert.Equal("66", (string)xml.Root.Element("Region").Attribute("Code"));
            Assert.Equal("2026-06-15", (string)xml.Root.Element("Date").Attribute("Value"));
            var work = xml.Root.Element("AircraftWorks").Element("AircraftWork");
            Assert.Equal("7", (string)work.Attribute("AircraftCode"));
            Assert.Equal("1", (string)work.Attribute("FireMonitoringAircraftCount"));
            Assert.Equal("2", (string)work.Attribute("FireMonitoringFlight"));
            Assert.Equal("1", (string)work.Attribute("FightFireAircraftCount"));
            Assert.Equal("2", (string)work.Attribute("FightFireFlight"));
            Assert.Equal("1", (string)work.Attribute("ReadyAircraftCount"));
        }

        [Fact]
        public void Table61_CountsDaysAndFiresByFireDangerClass()
        {
            Guid station1 = Guid.NewGuid(), station2 = Guid.NewGuid();
            var rnk = new RNK { RnkId = Guid.NewGuid(), TerCode = "66", rn_name = "North" };
            rnk.MeteostationDistrict.Add(new MeteostationDistrict { MeteostationDistrictId = Guid.NewGuid(), MeteostationId = station1 });
            rnk.MeteostationDistrict.Add(new MeteostationDistrict { MeteostationDistrictId = Guid.NewGuid(), MeteostationId = station2 });
            var fires = new List<Fires>
            {
                new Fires { id = "F1", RnkId = rnk.RnkId, tSoob = new DateTime(2026, 7, 1, 12, 0, 0), nKPOob = 4, spo_kod = 3 },
                new Fires { id = "F2", RnkId = rnk.RnkId, tSoob = new DateTime(2026, 7, 2, 12, 0, 0), nKPOob = 2, spo_kod = 2 },
                new Fires { id = "F3", RnkId = Guid.NewGuid(), tSoob = new DateTime(2026, 7, 2, 12, 0, 0), nKPOob = 2 },
            };
            Func<Guid, int, decimal, bool, Meteo> meteo = (station, day, kpo, forecast) =>
                new Meteo { MeteoId = Guid.NewGuid(), MeteostationId = station, Date = new DateTime(2026, 7, day), KPONesterov = kpo, IsForecast = forecast };

            var result = ReportTasksTests.Run("Priravo.Regional.Server.Report.Table61Task", new Dictionary<string, object>
            {
                { "DateBegin", new DateTime(2026, 7, 1) },
                { "DateEnd", new DateTime(2026, 7, 2) },
                { "Rnk", new List<RNK> { rnk } },
                { "Fires", fires },
                { "Meteo", new List<Meteo> { meteo(station1, 1, 2, false), meteo(station2, 1, 4, false), meteo(station1, 2, 2, false), meteo(station2, 2, 5, true), meteo(station1, 3, 5, false) } },
            });

            var cells = Cells(Assert.IsType<ReportWrapper>(result).Body);
            Assert.Equal("North", cells["B4"]);
            Assert.Equal("1", cells["D4"]);
            Assert.Equal("1", cells["F4"]);
            Assert.Equal("0", cells["G4"]);
            Assert.Equal("2", cells["H4"]);
            Assert.Equal("1", cells["J4"]);
            Assert.Equal("1", cells["L4"]);
            Assert.Equal("2", cells["N4"]);
            Assert.Equal("1", cells["O4"]);
        }

        [Fact]
        public void Forms72Oip_SumsDayAndYearConsequences()
        {
            var today = new Fires { id = "F1", tSoob = new DateTime(2026, 7, 2, 9, 0, 0), LossOfWoodM3 = 10, LossOfWoodRub = 500, CostTotal = 100m };
            today.Dinamika.Add(new Dinamika { id = "D1", tDateTime = new DateTime(2026, 7, 2, 9, 0, 0), nPles = 2m });
            today.Dinamika.Add(new Dinamika { id = "D2", tDateTime = new DateTime(2026, 7, 3, 9, 0, 0), nPles = 9m });
            var earlier = new Fires { id = "F2", tSoob = new DateTime(2026, 6, 1), LossOfWoodM3 = 5, CostTotal = 50m };
            earlier.Dinamika.Add(new Dinamika { id = "D3", tDateTime = new DateTime(2026, 6, 1), nPles = 3m });

            var result = ReportTasksTests.Run("Priravo.Regional.Server.Report.Forms72OipTask", new Dictionary<string, object>
            {
                { "ReportDate", new DateTime(2026, 7, 2) },
                { "Fires", new List<Fires> { today, earlier } },
            });

            var cells = Cells(Assert.IsType<ReportWrapper>(result).Body);
            Assert.Equal("1", cells["B4"]);
            Assert.Equal("2", cells["C4"]);
            Assert.Equal("500", cells["E4"]);
            Assert.Equal("2", cells["B5"]);
            Assert.Equal("5", cells["C5"]);
            Assert.Equal("15", cells["D5"]);
            Assert.Equal("150", cells["K5"]);
        }

        [Fact]
        public void FrequencyOfPatrolling_TablesByMonthWithTotals()
        {
            Guid station1 = Guid.NewGuid(), station2 = Guid.NewGuid();
            var avia = new Fires { id = "F1", tSoob = new DateTime(2026, 5, 20), nKPOob = 3, spo_kod = 3 };
            avia.Dinamika.Add(new Dinamika { id = "D1", tDateTime = new DateTime(2026, 5, 20), nPles = 1.5m, nPneles = 0.5m });
            var ground = new Fires { id = "F2", tSoob = new DateTime(2026, 6, 2), nKPOob = 3, spo_kod = 2 };
            var patrol = Flight(new DateTime(2026, 6, 3), "P1", "An-2", 1, "VS1", null, 120).NaletWork.Single();
            var onFire = Flight(new DateTime(2026, 6, 4), "P1", "An-2", 1, "VS1", null, 60).NaletWork.Single();
            onFire.Fires = ground;

            var result = ReportTasksTests.Run("Priravo.Regional.Server.Report.FrequencyOfPatrollingSverdlovskTask", new Dictionary<string, object>
            {
                { "DateBegin", new DateTime(2026, 5, 15) },
                { "DateEnd", new DateTime(2026, 6, 10) },
                { "IsUseMeteoscales", true },
                { "Fires", new List<Fires> { avia, ground } },
                { "NaletWork", new List<NaletWork> { patrol, onFire } },
                { "Meteoscale", new List<Meteoscale> { new Meteoscale { MeteoscaleId = Guid.NewGuid(), DateBegin = new DateTime(2026, 1, 1), DateEnd = new DateTime(2026, 12, 31), KPO1 = 300, KPO2 = 1000, KPO3 = 4000, KPO4 = 10000 } } },
                { "Meteo", new List<Meteo>
                    {
                        new Meteo { MeteoId = Guid.NewGuid(), MeteostationId = station1, Date = new DateTime(2026, 5, 20), KPPONesterov = 500 },
                        new Meteo { MeteoId = Guid.NewGuid(), MeteostationId = station2, Date = new DateTime(2026, 5, 20), KPPONesterov = 4500 },
                        new Meteo { MeteoId = Guid.NewGuid(), MeteostationId = station1, Date = new DateTime(2026, 6, 1), KPPONesterov = 200 },
                        new Meteo { MeteoId = Guid.NewGuid(), MeteostationId = station1, Date = new DateTime(2026, 5, 1), KPPONesterov = 20000 },
                    }
                },
            });

            var cells = Cells(Assert.IsType<ReportWrapper>(result).Body);
            Assert.Equal("1", cells["E5"]);
            Assert.Equal("0", cells["F5"]);
            Assert.Equal("1", cells["I5"]);
            Assert.Equal("1", cells["M5"]);
            Assert.Equal("2", cells["N5"]);
            Assert.Equal("1", cells["B10"]);
            Assert.Equal("120", cells["L10"]);
            Assert.Equal("Итого", cells["A17"]);
            Assert.Equal("2", cells["I17"]);
            Assert.Equal("120", cells["L17"]);
        }

        [Fact]
        public void CardAccountingWorkOfAviaoffice_TablesByDayWorkTypeAndCrew()
        {
            var alo = new ALO { AloId = Guid.NewGuid(), alo_name = "North" };
            var first = Flight(new DateTime(2026, 7, 3), "Orlov", "Mi-8", 2, "VS1", null, 100, 35);
            first.ALO = alo;
            first.VS.cNum = "RA-1";
            first.NaletWork.First().Vrem = new Vrem { Id_vrem = "V1", vrem1 = "Patrol" };
            var other = Flight(new DateTime(2026, 8, 3), "Orlov", "Mi-8", 2, "VS1", null, 500);

            var result = ReportTasksTests.Run("Priravo.Regional.Server.Report.CardAccountingWorkOfAviaofficeTask", new Dictionary<string, object>
            {
                { "Month", new DateTime(2026, 7, 15) },
                { "Nalets", new List<Nalet> { first, other } },
            });

            var cells = Cells(Assert.IsType<ReportWrapper>(result).Body);
            Assert.Equal("31", cells["AF6"]);
            Assert.Equal("North, Mi-8 RA-1", cells["A7"]);
            Assert.Equal("2:15", cells["D7"]);
            Assert.Equal("Patrol", cells["C11"]);
            Assert.Equal("North", cells["A13"]);
            Assert.Equal("0:35", cells["B13"]);
            Assert.Equal("1:40", cells["C13"]);
            Assert.Equal("North: Orlov", cells["A18"]);
            Assert.Equal("2:15", cells["F18"]);
        }

        [Fact]
        public void Form1LoPart4_WorkingAndReadyForcesByFormation()
        {
            var day = new DateTime(2026, 7, 2);
            var formation = new FireFightingFormation { FireFightingFormationId = Guid.NewGuid(), Code = 2 };
            var fire = new Fires { id = "F1", tSoob = day.AddDays(-1) };
            var state = new Dinamika { id = "D1", tDateTime = day.AddHours(8), kod = 1m };
            state.PeopleWork.Add(new PeopleWork { PeopleWorkId = Guid.NewGuid(), Working = 12, FireFightingFormation = formation });
            state.TechnicWork.Add(new TechnicWork { TechnicWorkId = Guid.NewGuid(), Amount = 3, FireFightingFormation = formation });
            fire.Dinamika.Add(state);
            Guid ter = Guid.NewGuid();
            var old = new AvailabilityResources { AvailabilityResourcesId = Guid.NewGuid(), TerId = ter, Date = day.AddDays(-3) };
            old.AvailabilityPeople.Add(new AvailabilityPeople { AvailabilityPeopleId = Guid.NewGuid(), Count = 99, FireFightingFormation = formation });
            var current = new AvailabilityResources { AvailabilityResourcesId = Guid.NewGuid(), TerId = ter, Date = day };
            current.AvailabilityPeople.Add(new AvailabilityPeople { AvailabilityPeopleId = Guid.NewGuid(), Count = 20, FireFightingFormation = formation });

            var result = ReportTasksTests.Run("Priravo.Regional.Server.Report.Form1LoPart4ExcelTask", new Dictionary<string, object>
            {
                { "ReportDate", day },
                { "Fires", new List<Fires> { fire } },
                { "AvailabilityResources", new List<AvailabilityResources> { old, current } },
            });

            var cells = Cells(Assert.IsType<ReportWrapper>(result).Body);
            Assert.Equal("2", cells["A4"]);
            Assert.Equal("людей 12, техники 3", cells["B4"]);
            Assert.Equal("людей 20, техники 0", cells["C4"]);
        }

        [Fact]
        public void Form3Lo_WritesExcelRowPerMarkaWithHoursAndWeightedPrice()
        {
            var result = ReportTasksTests.Run("Priravo.Regional.Server.Report.Form3LoExcelTask", new Dictionary<string, object>
            {
                { "Year", 2026 },
                { "Nalets", new List<Nalet>
                    {
                        Flight(new DateTime(2026, 5, 1), "P1", "An-2", 1, "VS1", 100m, 100),
                        Flight(new DateTime(2026, 6, 1), "P2", "An-2", 1, "VS2", 200m, 30),
                    }
                },
            });

            var report = Assert.IsType<ReportWrapper>(result);
            Assert.Equal(".xlsx", report.FileExtension);
            var cells = Cells(report.Body);
            Assert.Equal("Форма 3-ЛО за 2026 год", cells["A1"]);
            Assert.Equal("007", cells["A4"]);
            Assert.Equal("An-2", cells["B4"]);
            Assert.Equal("2", cells["C4"]);
            Assert.Equal("2", cells["D4"]);
            Assert.Equal("10", cells["E4"]);
            Assert.Equal("0", cells["F4"]);
            Assert.StartsWith("123.07", cells["I4"].Replace(',', '.'));
        }

        [Fact]
        public void InfoForestFires_ListsFiresActiveAtTheEndOfTheDay()
        {
            var day = new DateTime(2026, 7, 2);
            var active = new Fires { id = "F1", nNumberLes = 3, nNumber = 8, tSoob = day.AddDays(-1) };
            active.Dinamika.Add(new Dinamika { id = "D1", tDateTime = day.AddDays(-1), kod = 1m, nPles = 2m, nPneles = 0.5m, cKvartal = "K7" });
            var liquidated = new Fires { id = "F2", nNumberLes = 4, tSoob = day.AddDays(-1) };
            liquidated.Dinamika.Add(new Dinamika { id = "D2", tDateTime = day.AddDays(-1), kod = 1m, nPles = 1m });
            liquidated.Dinamika.Add(new Dinamika { id = "D3", tDateTime = day.AddHours(10), kod = 7m, nPles = 1m });
            var tomorrow = new Fires { id = "F3", nNumberLes = 5, tSoob = day.AddDays(1).AddHours(2) };
            tomorrow.Dinamika.Add(new Dinamika { id = "D4", tDateTime = day.AddDays(1).AddHours(2), kod = 1m, nPles = 9m });

            var result = ReportTasksTests.Run("Priravo.Regional.Server.Report.InfoForestFiresServerTask", new Dictionary<string, object>
            {
                { "ReportDate", day },
                { "Fires", new List<Fires> { active, liquidated, tomorrow } },
            });

            var cells = Cells(Assert.IsType<ReportWrapper>(result).Body);
            Assert.Equal("3/8", cells["C4"]);
            Assert.Equal("K7", cells["D4"]);
            Assert.Equal("01.07.2026 00:00", cells["E4"]);
            Assert.Equal("1", cells["H4"]);
            Assert.Equal("Всего:", cells["A5"]);
            Assert.Equal("2", cells["F5"]);
        }

        [Fact]
        public void NaletSheet_ListsWorksOfEachCrewMemberWithTotals()
        {
            var first = Flight(new DateTime(2026, 4, 1), "Petrov", "Mi-8", 2, "VS1", null, 40, 20);
            first.NaletWork.First().Vrem = new Vrem { Id_vrem = "V1", vrem1 = "Patrol" };
            var second = Flight(new DateTime(2026, 4, 3), "Petrov", "Mi-8", 2, "VS1", null, 15);
            var outside = Flight(new DateTime(2026, 5, 3), "Petrov", "Mi-8", 2, "VS1", null, 500);

            var result = ReportTasksTests.Run("Priravo.Regional.Server.Report.NaletSheetTask", new Dictionary<string, object>
            {
                { "DateBegin", new DateTime(2026, 4, 1) },
                { "DateEnd", new DateTime(2026, 4, 30) },
                { "NaletLich", new[] { first, second, outside }.SelectMany(n => n.NaletLich).ToList() },
            });

            var cells = Cells(Assert.IsType<ReportWrapper>(result).Body);
            Assert.Equal("Petrov", cells["A4"]);
            Assert.Equal("Patrol", cells["B4"]);
            Assert.Equal("Mi-8", cells["E4"]);
            Assert.Equal("40", cells["F4"]);
            Assert.Equal("15", cells["F6"]);
            Assert.Equal("Итого Petrov:", cells["A7"]);
            Assert.Equal("75", cells["F7"]);
        }

        /// <summary> Values of the first sheet's cells by reference </summary>
        [Fact]
        public void FireRegistry_WritesExcelRowPerFireFoundInPeriodWithForces()
        {
            var fire = new Fires { id = "F1", nNumberLes = 5, tSoob = new DateTime(2026, 7, 2, 9, 0, 0) };
            var state = new Dinamika { id = "D1", tDateTime = new DateTime(2026, 7, 2, 10, 0, 0), kod = 1m, nPles = 3m };
            state.PeopleWork.Add(new PeopleWork { Working = 7, PeopleType = new PeopleType { Name = "Лесопожарные" } });
            state.TechnicWork.Add(new TechnicWork { Amount = 2, TechnicType = new TechnicType { Name = "Трактор" } });
            fire.Dinamika.Add(state);
            var before = new Fires { id = "F2", nNumberLes = 4, tSoob = new DateTime(2026, 6, 1) };

            var result = ReportTasksTests.Run("Priravo.Regional.Server.Report.FireRegistryTask", new Dictionary<string, object>
            {
                { "DateBegin", new DateTime(2026, 7, 1) },
                { "DateEnd", new DateTime(2026, 7, 31) },
                { "Fires", new List<Fires> { fire, before } },
            });

            Assert.True(result is ReportWrapper, (result as Torsalin.Server.Services.Reporting.WarningInfo)?.Message);
            var report = Assert.IsType<ReportWrapper>(result);
            Assert.Equal(".xlsx", report.FileExtension);
            var cells = Cells(report.Body);
            Assert.Equal("Реестр пожаров с 01.07.2026 по 31.07.2026", cells["A1"]);
            Assert.Equal("1", cells["A4"]);
            Assert.Equal("3", cells["E4"]);
            Assert.Equal("7", cells["G4"]);
            Assert.Equal("2", cells["H4"]);
            Assert.Equal("Всего:", cells["A5"]);
        }

        static Dictionary<string, string> Cells(byte[] body)
        {
            using (var document = SpreadsheetDocument.Open(new MemoryStream(body), false))
            {
                var strings = document.WorkbookPart.SharedStringTablePart?.SharedStringTable.Elements<SharedStringItem>().Select(x => x.InnerText).ToList();
                return document.WorkbookPart.WorksheetParts.First().Worksheet.Descendants<Cell>().ToDictionary(
                    c => c.CellReference.Value,
                    c => c.DataType != null && c.DataType.Value == CellValues.SharedString ? strings[int.Parse(c.CellValue.Text)] : c.InnerText);
            }
        }
    }
}
