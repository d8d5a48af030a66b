/*
 * Builds a daily fire summary spreadsheet for one report date and sends it to an output queue.
 * GenerateReport loads the fires that have a dynamics entry for that date. It splits them into
 * five sections: three go through BuildTable and two go through BuildTable2. It then adds a
 * grand-total line, a two-day forecast block and a list validation. Every section builder takes
 * the current row, writes its rows, and returns its last used row, so the row cursor flows through
 * them in order. The static total helpers read the style ids from the thread-static reportStyles
 * field, so GenerateReport must set that field before it builds any section.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using Data.Galretia.Model.Old;
using Torsalin.Common.Reporting;
using Torsalin.Server.Management;
using Fires = Data.Galretia.Model.Old.Fires;

namespace Priravo.Regional.Server.Report
{
	/// <summary>
	/// Message-driven report task. Its single public entry point, GenerateReport, writes an xlsx
	/// workbook through an IExcelWriter and sends the bytes as a BaseReport notification.
	/// </summary>
	internal class ForestFireInformationOnDateYakutiaTask : Torsalin.Server.Services.Reporting.MessageDrivenBaseReport
	{
		/// <summary>
		/// Style ids for the report being built on the current thread. GenerateReport fills it, and
		/// the static total helpers read it. Because the field is ThreadStatic, it is null on any
		/// thread that has not run GenerateReport, and each thread keeps its own dictionary.
		/// </summary>
		[ThreadStatic]
		private static Dictionary<ExcelCelStyle, uint> reportStyles;

		#region Overrides of ReportTaskExcel

		/// <summary>
		/// Генерирует отчет и сохраняет его в выходную очередь.
		/// </summary>
		public override void GenerateReport()
		{
			// Every cell, merge and style below goes into this writer. Its contents are turned
			// into bytes only once, when the BaseReport is built at the end.
			var ew = CreateXlsxWriter();
			var styles = GetStyles(ew);
			// This must happen before the first BuildTable call. AddTotalReportRow,
			// AddRedTotalReportRow and AddWorkTotalReportRow read the field instead of taking the
			// dictionary as a parameter.
			reportStyles = styles;

			// Zero-based row cursor. Each builder returns the last row it used, and the following
			// "+= 2" leaves exactly one blank row before the next block.
			var rowNumber = 0;
			// The report date is the second item of the task parameters, converted to DateTime.
			var reportDate = ReportSettings.Parameters.Item2.GetParameterAsType<DateTime>();

			var yasenContext = Yasen.Management.GetYasenContext();
			// Include loads Dinamika with the fires, so every later filter can run in memory on
			// the materialised list. The date test is plain DateTime equality, so it matches only
			// entries whose DateDinamika equals reportDate exactly, time of day included.
			var fires = yasenContext.Fires
				.Include(w => w.Dinamika)
				.Where(w => !w.IsRegardAsDecreased)
				.Where(w => w.IsPermittedFireType)
				.Where(w => w.IsPermittedToView)
				.Where(w => w.Dinamika.Any(d => d.DateDinamika == reportDate))
				.ToList();

			// 1. Лесные пожары
			rowNumber = BuildTable(ew, styles, fires
				.Where(w => w.TypeFireCode.EqualsTo(SpravochnikCodes.KodTipPozhara.LesnoyPozhar))
				.Where(w => w.SluzhbaCode.EqualsTo(SpravochnikCodes.OtvetstvennayaSluzhba.AreaSubject))
				.ToList(), reportDate, rowNumber, "1. ЛЕСНЫЕ ПОЖАРЫ", "ИТОГО ЛЕСНЫХ ПОЖАРОВ");

			// Trace for section 1 starting at row 0, with two forest fires: the title is row 0,
			// the header is rows 1–2, the fires are rows 4–5 and 6–7, and the group label is row
			// 8. An empty second group puts its label on row 10. The totals start at row 12 and
			// the block ends at row 24. The cursor becomes 26, so section 2 starts there.
			rowNumber += 2;

			// 2. Пожары в Зоне авиационной охраны
			rowNumber = BuildTable(ew, styles, fires
				.Where(w => w.TypeFireCode.EqualsTo(SpravochnikCodes.KodTipPozhara.LesnoyPozhar))
				.Where(w => w.SluzhbaCode.EqualsTo(SpravochnikCodes.OtvetstvennayaSluzhba.Avia))
				.ToList(), reportDate, rowNumber, "2. ПОЖАРЫ В ЗОНЕ АВИАЦИОННОЙ ОХРАНЫ", "ИТОГО ПОЖАРОВ В ЗОНЕ АВИАЦИОННОЙ ОХРАНЫ");

			rowNumber += 2;

			// 3. Пожары в Зоне Авиационного мониторинга
			rowNumber = BuildTable(ew, styles, fires
				.Where(w => w.TypeFireCode.EqualsTo(SpravochnikCodes.KodTipPozhara.LesnoyPozhar))
				.Where(w => w.SluzhbaCode.EqualsTo(SpravochnikCodes.OtvetstvennayaSluzhba.AviaZoneEarthMonitoring))
				.ToList(), reportDate, rowNumber, "3. ПОЖАРЫ В ЗОНЕ АВИАЦИОННОГО МОНИТОРИНГА", "ИТОГО ПОЖАРОВ В ЗОНЕ АВИАЦИОННОГО МОНИТОРИНГА");

			rowNumber += 2;

			// 4. Пожары не лесного фонда
			rowNumber = BuildTable2(ew, styles, fires
				.Where(w => w.TypeFireCode.HasValue)
				.Where(w => !w.TypeFireCode.EqualsTo(SpravochnikCodes.KodTipPozhara.LesnoyPozhar))
				.ToList(), reportDate, rowNumber, "4. ПОЖАРЫ НЕ ЛЕСНОГО ФОНДА", "ИТОГО ПОЖАРОВ НЕ ЛЕСНОГО ФОНДА");

			rowNumber += 2;

			// 5. Пожары которых нет в базе
			rowNumber = BuildTable2(ew, styles, fires
				.Where(w => w.TypeFireCode == null)
				.ToList(), reportDate, rowNumber, "5. ПОЖАРЫ КОТОРЫХ НЕТ В БАЗЕ", "ИТОГО ПОЖАРОВ КОТОРЫХ НЕТ В БАЗЕ");

			// 6. Итого

			rowNumber += 2;

			// 6.1. Лесные пожары
			AddStyle(ew, rowNumber, 0, 8, styles[ExcelCelStyle.Table]);
			// Grand-total heading. Row styling runs to column 8, and the cells below sit on the
			// next row.
			ew.AddCell(0, rowNumber, ExcelFormulaType.Text.ToString(), ExcelDataType.String, "6.1. Лесные пожары на землях лесного фонда");

			// Действующие
			AddStyle(ew, rowNumber + 1, 0, 8, styles[ExcelCelStyle.Header]);
			ew.AddCell(0, rowNumber + 1, ExcelFormulaType.Text.ToString(), ExcelDataType.String, "а) всего действующих");
			// Counts forest fires of the AreaSubject service that have an entry for the date whose
			// dynamics type code is set and equals the Ochagov code. Appending "" turns the count
			// into the text the string cell expects.
			ew.AddCell(1, rowNumber + 1, ExcelFormulaType.Text.ToString(), ExcelDataType.String, fires
				.Where(w => w.TypeFireCode.EqualsTo(SpravochnikCodes.KodTipPozhara.LesnoyPozhar))
				.Where(w => w.SluzhbaCode.EqualsTo(SpravochnikCodes.OtvetstvennayaSluzhba.AreaSubject))
				.Where(w => w.Dinamika.Any(d => d.DateDinamika == reportDate))
				.Count(w => w.Dinamika.Any(d => d.DateDinamika == reportDate && d.DinamikaPozharaTypeCode.HasValue && d.DinamikaPozharaTypeCode.EqualsTo(SpravochnikCodes.KodDinamikaPozhara.Ochagov))) + ""
			);
			// Column 3 gets the summed PlotcadBeyondRegionSum over every entry for the date of the
			// same forest AreaSubject fires. A fire with two entries for the date adds both.
			ew.AddCell(3, rowNumber + 1, ExcelFormulaType.Text.ToString(), ExcelDataType.String, fires
				.Where(w => w.TypeFireCode.EqualsTo(SpravochnikCodes.KodTipPozhara.LesnoyPozhar))
				.Where(w => w.SluzhbaCode.EqualsTo(SpravochnikCodes.OtvetstvennayaSluzhba.AreaSubject))
				.Where(w => w.Dinamika.Any(d => d.DateDinamika == reportDate))
				.Sum(w => w.Dinamika.Where(d => d.DateDinamika == reportDate)
					.Sum(d => d.PlotcadBeyondRegionSum)) + ""
			);

			// 7. Прогноз возникновения лесных пожаров
			rowNumber += 2;
			// The heading is written even when no report exists for the date. In that case nothing
			// else is written for section 7 and the cursor is not advanced.
			ew.AddCell(0, rowNumber, ExcelFormulaType.Text.ToString(), ExcelDataType.String, "7. ПРОГНОЗ ВОЗНИКНОВЕНИЯ ЛЕСНЫХ ПОЖАРОВ");

			// Picks the first report whose DateYasen equals the report date. Its Row2 collection
			// holds the forecast rows.
			var report = yasenContext.Report.FirstOrDefault(w => w.DateYasen == reportDate);
			var rows = report?.Row2;
			if (rows != null)
			{
				// Among forecasts with no code or the Normal code, "1 сутки" takes the earliest
				// DateForecast and "2 сутки" takes the latest. With one matching row, both lines
				// show the same name.
				var firstDay = rows
					.OrderBy(w => w.DateForecast)
					.FirstOrDefault(w => w.NotypicalTypeForecastCode == null || w.NotypicalTypeForecastCode.EqualsTo(SpravochnikCodes.ProhnozVozPozhara.Normal));
				// When no row matches, the text is empty. A matching row with no
				// NotypicalTypeForecast gives null through "?.", and concatenating null adds
				// nothing.
				var firstDayInfo = !firstDay.IsNullOrEmpty() ? firstDay.NotypicalTypeForecast?.Name : "";

				var secondDay = rows
					.OrderByDescending(w => w.DateForecast)
					.FirstOrDefault(w => w.NotypicalTypeForecastCode == null || w.NotypicalTypeForecastCode.EqualsTo(SpravochnikCodes.ProhnozVozPozhara.Normal));
				var secondDayInfo = !secondDay.IsNullOrEmpty() ? secondDay.NotypicalTypeForecast?.Name : "";

				// The forecast lines go two, three and four rows below the heading, leaving one
				// blank row. The cursor then moves five rows, past the last forecast line.
				ew.AddCell(0, rowNumber + 2, ExcelFormulaType.Text.ToString(), ExcelDataType.String, "Прогноз типовой расчет " + report.DateYasen.ToString("dd.MM.yyyy"));
				ew.AddCell(0, rowNumber + 3, ExcelFormulaType.Text.ToString(), ExcelDataType.String, "1 сутки" + "  " + firstDayInfo);
				ew.AddCell(0, rowNumber + 4, ExcelFormulaType.Text.ToString(), ExcelDataType.String, "2 сутки" + "  " + secondDayInfo);
				rowNumber += 5;
			}

			// The validation covers a fixed range in column B of the sheet named "Лист1", starting
			// at row 1 for 10 rows. It does not follow rowNumber, so it lands on the same rows
			// whatever the sections contain. The data source is a single quoted, comma-separated
			// list.
			ew.AddValidation(new ExcelValidation
			{
				SheetName = "Лист1",
				ColumnName = "B",
				RowsStart = 1,
				RowsCount = 10,
				ValidatingType = Torsalin.Common.Reporting.ValidatingType.List,
				Operator = OperatorType.Equal,
				DataSource = "\"Первое укрупнение, Второе укрупнение, Третье укрупнение, Четвертое укрупнение, Пятое укрупнение, Редкий, Обычный, Частые, Очень частые, Разновременные, Высокая пожарная опасность, Сильное задымление\""
			});

			// When the task output has no content type, the standard xlsx MIME type is used. The
			// file name ends in the report date formatted dd.MM.yyyy, and AsByteArray is called
			// only after all cells have been written.
			var baseReport = new BaseReport
			{
				ReportType = !string.IsNullOrEmpty(ReportTaskOutput.ContentType) ? ReportTaskOutput.ContentType : "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet",
				ReportData = ew.AsByteArray(),
				Name = "СводкаОЛЧСнаДату_" + reportDate.ToString("dd.MM.yyyy") + ".xlsx",
				Destination = ReportTaskOutput.Address
			};

			// Sends the finished report to the queue configured on the task output, with the
			// output address as its destination.
			NotificationsApi<BaseReport>.SendNotification(baseReport, ReportTaskOutput.Queue);
		}

		/// <summary>
		/// Writes an empty cell in column 0, then applies the chosen style to columns 0 to 7 of one
		/// row, one cell at a time.
		/// </summary>
		private static void AddRedTotalReportStyle(IExcelWriter ew, Dictionary<ExcelCelStyle, uint> styles, int rowNumber, ExcelCelStyle style)
		{
			ew.AddCell(0, rowNumber, ExcelFormulaType.Text.ToString(), ExcelDataType.String, "");
			ew.AddStyle(rowNumber, rowNumber, 0, 0, styles[style]);
			ew.AddStyle(rowNumber, rowNumber, 1, 1, styles[style]);
			ew.AddStyle(rowNumber, rowNumber, 2, 2, styles[style]);
			ew.AddStyle(rowNumber, rowNumber, 3, 3, styles[style]);
			ew.AddStyle(rowNumber, rowNumber, 4, 4, styles[style]);
			ew.AddStyle(rowNumber, rowNumber, 5, 5, styles[style]);
			ew.AddStyle(rowNumber, rowNumber, 6, 6, styles[style]);
			ew.AddStyle(rowNumber, rowNumber, 7, 7, styles[style]);
		}

		/// <summary>
		/// Lays out one forest section. The title row comes first, then the two-row header, the
		/// forest-type group and the bed-stock group, each closed by its label row. The total, red
		/// and work blocks follow. Returns the last row of the work block.
		/// </summary>
		private int BuildTable(IExcelWriter ew, Dictionary<ExcelCelStyle, uint> styles, List<Data.Galretia.Model.Old.Fires> fires, DateTime reportDate, int rowNumber, string header, string totalText)
		{
			var columnCount = 7;

			// Заголовок
			Task.ConsoleHelper.TWriteLine(rowNumber + ": " + header);
			// The last argument is the end column, so the title row is styled from column 0 to
			// column 7.
			AddStyle(ew, rowNumber, 0, columnCount, styles[ExcelCelStyle.Table]);
			ew.AddCell(0, rowNumber, ExcelFormulaType.Text.ToString(), ExcelDataType.String, header);

			rowNumber++;

			// Заполнение таблицы
			rowNumber = AddTableHeader(ew, styles, rowNumber, new
			{
				Id = "",
				Number = " \n№ п/п",
				FireState = " \nсостояние пожара на 14.00",
				ForestType = " \nтип НП по району",
				DateAndTime = " \nдата и время обнаружения",
				TotalPlotcadBeyondRegionSum = " Площадь \n (га)",
				PeopleAndEquipmentRequires = " \nОСНОВНЫЕ СИЛЫ И СРЕДСТВА, привлекаемые для ликвидации (человек, единиц)"
			}, columnCount);

			// Each forest fire takes two rows, because AddReportRow merges the row below it.
			rowNumber = AddFiresInExcel(fires, ew, styles, rowNumber, ForestFireInformationOnDateYakutiaFireType.LesnoiType, columnCount, reportDate);
			// The second group keeps counting from the row after the first group's label.
			rowNumber = AddFiresInExcel(fires, ew, styles, rowNumber, ForestFireInformationOnDateYakutiaFireType.BedStockType, columnCount, reportDate);

			// The summary row sits one row below the last group row. The red block starts three rows
			// below it, and the work-force block starts ten rows below it.
			AddTotalReportRow(ew, fires, reportDate, ++rowNumber, totalText);
			AddRedTotalReportRow(ew, fires, reportDate, rowNumber + 3, "ИТОГО ЛЕСНЫХ ПОЖАРОВ");
			AddWorkTotalReportRow(ew, fires, reportDate, rowNumber + 10);
			// The blocks do not overlap: the total uses rows r to r+2, the red blocks use r+3 to
			// r+5 and r+7 to r+9, and the work block uses r+10 to r+12, where r is the summary
			// row. The returned value is therefore the work block's last row.
			return rowNumber + 12;
		}

		/// <summary>
		/// Layout of a non-forest section: a title row, a two-row header, then one row per fire
		/// with a dynamics entry for the date. A single summary block follows, which uses
		/// show = true.
		/// </summary>
		private int BuildTable2(IExcelWriter ew, Dictionary<ExcelCelStyle, uint> styles, List<Data.Galretia.Model.Old.Fires> fires, DateTime reportDate, int rowNumber, string header, string totalText)
		{
			var columnCount = 7;

			// Заголовок
			Task.ConsoleHelper.TWriteLine(rowNumber + ": " + header);
			AddStyle(ew, rowNumber, 0, columnCount, styles[ExcelCelStyle.Table]);
			ew.AddCell(0, rowNumber, ExcelFormulaType.Text.ToString(), ExcelDataType.String, header);

			rowNumber++;

			// Заполнение таблицы
			rowNumber = AddTableHeader(ew, styles, rowNumber, new
			{
				Id = "",
				Number = " \n№ п/п",
				FireState = " \nсостояние пожара на 19.00",
				ForestType = " \nтип НП по району",
				DateAndTime = " \nдата и время обнаружения",
				TotalPlotcadBeyondRegionSum = " Площадь \n (га)",
				PeopleAndEquipmentRequires = " \nОСНОВНЫЕ СИЛЫ И СРЕДСТВА, привлекаемые для ликвидации (человек, единиц)"
			}, columnCount);

			// Keeps fires with an entry for the date, drops BelongFireType Avia and GuardedArea,
			// and orders the rest by fire number. The inner OrderBy by AttributeId is stable, so
			// FirstOrDefault still finds the first FireNumber value in the original order.
			var firesWithoutFilter = fires
				.Where(w => w.Dinamika.Any(d => d.DateDinamika == reportDate))
				.Where(w => w.BelongFireType != (long)SpravochnikCodes.ZonesPriravo.Avia)
				.Where(w => w.BelongFireType != (long)SpravochnikCodes.ZonesPriravo.GuardedArea)
				.OrderBy(w => w.AttributeValues.OrderBy(v => v.AttributeId).FirstOrDefault(v => v.AttributeId == FireAttributeId.FireNumber).DecimalValue);
			foreach (var fire in firesWithoutFilter)
			{
				// Non-forest and untyped fires take AddReportRow's single-row branch, so one
				// cursor step per fire is enough. The first fire lands one row below the row that
				// AddTableHeader returns.
				AddReportRow(ew, fire, reportDate, ++rowNumber);
			}

			// show = true makes the summary apply the same Avia and GuardedArea exclusion as the
			// rows above. The summary rows then start right after the last fire.
			AddTotalReportRow(ew, fires, reportDate, ++rowNumber, totalText, true);

			// The total block uses rows rowNumber to rowNumber+2, so this returns its last row.
			return rowNumber + 2;
		}

		/// <summary>
		/// Writes a two-row header from an anonymous object read through dynamic. Its members
		/// Number, FireState, ForestType, DateAndTime, TotalPlotcadBeyondRegionSum,
		/// PeopleAndEquipmentRequires and Id must exist, or the binder fails at run time. Returns
		/// the row just after the header.
		/// </summary>
		private static int AddTableHeader(IExcelWriter ew, Dictionary<ExcelCelStyle, uint> styles, int rowNumber, dynamic header, int columnCount)
		{
			AddStyle(ew, rowNumber, 0, columnCount, styles[ExcelCelStyle.Header]);

			ew.AddCell(0, rowNumber, ExcelFormulaType.Text.ToString(), ExcelDataType.String, header.Number);
			ew.AddCell(1, rowNumber, ExcelFormulaType.Text.ToString(), ExcelDataType.String, header.FireState);
			ew.AddCell(2, rowNumber, ExcelFormulaType.Text.ToString(), ExcelDataType.String, header.ForestType);
			ew.AddCell(3, rowNumber, ExcelFormulaType.Text.ToString(), ExcelDataType.String, header.DateAndTime);
			ew.AddCell(4, rowNumber, ExcelFormulaType.Text.ToString(), ExcelDataType.String, header.TotalPlotcadBeyondRegionSum);
			ew.AddCell(5, rowNumber, ExcelFormulaType.Text.ToString(), ExcelDataType.String, header.PeopleAndEquipmentRequires);

			// Columns 0 to 4 span both header rows. Column 5 spans columns 5 to 7 on the first row
			// only, so the second row can hold the three sub-headers.
			ew.MergeCells(rowNumber, rowNumber + 1, 0, 0);
			ew.MergeCells(rowNumber, rowNumber + 1, 1, 1);
			ew.MergeCells(rowNumber, rowNumber + 1, 2, 2);
			ew.MergeCells(rowNumber, rowNumber + 1, 3, 3);
			ew.MergeCells(rowNumber, rowNumber + 1, 4, 4);
			ew.MergeCells(rowNumber, rowNumber, 5, 7);
			rowNumber++;

			ew.AddCell(5, rowNumber, ExcelFormulaType.Text.ToString(), ExcelDataType.String, header.Id);
			ew.AddCell(6, rowNumber, ExcelFormulaType.Text.ToString(), ExcelDataType.String, "Работники");
			ew.AddCell(7, rowNumber, ExcelFormulaType.Text.ToString(), ExcelDataType.String, "Техника");

			// Restyles the first header row from column 0 to 8, after the merges. That row was
			// already styled up to columnCount above.
			AddStyle(ew, rowNumber - 1, 0, 8, styles[ExcelCelStyle.Header]);

			rowNumber++;
			return rowNumber;
		}

		/// <summary>
		/// Writes one group of fires, selected by fireType, and then the group's label row. Returns
		/// the row after the label. Any fireType other than the two known constants throws
		/// ArgumentOutOfRangeException before anything is written.
		/// </summary>
		private int AddFiresInExcel(List<Data.Galretia.Model.Old.Fires> fires, IExcelWriter ew, Dictionary<ExcelCelStyle, uint> styles, int rowNumber, string fireType, int columnCount, DateTime reportDate)
		{
			// Both filters require a set type code, the AreaSubject service and an entry for the
			// date, and both drop BelongFireType Avia and AviaZoneEarthMonitoring. They differ
			// only in forest versus non-forest type. The sort key reads DecimalValue of the fire's
			// FireNumber attribute.
			var lesnoiFiresFilter = fires
				.Where(w => w.TypeFireCode != null)
				.Where(w => w.TypeFireCode.EqualsTo(SpravochnikCodes.KodTipPozhara.LesnoyPozhar))
				.Where(w => w.SluzhbaCode.EqualsTo(SpravochnikCodes.OtvetstvennayaSluzhba.AreaSubject))
				.Where(w => w.Dinamika.Any(d => d.DateDinamika == reportDate))
				.Where(w => w.BelongFireType != (long)SpravochnikCodes.ZonesPriravo.Avia)
				.Where(w => w.BelongFireType != (long)SpravochnikCodes.ZonesPriravo.AviaZoneEarthMonitoring)
				.OrderBy(w => w.AttributeValues.OrderBy(v => v.AttributeId).FirstOrDefault(v => v.AttributeId == FireAttributeId.FireNumber).DecimalValue)
				.ToList();
			var bedStockFiresFilter = fires
				.Where(w => w.TypeFireCode != null)
				.Where(w => !w.TypeFireCode.EqualsTo(SpravochnikCodes.KodTipPozhara.LesnoyPozhar))
				.Where(w => w.SluzhbaCode.EqualsTo(SpravochnikCodes.OtvetstvennayaSluzhba.AreaSubject))
				.Where(w => w.Dinamika.Any(d => d.DateDinamika == reportDate))
				.Where(w => w.BelongFireType != (long)SpravochnikCodes.ZonesPriravo.Avia)
				.Where(w => w.BelongFireType != (long)SpravochnikCodes.ZonesPriravo.AviaZoneEarthMonitoring)
				.OrderBy(w => w.AttributeValues.OrderBy(v => v.AttributeId).FirstOrDefault(v => v.AttributeId == FireAttributeId.FireNumber).DecimalValue);
			switch (fireType)
			{
				case ForestFireInformationOnDateYakutiaFireType.LesnoiType:
					// The cursor moves once before the row and once after it. A forest fire
					// therefore uses rowNumber and rowNumber+1, matching the two-row merges in
					// AddReportRow.
					foreach (var fire in lesnoiFiresFilter)
					{
						AddReportRow(ew, fire, reportDate, ++rowNumber);
						rowNumber++;
					}
					break;
				case ForestFireInformationOnDateYakutiaFireType.BedStockType:
					foreach (var fire in bedStockFiresFilter)
					{
						// Non-forest fires take AddReportRow's else branch, which writes a single
						// unmerged row, so one step per fire is enough.
						AddReportRow(ew, fire, reportDate, ++rowNumber);
					}
					break;
				default:
					// The label written below is fireType itself, so only the two known constants
					// reach that code.
					throw new ArgumentOutOfRangeException(nameof(fireType), fireType, null);
			}

			// The group label goes into column 0 at the row after the last fire and is merged across
			// columns 0 to 7. The next group starts after the row following it.
			rowNumber++;
			AddStyle(ew, rowNumber, 0, columnCount, styles[ExcelCelStyle.FireType]);
			ew.AddCell(0, rowNumber, ExcelFormulaType.Text.ToString(), ExcelDataType.String, fireType);
			ew.MergeCells(rowNumber, rowNumber, 0, 7);
			rowNumber++;
			return rowNumber;
		}

		/// <summary>
		/// Styles a single row from strartPosition to the value passed as columnCount, which
		/// ew.AddStyle receives as the end column. Callers pass 7 or 8 as that end.
		/// </summary>
		private static void AddStyle(IExcelWriter ew, int rowNumber, int strartPosition, int columnCount, uint style)
		{
			ew.AddStyle(rowNumber, rowNumber, strartPosition, columnCount, style);
		}

		/// <summary>
		/// Column 0 always gets the fire number. A forest fire with an entry for the date is filled
		/// from that entry and spread over two rows. Any other fire gets a one-row summary taken
		/// from the fire itself.
		/// </summary>
		private static void AddReportRow(IExcelWriter ew, Data.Galretia.Model.Old.Fires fire, DateTime reportDate, int rowNumber)
		{
			ew.AddCell(0, rowNumber, ExcelFormulaType.Text.ToString(), ExcelDataType.String, fire.AttributeValues.OrderBy(v => v.AttributeId).FirstOrDefault(v => v.AttributeId == FireAttributeId.FireNumber).DecimalValue + "");

			if (fire.TypeFireCode.HasValue && fire.TypeFireCode.EqualsTo(SpravochnikCodes.KodTipPozhara.LesnoyPozhar) && fire.Dinamika.Any(w => w.DateDinamika == reportDate))
			{
				// When several entries share the date, only the first is shown. Columns 1 to 5
				// come from it: state, place type, date and time, area, and forces.
				var dynamic = fire.Dinamika.FirstOrDefault(w => w.DateDinamika == reportDate);
				ew.AddCell(1, rowNumber, ExcelFormulaType.Text.ToString(), ExcelDataType.String, dynamic.DinamikaPozharaState?.Name);
				ew.AddCell(3, rowNumber, ExcelFormulaType.Text.ToString(), ExcelDataType.String, "" + dynamic.Date?.ToString("dd.MM.yyyy - HH:mm"));
				// An empty cell is placed in the lower row under the state, inside the range
				// merged just below.
				ew.AddCell(1, rowNumber + 1, ExcelFormulaType.Text.ToString(), ExcelDataType.String, "");
				ew.AddCell(2, rowNumber, ExcelFormulaType.Text.ToString(), ExcelDataType.String, dynamic.DinamikaPozharaPlaceType?.Name);
				ew.AddCell(4, rowNumber, ExcelFormulaType.Text.ToString(), ExcelDataType.String, dynamic.PlotcadBeyondRegionSum + "");
				ew.AddCell(5, rowNumber, ExcelFormulaType.Text.ToString(), ExcelDataType.String, GetPeopleAndEquipmentRequires(dynamic));
				ew.MergeCells(rowNumber, rowNumber + 1, 1, 1);
				ew.MergeCells(rowNumber, rowNumber + 1, 2, 2);
				ew.MergeCells(rowNumber, rowNumber + 1, 3, 3);
				ew.MergeCells(rowNumber, rowNumber + 1, 4, 4);
				// The forces cell is merged over columns 5 to 7 and both rows, matching the header
				// where column 5 spans the workers and equipment sub-columns.
				ew.MergeCells(rowNumber, rowNumber + 1, 5, 7);
			}
			else
			{
				// For non-forest or undated fires, the state comes from DluPozhara and the date
				// from DateProisvest. Column 2 and the forces columns stay empty.
				ew.AddCell(1, rowNumber, ExcelFormulaType.Text.ToString(), ExcelDataType.String, fire.DluPozhara.Name);
				ew.AddCell(3, rowNumber, ExcelFormulaType.Text.ToString(), ExcelDataType.String, "" + fire.DateProisvest?.ToString("dd.MM.yyyy - HH:mm"));
				// The area comes from the Plosh attribute. The "?." turns a missing attribute into
				// null, and concatenating with "" leaves an empty cell.
				ew.AddCell(4, rowNumber, ExcelFormulaType.Text.ToString(), ExcelDataType.String, fire.AttributeValues.OrderBy(v => v.AttributeId).FirstOrDefault(v => v.AttributeId == FireAttributeId.Plosh)?.DecimalValue + "");
			}
		}

		/// <summary>
		/// Takes a dynamics entry through dynamic and returns the total headcount as text. It adds
		/// CountPeopleTotal over PeopleWorks, counting null as 0, then PeopleCount over
		/// TechnicWorks. For example, people 5, null and 3 with equipment crews of 2 gives "10".
		/// </summary>
		private static string GetPeopleAndEquipmentRequires(dynamic dynamic)
		{
			// The "as" cast yields null when PeopleWorks is not a List<PeopleWork>, and the method
			// then returns an empty string without looking at equipment.
			var people = dynamic.PeopleWorks as List<PeopleWork> ?? null;
			if (people == null)
			{
				return "";
			}
			var peopleCount = 0M;
			foreach (var peopleWork in people)
			{
				peopleCount += peopleWork.CountPeopleTotal ?? 0;
			}

			var technics = dynamic.TechnicWorks as List<TechnicWork> ?? null;
			if (technics == null)
			{
				return "" + peopleCount;
			}
			// Reached only when TechnicWorks is a List<TechnicWork>. Otherwise the people total
			// alone is returned, formatted from the decimal.
			peopleCount += technics.Sum(technicWork => technicWork.PeopleCount ?? 0);

			return peopleCount + "";
		}

		/// <summary>
		/// Writes a three-row summary at rowNumber for the fires passed in. The first row holds the
		/// label, the active count and area, and the two force totals. The second holds the Psr
		/// totals. The third holds fixed text. show = true first drops BelongFireType Avia and
		/// GuardedArea.
		/// </summary>
		private static void AddTotalReportRow(IExcelWriter ew, List<Data.Galretia.Model.Old.Fires> fires, DateTime reportDate, int rowNumber, dynamic totalText, bool show = false)
		{
			// Uses the thread-static styles, so GenerateReport must already have set them on this
			// thread.
			var styles = reportStyles;
			var controlZoneCodes = new List<decimal> {SpravochnikCodes.OtvetstvennayaSluzhba.Avia};
			var aviaZoneEarthMonitoringCodes = new List<decimal> {SpravochnikCodes.OtvetstvennayaSluzhba.AviaZoneEarthMonitoring};

			if (show)
			{
				// This narrows only this method's copy of the list. The caller's list is not
				// changed.
				fires = fires
					.Where(w => w.BelongFireType != (long) SpravochnikCodes.ZonesPriravo.Avia)
					.Where(w => w.BelongFireType != (long) SpravochnikCodes.ZonesPriravo.GuardedArea)
					.ToList();
			}

			// Counts fires whose own service code is neither Avia nor AviaZoneEarthMonitoring,
			// with null treated as 0, and that have an entry for the date with FireStatisticsId
			// ForestType or BedStockType.
			var firesWorkTodayTotal = fires.Count(w => w.Dinamika.Any(d => d.DateDinamika == reportDate && (d.FireStatisticsId == PeopleFireStatisticType.ForestType || d.FireStatisticsId == PeopleFireStatisticType.BedStockType) && !controlZoneCodes.Contains(w.SluzhbaCode ?? 0) && !aviaZoneEarthMonitoringCodes.Contains(w.SluzhbaCode ?? 0)));

			int a;
			int b;

			// Of the totals GenerateReport passes, only section 1's text contains this substring.
			// That section sums PeopleWorks totals and equipment headcounts, skipping records with
			// NotPeople set to true. Every other section sums the Psr fields of fires that have an
			// AreaCodeId.
			if (totalText.Contains("ЛЕСНЫХ ПОЖАРОВ"))
			{
				a = fires
					.Where(w => w.TypeFireCode.EqualsTo(SpravochnikCodes.KodTipPozhara.LesnoyPozhar))
					.Where(w => w.Dinamika.Any(d => d.DateDinamika == reportDate))
					.Sum(w => w.Dinamika.Where(d => d.DateDinamika == reportDate).Sum(d => d.PeopleWorks?.Where(p => p.NotPeople == null || p.NotPeople == false).Sum(p => p.CountPeopleTotal) ?? 0));
				b = fires
					.Where(w => w.TypeFireCode.EqualsTo(SpravochnikCodes.KodTipPozhara.LesnoyPozhar))
					.Where(w => w.Dinamika.Any(d => d.DateDinamika == reportDate))
					.Sum(w => w.Dinamika.Where(d => d.DateDinamika == reportDate).Sum(d => d.PeopleWorks?.Where(p => p.NotPeople == null || p.NotPeople == false).Sum(p => p.CountPeopleTechnics) ?? 0));
			}
			else
			{
				a = fires
					.Where(w => w.AreaCodeId != null)
					.Where(w => w.Dinamika.Any(d => d.DateDinamika == reportDate))
					.Sum(w => w.Dinamika.Where(d => d.DateDinamika == reportDate).Sum(d => d.PsrPeopleChel));
				b = fires
					.Where(w => w.AreaCodeId != null)
					.Where(w => w.Dinamika.Any(d => d.DateDinamika == reportDate))
					.Sum(w => w.Dinamika.Where(d => d.DateDinamika == reportDate).Sum(d => d.PsrTechnicsEd));
			}

			// These Psr totals cover every fire with an entry for the date, whichever branch
			// filled a and b. They go into the second summary row.
			var psrPeopleChel = fires
				.Where(w => w.Dinamika.Any(d => d.DateDinamika == reportDate))
				.Sum(w => w.Dinamika.Where(d => d.DateDinamika == reportDate).Sum(d => d.PsrPeopleChel));

			var psrTechnicsEd = fires
				.Where(w => w.Dinamika.Any(d => d.DateDinamika == reportDate))
				.Sum(w => w.Dinamika.Where(d => d.DateDinamika == reportDate).Sum(d => d.PsrTechnicsEd));

			var firesWorkTodayPeopleAndTechnicsDescripbtion = ", в том числе "
				+ " в работе; "
				+ " " + psrPeopleChel + " местных населения; ";

			AddStyle(ew, rowNumber, 0, 8, styles[ExcelCelStyle.Header]);
			ew.AddCell(0, rowNumber, ExcelFormulaType.Text.ToString(), ExcelDataType.String, totalText + ":");
			// The area counts only forest-typed fires, even in the non-forest sections, so it is 0
			// whenever the list holds no forest fires.
			ew.AddCell(1, rowNumber, ExcelFormulaType.Text.ToString(), ExcelDataType.String, " Действующих - " + firesWorkTodayTotal + ", площадь " + fires
				.Where(w => w.TypeFireCode.EqualsTo(SpravochnikCodes.KodTipPozhara.LesnoyPozhar))
				.Where(w => w.Dinamika.Any(d => d.DateDinamika == reportDate))
				.Sum(w => w.Dinamika.Where(d => d.DateDinamika == reportDate).Sum(d => d.PlotcadBeyondRegionSum))
			);

			ew.AddCell(5, rowNumber, ExcelFormulaType.Text.ToString(), ExcelDataType.String, a + "");
			ew.AddCell(6, rowNumber, ExcelFormulaType.Text.ToString(), ExcelDataType.String, b + "");

			ew.MergeCells(rowNumber, rowNumber, 0, 3);
			ew.MergeCells(rowNumber, rowNumber, 5, 5);
			ew.MergeCells(rowNumber, rowNumber, 6, 6);
			ew.MergeCells(rowNumber, rowNumber, 5, 7);

			// The second row carries the description text and the Psr people and equipment totals
			// in columns 5 and 6. Column 1 is given a separate style after the merges.
			ew.AddCell(0, rowNumber + 1, ExcelFormulaType.Text.ToString(), ExcelDataType.String, "");
			ew.AddCell(1, rowNumber + 1, ExcelFormulaType.Text.ToString(), ExcelDataType.String, firesWorkTodayPeopleAndTechnicsDescripbtion);
			ew.AddCell(5, rowNumber + 1, ExcelFormulaType.Text.ToString(), ExcelDataType.String, psrPeopleChel + "");
			ew.AddCell(6, rowNumber + 1, ExcelFormulaType.Text.ToString(), ExcelDataType.String, psrTechnicsEd + "");
			ew.MergeCells(rowNumber + 1, rowNumber + 1, 0, 0);
			ew.MergeCells(rowNumber + 1, rowNumber + 1, 2, 2);
			ew.MergeCells(rowNumber + 1, rowNumber + 1, 3, 3);
			ew.MergeCells(rowNumber + 1, rowNumber + 1, 4, 4);
			ew.MergeCells(rowNumber + 1, rowNumber + 1, 5, 5);
			ew.MergeCells(rowNumber + 1, rowNumber + 1, 6, 6);
			ew.MergeCells(rowNumber + 1, rowNumber + 1, 5, 7);

			ew.AddStyle(rowNumber + 1, rowNumber + 1, 5, 5, styles[ExcelCelStyle.Default]);
			ew.AddStyle(rowNumber + 1, rowNumber + 1, 6, 6, styles[ExcelCelStyle.Default]);
			ew.AddStyle(rowNumber + 1, rowNumber + 1, 1, 1, styles[ExcelCelStyle.RightAlignment]);

			// The third row holds fixed text and empty cells, and the whole row is then restyled
			// with the default style up to column 8.
			ew.AddCell(0, rowNumber + 2, ExcelFormulaType.Text.ToString(), ExcelDataType.String, "");
			ew.AddCell(1, rowNumber + 2, ExcelFormulaType.Text.ToString(), ExcelDataType.String, ""
				+ "на сопровождении - -;"
				+ " - ");
			ew.AddCell(5, rowNumber + 2, ExcelFormulaType.Text.ToString(), ExcelDataType.String, "");
			ew.AddCell(6, rowNumber + 2, ExcelFormulaType.Text.ToString(), ExcelDataType.String, "");
			ew.MergeCells(rowNumber + 2, rowNumber + 2, 0, 0);
			ew.MergeCells(rowNumber + 2, rowNumber + 2, 2, 2);
			ew.MergeCells(rowNumber + 2, rowNumber + 2, 3, 3);
			ew.MergeCells(rowNumber + 2, rowNumber + 2, 4, 4);
			ew.MergeCells(rowNumber + 2, rowNumber + 2, 5, 7);

			AddStyle(ew, rowNumber + 2, 0, 8, styles[ExcelCelStyle.Default]);
		}

		/// <summary>
		/// Writes two red summary blocks. The block at rowNumber covers active forest fires. The
		/// block at rowNumber+4 holds the fixed aviation-monitoring title. Each block is a title
		/// row, a count-and-area row and a text row, with the first column of the text row shaded.
		/// </summary>
		private static void AddRedTotalReportRow(IExcelWriter ew, List<Data.Galretia.Model.Old.Fires> fires, DateTime reportDate, int rowNumber, dynamic totalRedText)
		{
			var styles = reportStyles;
			ew.MergeCells(rowNumber, rowNumber, 0, 7);

			// Counts forest fires with an entry for the date in the AktuaActual state. The area
			// sums PlotcadBeyondRegionSum over those same entries only.
			var firesTotal = fires
				.Where(w => w.TypeFireCode.EqualsTo(SpravochnikCodes.KodTipPozhara.LesnoyPozhar))
				.Count(w => w.Dinamika.Any(d => d.DateDinamika == reportDate && d.DinamikaPozharaStateCode.EqualsTo(SpravochnikCodes.StatusKohorta.AktuaActual)));
			var squareTotal = fires
				.Where(w => w.TypeFireCode.EqualsTo(SpravochnikCodes.KodTipPozhara.LesnoyPozhar))
				.Sum(w => w.Dinamika.Where(d => d.DateDinamika == reportDate && d.DinamikaPozharaStateCode.EqualsTo(SpravochnikCodes.StatusKohorta.AktuaActual)).Sum(d => d.PlotcadBeyondRegionSum));
			// Counts every fire with a ForestType or BedStockType statistic for the date, with no
			// type, state or service filter.
			var firesWorkTodayTotal = fires.Count(w => w.Dinamika.Any(d => d.DateDinamika == reportDate && (d.FireStatisticsId == PeopleFireStatisticType.ForestType || d.FireStatisticsId == PeopleFireStatisticType.BedStockType)));
			var firesWorkTodayPeopleAndTechnicsDescripbtion = " В том числе "
				+ " в работе; "
				+ " местных населения; ";

			ew.AddCell(0, rowNumber, ExcelFormulaType.Text.ToString(), ExcelDataType.String, "" + totalRedText);
			ew.AddCell(1, rowNumber + 1, ExcelFormulaType.Text.ToString(), ExcelDataType.String, " Действующих - " + firesTotal + ", площадь " + squareTotal);
			ew.AddCell(0, rowNumber + 2, ExcelFormulaType.Text.ToString(), ExcelDataType.String, "");
			ew.AddCell(1, rowNumber + 2, ExcelFormulaType.Text.ToString(), ExcelDataType.String, firesWorkTodayPeopleAndTechnicsDescripbtion);

			ew.AddStyle(rowNumber, rowNumber, 0, 0, styles[ExcelCelStyle.RightAlignmentBoldRed]);
			ew.AddStyle(rowNumber, rowNumber, 1, 1, styles[ExcelCelStyle.RightAlignmentBoldRed]);
			ew.AddStyle(rowNumber + 1, rowNumber + 1, 1, 1, styles[ExcelCelStyle.RightAlignmentRed]);
			ew.AddStyle(rowNumber + 2, rowNumber + 2, 0, 0, styles[ExcelCelStyle.EmptyGrey]);
			ew.AddStyle(rowNumber + 2, rowNumber + 2, 1, 1, styles[ExcelCelStyle.RightAlignmentRed]);

			// The second block starts one row below the first block's text row.
			var rowNumber2 = rowNumber + 4;
			ew.MergeCells(rowNumber2, rowNumber2, 0, 7);

			// Counts fires of any type with an Ochagov dynamics entry for the date. The area sums
			// the AktuaActual entries of all fires, not only forest ones.
			var firesAviaTotal = fires.Count(w => w.Dinamika.Any(d => d.DateDinamika == reportDate && d.DinamikaPozharaTypeCode.EqualsTo(SpravochnikCodes.KodDinamikaPozhara.Ochagov)));
			var squareAviaTotal = fires.Sum(w => w.Dinamika.Where(d => d.DateDinamika == reportDate && d.DinamikaPozharaStateCode.EqualsTo(SpravochnikCodes.StatusKohorta.AktuaActual)).Sum(d => d.PlotcadBeyondRegionSum));
			// Actual forest fires minus fires with a worked statistic. The second count has a
			// wider filter, so the difference can be zero or negative.
			var firesNotWorkTodayTotal = firesTotal - firesWorkTodayTotal;
			// This is the people total on actual forest fires with no worked statistic for the date.
			var firesNotWorkTodayPeopleTotal = fires
				.Where(w => w.TypeFireCode.EqualsTo(SpravochnikCodes.KodTipPozhara.LesnoyPozhar))
				.Where(w => w.Dinamika.Any(d => d.DateDinamika == reportDate && d.DinamikaPozharaStateCode.EqualsTo(SpravochnikCodes.StatusKohorta.AktuaActual)))
				.Where(w => !w.Dinamika.Any(d => d.DateDinamika == reportDate && (d.FireStatisticsId == PeopleFireStatisticType.ForestType || d.FireStatisticsId == PeopleFireStatisticType.BedStockType)))
				.Sum(w => w.Dinamika
					.Where(d => d.DateDinamika == reportDate)
					.Select(a => (a.PeopleWorks ?? new List<PeopleWork>()).Sum(b => b.CountPeopleTotal) ?? 0)
					.Sum()
				);
			// Chooses the Russian noun form from n. If n % 10 is 1 and n % 100 is not 11, the
			// first form is used (1, 21, 101). If n % 10 is 2 to 4 outside the teens, the second
			// is used (3, 24). Everything else takes the third (0, 5, 11, 13). A negative n gives
			// negative remainders and takes the third. The forces phrase appears only when the
			// people total is positive; otherwise a dash is shown.
			var firesNotWorkTodayPeopleAndTechnicsDescripbtion = " В том числе "
				+ (firesNotWorkTodayTotal + "") + ((firesNotWorkTodayTotal % 10 == 1 && firesNotWorkTodayTotal % 100 != 11) ? " пожар - находится на сопровождении; " : (firesNotWorkTodayTotal % 10 >= 2 && firesNotWorkTodayTotal % 10 <= 4 && (firesNotWorkTodayTotal % 100 < 10 || firesNotWorkTodayTotal % 100 >= 20) ? " пожара - находится на сопровождении; " : " пожаров - находится на сопровождении; "))
				+ (firesNotWorkTodayPeopleTotal > 0 ? ForeAccept.GetPhrase("сил занятых на сопровождении " + firesNotWorkTodayPeopleTotal) : "-");

			// The aviation-monitoring title is fixed text and does not depend on totalRedText.
			ew.AddCell(0, rowNumber2, ExcelFormulaType.Text.ToString(), ExcelDataType.String, "ИТОГО ПОЖАРОВ В ЗОНЕ АВИАЦИОННОГО МОНИТОРИНГА");
			ew.AddCell(1, rowNumber2 + 1, ExcelFormulaType.Text.ToString(), ExcelDataType.String, "" + " Действующих - " + firesAviaTotal + ", площадь " + squareAviaTotal);
			ew.AddCell(0, rowNumber2 + 2, ExcelFormulaType.Text.ToString(), ExcelDataType.String, "");
			ew.AddCell(1, rowNumber2 + 2, ExcelFormulaType.Text.ToString(), ExcelDataType.String, firesNotWorkTodayPeopleAndTechnicsDescripbtion);

			ew.AddStyle(rowNumber2, rowNumber2, 0, 0, styles[ExcelCelStyle.RightAlignmentBoldRed]);
			ew.AddStyle(rowNumber2, rowNumber2, 1, 1, styles[ExcelCelStyle.RightAlignmentBoldRed]);
			ew.AddStyle(rowNumber2 + 1, rowNumber2 + 1, 1, 1, styles[ExcelCelStyle.RightAlignmentRed]);
			ew.AddStyle(rowNumber2 + 2, rowNumber2 + 2, 0, 0, styles[ExcelCelStyle.EmptyGrey]);
			ew.AddStyle(rowNumber2 + 2, rowNumber2 + 2, 1, 1, styles[ExcelCelStyle.RightAlignmentRed]);
		}

		/// <summary>
		/// Writes the three-row work summary. The first row holds the label, active count, area and
		/// force totals. The second holds the workforce sentence and the local-population
		/// headcount. The third holds the headcount of other people types.
		/// </summary>
		private static void AddWorkTotalReportRow(IExcelWriter ew, List<Data.Galretia.Model.Old.Fires> fires, DateTime reportDate, int rowNumber)
		{
			var styles = reportStyles;
			var controlZoneCodes = new List<decimal> { SpravochnikCodes.OtvetstvennayaSluzhba.Avia };
			var aviaZoneEarthMonitoringCodes = new List<decimal> { SpravochnikCodes.OtvetstvennayaSluzhba.AviaZoneEarthMonitoring };

			// Counts fires with any entry for the date whose own service code, null as 0, is
			// neither Avia nor AviaZoneEarthMonitoring. The statistic type is not checked, unlike
			// in AddTotalReportRow.
			var firesWorkTodayTotal = fires.Count(w => w.Dinamika.Any(d => d.DateDinamika == reportDate && !controlZoneCodes.Contains(w.SluzhbaCode ?? 0) && !aviaZoneEarthMonitoringCodes.Contains(w.SluzhbaCode ?? 0)));
			var firesWorkTodayPeopleTotal = fires
				.Where(w => w.Dinamika.Any(d => d.DateDinamika == reportDate && !controlZoneCodes.Contains(w.SluzhbaCode ?? 0) && !aviaZoneEarthMonitoringCodes.Contains(w.SluzhbaCode ?? 0)))
				.Sum(w => w.Dinamika
					.Where(d => d.DateDinamika == reportDate)
					.Select(item => (item.PeopleWorks ?? new List<PeopleWork>()).Sum(p => p.CountPeopleTotal) ?? 0)
					.Sum()
				);

			// PeopleWork.SprPeopleId values counted as local population. otherPeopleTypes below is
			// a separate set, so each record falls into at most one of the two headcounts.
			var localPopulationPeople = new List<decimal>
			{
				SpravochnikCodes.PeolpeType.PredprianiiaIProcee,
				SpravochnikCodes.PeolpeType.SelskieObshchestva,
				SpravochnikCodes.PeolpeType.MestnyeZhiteli,
				SpravochnikCodes.PeolpeType.Komandirovaniye,
				SpravochnikCodes.PeolpeType.PsrMestnogoNaseleniya,
				SpravochnikCodes.PeolpeType.PsrMestnogoObshchestva
			};

			var otherPeopleTypes = new List<decimal>
			{
				SpravochnikCodes.PeolpeType.VovlekauMoGr,
				SpravochnikCodes.PeolpeType.KazakiVRegionah,
				SpravochnikCodes.PeolpeType.Voennoobiazannye,
				SpravochnikCodes.PeolpeType.Obsh_organizacii,
				SpravochnikCodes.PeolpeType.VLS_inogo_sub_RF,
				SpravochnikCodes.PeolpeType.AvMOS,
				SpravochnikCodes.PeolpeType.Neopredelennye,
				SpravochnikCodes.PeolpeType.DobroZhelateli
			};

			int a;
			int b;

			// This uses == on the type code rather than EqualsTo. If at least one fire matches, a
			// sums PeopleWorks totals of forest fires, skipping NotPeople records. Otherwise a
			// falls back to PsrPeopleChel of fires that have an AreaCodeId.
			if (fires.Any(w => w.TypeFireCode == SpravochnikCodes.KodTipPozhara.LesnoyPozhar))
			{
				a = fires
					.Where(w => w.TypeFireCode.EqualsTo(SpravochnikCodes.KodTipPozhara.LesnoyPozhar))
					.Sum(w => w.Dinamika.Where(d => d.DateDinamika == reportDate).Sum(d =>
						(d.PeopleWorks ?? new List<PeopleWork>())
						.Where(p => p.NotPeople == null || p.NotPeople == false)
						.Sum(p => p.CountPeopleTotal) ?? 0)
					);
			} else
			{
				a = fires
					.Where(w => w.AreaCodeId != null)
					.Where(w => w.Dinamika.Any(d => d.DateDinamika == reportDate))
					.Sum(w => w.Dinamika.Where(d => d.DateDinamika == reportDate)
						.Sum(d => d.PsrPeopleChel)
					);
			}

			if (fires.Any(w => w.TypeFireCode == SpravochnikCodes.KodTipPozhara.LesnoyPozhar))
			{
					b = fires
					.Where(w => w.TypeFireCode.EqualsTo(SpravochnikCodes.KodTipPozhara.LesnoyPozhar))
					.Sum(w => w.Dinamika.Where(d => d.DateDinamika == reportDate).Sum(d =>
						(d.PeopleWorks ?? new List<PeopleWork>())
						.Where(p => p.NotPeople == null || p.NotPeople == false)
						.Sum(p => p.CountPeopleTechnics) ?? 0)
					);

				} else
			{
				b = fires
					.Where(w => w.AreaCodeId != null)
					.Where(w => w.Dinamika.Any(d => d.DateDinamika == reportDate))
					.Sum(w => w.Dinamika.Where(d => d.DateDinamika == reportDate)
						.Sum(d => d.PsrTechnicsEd)
					);
			}

			// Sums CountPeopleTotal of records for the date that have a positive count and a local
			// SprPeopleId, and whose own service is not AviaZoneEarthMonitoring. Whole entries
			// with NotPeople set to true are skipped.
			var localPopulation = fires
				.Where(w => w.Dinamika.Any(d => d.DateDinamika == reportDate))
				.Sum(w => w.Dinamika.Where(d => d.DateDinamika == reportDate).Sum(d => (d.PeopleWorks ?? new List<PeopleWork>()).Where(p =>
					(p.CountPeopleTotal ?? 0) > 0 && (!(d.NotPeople ?? false)) &&
					localPopulationPeople.Contains(p.SprPeopleId ?? 0) && !aviaZoneEarthMonitoringCodes.Contains(p.SluzhbaId ?? 0)).Sum(p => p.CountPeopleTotal ?? 0)));

			// Fires let in only by the PeopleWorks check have no entry for the date, so the inner
			// Where leaves them contributing 0. Records must have a positive count and a type in
			// otherPeopleTypes, and neither excluded service code.
			var otherPeople = fires
				.Where(w => w.Dinamika.Any(d => d.DateDinamika == reportDate || w.PeopleWorks != null))
				.Sum(w => w.Dinamika.Where(d => d.DateDinamika == reportDate).Sum(d =>
					(d.PeopleWorks ?? new List<PeopleWork>()).Where(p =>
						(p.CountPeopleTotal ?? 0) > 0 && (!(d.NotPeople ?? false)) &&
						!controlZoneCodes.Contains(p.SluzhbaId ?? 0) &&
						!aviaZoneEarthMonitoringCodes.Contains(p.SluzhbaId ?? 0) &&
						otherPeopleTypes.Contains(p.SprPeopleId ?? 0)).Sum(p => p.CountPeopleTotal ?? 0)));

			AddStyle(ew, rowNumber, 0, 8, styles[ExcelCelStyle.Header]);

			// The first row's label is fixed and does not take a total text. As in the other
			// summaries, the area counts only forest-typed fires.
			ew.AddCell(0, rowNumber, ExcelFormulaType.Text.ToString(), ExcelDataType.String, "Итого без авиации, зоны АМ, учёта и лес. фонда:");
			ew.AddCell(1, rowNumber, ExcelFormulaType.Text.ToString(),
				ExcelDataType.String, "Действующих - "
				+ firesWorkTodayTotal + ", площадь " + fires
					.Where(w => w.TypeFireCode.EqualsTo(SpravochnikCodes.KodTipPozhara.LesnoyPozhar))
					.Where(w => w.Dinamika.Any(d => d.DateDinamika == reportDate))
					.Sum(w => w.Dinamika.Where(d => d.DateDinamika == reportDate).Sum(d => d.PlotcadBeyondRegionSum)));

			ew.AddCell(5, rowNumber, ExcelFormulaType.Text.ToString(), ExcelDataType.String, a + "");
			ew.AddCell(6, rowNumber, ExcelFormulaType.Text.ToString(), ExcelDataType.String, b + "");

			ew.MergeCells(rowNumber, rowNumber, 0, 3);
			ew.MergeCells(rowNumber, rowNumber, 5, 5);
			ew.MergeCells(rowNumber, rowNumber, 6, 6);
			ew.MergeCells(rowNumber, rowNumber, 5, 7);

			ew.AddCell(0, rowNumber + 1, ExcelFormulaType.Text.ToString(), ExcelDataType.String, "");
			ew.AddCell(1, rowNumber + 1, ExcelFormulaType.Text.ToString(), ExcelDataType.String,
				" В том числе в работе - " + firesWorkTodayPeopleTotal + " работников; " + localPopulation + " местных населения.");
			// The local-population figure also appears on its own in column 5 of the second row,
			// next to the sentence in column 1.
			ew.AddCell(5, rowNumber + 1, ExcelFormulaType.Text.ToString(), ExcelDataType.String, localPopulation + " работников");
			ew.MergeCells(rowNumber + 1, rowNumber + 1, 0, 0);
			ew.MergeCells(rowNumber + 1, rowNumber + 1, 5, 5);
			ew.MergeCells(rowNumber + 1, rowNumber + 1, 6, 6);
			ew.MergeCells(rowNumber + 1, rowNumber + 1, 5, 7);
			ew.MergeCells(rowNumber + 1, rowNumber + 1, 2, 2);
			ew.MergeCells(rowNumber + 1, rowNumber + 1, 3, 3);
			ew.MergeCells(rowNumber + 1, rowNumber + 1, 4, 4);

			ew.AddStyle(rowNumber + 1, rowNumber + 1, 1, 1, styles[ExcelCelStyle.Default]);

			// The third row carries only the other-people headcount in column 5. Columns 0 and 1
			// are written empty, and the row is then styled up to column 8.
			ew.AddCell(5, rowNumber + 2, ExcelFormulaType.Text.ToString(), ExcelDataType.String, otherPeople + " работников");
			ew.AddCell(0, rowNumber + 2, ExcelFormulaType.Text.ToString(), ExcelDataType.String, "");
			ew.AddCell(1, rowNumber + 2, ExcelFormulaType.Text.ToString(), ExcelDataType.String, "");
			ew.MergeCells(rowNumber + 2, rowNumber + 2, 0, 0);
			ew.MergeCells(rowNumber + 2, rowNumber + 2, 5, 5);
			ew.MergeCells(rowNumber + 2, rowNumber + 2, 6, 6);
			ew.MergeCells(rowNumber + 2, rowNumber + 2, 2, 2);
			ew.MergeCells(rowNumber + 2, rowNumber + 2, 3, 3);
			ew.MergeCells(rowNumber + 2, rowNumber + 2, 4, 4);
			ew.MergeCells(rowNumber + 2, rowNumber + 2, 5, 7);

			AddStyle(ew, rowNumber + 2, 0, 8, styles[ExcelCelStyle.Default]);
		}

		/// <summary>
		/// Registers nine fonts on the writer. All are Times New Roman 13 italic with wrapping,
		/// differing in bold, alignment, colour, border and fill. Returns their ids keyed by
		/// ExcelCelStyle, and the ids are valid only for this writer.
		/// </summary>
		private Dictionary<ExcelCelStyle, uint> GetStyles(IExcelWriter ew)
		{
			var table2Style = ew.AddFont("Times New Roman", 13, IsBold: false, Align: ExcelAlign.Center, FontColor: "#000000", Wrap: true, IsItalic: true);
			var rightAlignmentStyle = ew.AddFont("Times New Roman", 13, IsBold: false, Align: ExcelAlign.Left, FontColor: "#000000", Wrap: true, IsItalic: true);
			var tableStyle = ew.AddFont("Times New Roman", 13, IsBold: false, Align: ExcelAlign.Left, FontColor: "#000000", Wrap: true, IsItalic: true);
			var headerStyle = ew.AddFont("Times New Roman", 13, IsBold: false, Align: ExcelAlign.Center, FontColor: "#000000", Wrap: true, IsItalic: true, BorderType: ExcelBorderFormat.BorderThin);
			var fireTypeStyle = ew.AddFont("Times New Roman", 13, IsBold: true, Align: ExcelAlign.Left, FontColor: "#000000", Wrap: true, IsItalic: true);
			var rightAlignmentBoldRedStyle = ew.AddFont("Times New Roman", 13, IsBold: true, Align: ExcelAlign.Left, FontColor: "#B81919", Wrap: true, IsItalic: true);
			var defaultStyle = ew.AddFont("Times New Roman", 13, IsBold: false, Align: ExcelAlign.Center, FontColor: "#000000", Wrap: true, IsItalic: true, BorderType: ExcelBorderFormat.BorderThin);
			var rightAlignmentRedStyle = ew.AddFont("Times New Roman", 13, IsBold: true, Align: ExcelAlign.Left, FontColor: "#B81919", Wrap: true, IsItalic: true);
			var emptyGreyStyle = ew.AddFont("Times New Roman", 13, IsBold: false, Align: ExcelAlign.Center, FontColor: "#000000", Wrap: true, IsItalic: true, FillColor: "#D9D9D9");
			// RightBoldAlignment and FireType map to the same id. Every enum member has an entry,
			// so the styles[...] lookups used elsewhere find a value.
			return new Dictionary<ExcelCelStyle, uint>
			{
				[ExcelCelStyle.Default] = defaultStyle,
				[ExcelCelStyle.RightAlignmentRed] = rightAlignmentRedStyle,
				[ExcelCelStyle.RightAlignmentBoldRed] = rightAlignmentBoldRedStyle,
				[ExcelCelStyle.RightBoldAlignment] = fireTypeStyle,
				[ExcelCelStyle.EmptyGrey] = emptyGreyStyle,
				[ExcelCelStyle.RightAlignment] = rightAlignmentStyle,
				[ExcelCelStyle.Header] = headerStyle,
				[ExcelCelStyle.Table] = tableStyle,
				[ExcelCelStyle.FireType] = fireTypeStyle,
			};
		}

		#endregion

		/// <summary>
		/// Keys for the style dictionary. The values are explicit, and each maps to one font id
		/// from GetStyles.
		/// </summary>
		private enum ExcelCelStyle : byte
		{
			Default = 0,
			RightAlignmentRed = 1,
			RightAlignmentBoldRed = 2,
			RightBoldAlignment = 3,
			EmptyGrey = 4,
			RightAlignment = 5,
			Header = 6,
			Table = 7,
			FireType = 8,
		}
	}
}
