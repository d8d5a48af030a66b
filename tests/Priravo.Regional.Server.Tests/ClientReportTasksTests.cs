using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Data.Galretia.Model.Old;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Torsalin.Common.Reporting;
using Xunit;

namespace Priravo.Regional.Server.Tests
{
    /// <summary>
    /// The report tasks that the client's print actions name. Each task's GenerateReport reads the
    /// Yasen model (EF4), which opens neither without SQL Server nor under Mono's System.Data.Entity, so the
    /// fires and weather rows made here go to the task's Write, the step GenerateReport hands what it read.
    /// </summary>
    public class ClientReportTasksTests
    {
        /// <summary> Values of the first sheet's cells, by reference, of the file the task's Write makes </summary>
        static Dictionary<string, string> Write(string task, string title, object data)
        {
            Type type = Type.GetType("Priravo.Regional.Server.Report." + task + ", Priravo.Regional.Server", true);
            MethodInfo write = type.GetMethod("Write", BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance);
            string file = (string)write.Invoke(write.IsStatic ? null : Activator.CreateInstance(type, true),
                new[] { new ExcelManager(), Path.GetTempPath(), title, data });
            try
            {
                using (var document = SpreadsheetDocument.Open(file, false))
                {
                    var strings = document.WorkbookPart.SharedStringTablePart?.SharedStringTable.Elements<SharedStringItem>().Select(x => x.InnerText).ToList();
                    return document.WorkbookPart.WorksheetParts.First().Worksheet.Descendants<Cell>().ToDictionary(
                        c => c.CellReference.Value,
                        c => c.DataType != null && c.DataType.Value == CellValues.SharedString ? strings[int.Parse(c.CellValue.Text)] : c.InnerText);
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        static DateTime Date(string cell)
        {
            return DateTime.FromOADate(double.Parse(cell, CultureInfo.InvariantCulture));
        }

        /// <summary> A fire found, localized and liquidated, with its forest district and cause </summary>
        static Fires Fire()
        {
            var fire = new Fires { id = "F1", nNumber = 3, nNumberLes = 12, nKPOob = 2, nKPOlik = 4, cNumProtocol = "П-7", CostTotal = 15000, CostDamage = 900 };
            fire.Leshoz = new Leshoz { name_lesh = "Клинское" };
            fire.Prich = new Prich { pr_name = "Гроза" };
            fire.Dinamika.Add(new Dinamika { id = "D1", tDateTime = new DateTime(2026, 7, 2, 9, 0, 0), Pstate = new Pstate { kod = 1m, name = "Действует" }, nPles = 2m });
            fire.Dinamika.Add(new Dinamika { id = "D3", tDateTime = new DateTime(2026, 7, 3, 15, 0, 0), Pstate = new Pstate { kod = 7m, name = "Ликвидирован" }, nPles = 5m, nPneles2008 = 1m });
            fire.Dinamika.Add(new Dinamika { id = "D2", tDateTime = new DateTime(2026, 7, 2, 18, 0, 0), Pstate = new Pstate { kod = 5m, name = "Локализован" }, nPles = 4m });
            return fire;
        }

        [Fact]
        public void Form27_WritesTheLiquidationOfTheFire()
        {
            var cells = Write("Form27Task", "Форма 27 Сведения о ликвидации лесного пожара", Fire());

            Assert.Equal("Форма 27 Сведения о ликвидации лесного пожара", cells["A1"]);
            Assert.Equal("Номер пожара", cells["A4"]);
            Assert.Equal("12", cells["B4"]);
            Assert.Equal("Клинское", cells["B5"]);
            Assert.Equal(new DateTime(2026, 7, 2, 9, 0, 0), Date(cells["B7"]));
            Assert.Equal(new DateTime(2026, 7, 2, 18, 0, 0), Date(cells["B10"]));
            Assert.Equal("Время ликвидации пожара", cells["A11"]);
            Assert.Equal(new DateTime(2026, 7, 3, 15, 0, 0), Date(cells["B11"]));
            Assert.Equal("6", cells["B12"]);
            Assert.Equal("4", cells["B17"]);
            Assert.Equal("Гроза", cells["B18"]);
        }

        [Fact]
        public void FireCard_WritesTheCardFieldsAndEachDynamicsState()
        {
            var cells = Write("FireCardReportTask", "Карточка лесного пожара", Fire());

            Assert.Equal("3", cells["B4"]);
            Assert.Equal("Клинское", cells["B5"]);
            Assert.Equal("Ликвидирован", cells["B12"]);
            Assert.Equal("Динамика 02.07.2026 09:00", cells["A14"]);
            Assert.Equal("Локализован", cells["B15"]);
            Assert.Equal("Ликвидирован", cells["B16"]);
        }

        [Fact]
        public void FireAct_WritesTheProtocolAndTheDamage()
        {
            var cells = Write("FireActReportTask", "Акт о лесном пожаре", Fire());

            Assert.Equal(new DateTime(2026, 7, 3, 15, 0, 0), Date(cells["B8"]));
            Assert.Equal("П-7", cells["B11"]);
            Assert.Equal("900", cells["B19"]);
            Assert.Equal("15000", cells["B20"]);
        }

        [Fact]
        public void ListOfFiresIsdm_WritesARowPerFireByDateOfOrigin()
        {
            var later = new ISDMFire { id = "I2", cNumber = "77", FirstFixDate = new DateTime(2026, 7, 5), AreaAll = 40m };
            var earlier = new ISDMFire { id = "I1", cNumber = "76", FirstFixDate = new DateTime(2026, 7, 1), AreaAll = 12.5m, cCity = "Клин" };
            earlier.ISDMFireState = new ISDMFireState { name = "Действует" };
            earlier.Leshoz = new Leshoz { name_lesh = "Клинское" };

            var cells = Write("ListOfFiresIsdmTask", "Список пожаров ИСДМ-Рослесхоз", new List<ISDMFire> { later, earlier });

            Assert.Equal("Номер пожара по данным ИСДМ-Рослесхоз", cells["A3"]);
            Assert.Equal("76", cells["A4"]);
            Assert.Equal("Клин", cells["F4"]);
            Assert.Equal("Клинское", cells["L4"]);
            Assert.Equal(new DateTime(2026, 7, 1), Date(cells["M4"]));
            Assert.Equal("Действует", cells["P4"]);
            Assert.Equal("12.5", cells["R4"]);
            Assert.Equal("77", cells["A5"]);
        }

        [Fact]
        public void FireDangerIndices_WritesTheWeatherRowsOfTheDatesWithTheirClasses()
        {
            var station = new Meteostation { Name = "Клин" };
            var second = new Meteo { Date = new DateTime(2026, 7, 3), Meteostation = station, KPPONesterov = 1200m, KPONesterov = 3m, IsForecast = true };
            var first = new Meteo { Date = new DateTime(2026, 7, 2), Meteostation = station, KPPONesterov = 450m, KPONesterov = 2m, Temperature = 24.5 };

            var cells = Write("FireDangerIndicesTask", "Показатели пожарной опасности", new List<Meteo> { second, first });

            Assert.Equal("КПО по Нестерову", cells["E3"]);
            Assert.Equal("Клин", cells["A4"]);
            Assert.Equal(new DateTime(2026, 7, 2), Date(cells["B4"]));
            Assert.Equal("нет", cells["C4"]);
            Assert.Equal("2", cells["E4"]);
            Assert.Equal("24.5", cells["K4"]);
            Assert.Equal("да", cells["C5"]);
            Assert.Equal("3", cells["E5"]);
        }
    }
}
