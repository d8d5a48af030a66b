/*
 * Builds a PDF report of people and equipment at fires for one territory and date range.
 * GenerateReport reads the terrId and date parameters, then uses one proxy connection to fetch the
 * territory node, the fire records and the fire totals. Each fire is flattened into one row per
 * date. Rows survive a class-3 filter, get people and equipment lookups, and get text from
 * CreatePeopleStr and CreateTechnicStr. The rows and header variables are bound to a Stimulsoft
 * template, an optional watermark is applied, and the result is saved as PDF.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Priravo.Common;
using Priravo.Common.Model.Adjustments;
using Priravo.Server;
using Data.Galretia.Model.Old;
using Torsalin.Common.Types;
using Torsalin.Server.Services.Reporting;
using StimulReport = Stimulsoft.Report.StiReport;
using Torsalin.Common.Logging;

namespace Priravo.Regional.Server.Report
{
	class PeopleAndEquipmentKemerovoTask : MessageDrivenBaseReport
	{
		public PeopleAndEquipmentKemerovoTask()
		{
		}

		#region MessageDrivenBaseReport members

		public override void GenerateReport()
		{
			var reportTerId = Guid.Parse(this.GetParameter("terrId"));
			var reportDateBegin = DateTime.Parse(this.GetParameter("reportDateBegin"));
			var reportDateEnd = DateTime.Parse(this.GetParameter("reportDateEnd"));
			Torsalin.Common.Logging.LogHelper.Debug(this.GetType().ToString() + " GenerateReport");

			using (var yasen  = GetProxy<WCFPriravo.IWCFYasen>())
			{
				var subjectCode = string.Empty;
				var subjectName = string.Empty;
				var dts = yasen.Connection.GetNodeInfo(Guid.Parse(this.GetParameter("terrId")));
				// A null Item1 means no node info came back, so the code stays empty and a fixed
				// summary label is used as the group name.
				if (dts.Item1 != null)
				{
					subjectCode = dts.Item1.Code;
					subjectName = dts.Item1.Name;
				}
				else
				{
					subjectName = "Сумма";
				}

				var query = yasen.Connection.GetDynamicNew(reportTerId, reportDateBegin,
					reportDateEnd, false, false);

				// GetFireCount takes a list, so the single territory is wrapped; the same list is
				// reused for the per-row people and equipment queries.
				var terIdSet = new List<Guid> { reportTerId };
				var reportFireNumber = yasen.Connection.GetFireCount(terIdSet,
					reportDateBegin, reportDateEnd, 0);

				// The watermark bytes are held in memory for the life of the report and are read
				// only if non-empty.
				using (var wmFile = new MemoryStream(this.Resources.CommonWatermark.Value))
				using (var report = new StimulReport())
				{
					report.Load(this.Resources.PeopleAndEquipment);

					// GroupBy IDFire with First keeps one record per fire; SelectMany then emits
					// one row per entry in Item2.DtDate, so a fire with three dates gives three
					// rows. The query is deferred, so its per-row service calls run only when it
					// is enumerated.
					var dataSource = query.GroupBy(f => f.Item1.IDFire).Select(f => f.First()).SelectMany(
						f => f.Item2.DtDate, (f, date) => new {Fire = f.Item1, Date = date.DtDate}).Select(
						//Дата и номер пожара.
						fd => new
						{
							Date = fd.Date,
							Number = fd.Fire.Number,
							// Узнаем приодолен ли 3ий класс?
							IsClass3 = fd.Fire.IsClass3,

							// Узнаем удалён ли?
							DateExt = fd.Fire.DateExt,

							// Узнаем нет ли инфо по 3-му классу?
							dt = yasen.Connection.GetThreeClassById(fd.Fire.IDFire, reportDateBegin, reportDateEnd)
						})
						.Where(
							fd => fd.IsClass3 != true || fd.DateExt != null || fd.dt.Count == 0)
							.Select(fd => new
							{
								fd.Date,
								fd.Number,
								fd.DateExt,
								People = yasen.Connection.GetPeopleByDate(terIdSet, fd.Date,
									fd.DateExt ?? reportDateEnd, 0)
							}).Select(
								fd => new
								{
									fd.Date,
									fd.Number,
									fd.DateExt,
									fd.People,
									Technic = yasen.Connection.GetTechnicByDate(terIdSet, fd.Date,
										fd.DateExt ?? reportDateEnd, 0)
								}).Select(
						fd =>
							new
							{
								fd.Date,
								fd.Number,
								fd.DateExt,
								fd.People,
								fd.Technic,
								PeopleStr = CreatePeopleStr(fd.People),
								TechnicStr = CreateTechnicStr(fd.Technic),
								reportFireNumber.SubjectCode,
								reportFireNumber.SubjectName,
								reportFireNumber.TotalPeople,
								reportFireNumber.TotalTechnic,
								reportFireNumber.PeopleList,
								reportFireNumber.TechnicList
							});

					// Rows with IsClass3 true, no DateExt and at least one class-3 record are
					// dropped. People and equipment are counted from the row date up to DateExt,
					// or up to reportDateEnd when DateExt is null. Every row also carries the same
					// fire totals.
					report.RegBusinessObject("DataSource", dataSource);
					// Регион МЧС наименование
					report.Dictionary.Variables["Name"].ValueObject =
						(dts.Item1 == null) ? "Кемеровская область" : dts.Item1.Name;
					// Totals are taken once from the shared lists that every row carries.
					report.Dictionary.Variables["Person"].ValueObject = reportFireNumber.PeopleList.Select(p => p.Count).ToList().Sum();
					report.Dictionary.Variables["Technica"].ValueObject = reportFireNumber.TechnicList.Select(p => p.Count).ToList().Sum();
					// Without node info the subject code falls back to a fixed value.
					report.Dictionary.Variables["subjectCode"].ValueObject = dts.Item1 != null ? dts.Item1.Code : "42";
					report.Dictionary.Variables["Group"].ValueObject = subjectName;
					report.Dictionary.Variables["reportDateBegin"].ValueObject = reportDateBegin;
					report.Dictionary.Variables["reportDateEnd"].ValueObject = reportDateEnd;

					if (wmFile.Length > 0)
					{
						// The image is read from the memory stream and stretched over the first
						// page only.
						report.Pages[0].Watermark.Image = System.Drawing.Image.FromStream(wmFile);
						report.Pages[0].Watermark.ImageStretch = true;
					}
					this.SaveReportAsPDF(report);
				}
			}
		}

		#endregion

		/// <summary> Создаёт строку формата: ЕР-1234 ЕР-2345</summary>
		/// <param name="list">Список времени выездов и списка людей</param>
		public string CreatePeopleStr(List<IEnumerable<PeopleFullCounts>> list)
		{
			var sb = new StringBuilder();
			// Null or empty inner sequences are skipped. Only entries with the fixed IDStatus are
			// appended, each as " type-count", so a non-empty result starts with a space and an
			// empty list gives "".
			list.Where(pd => pd != null && pd.Count() > 0).Aggregate(sb, (b, lipc) =>
								{
									lipc.Where(x => x.IDStatus == new Guid("6A09FA52-EA4D-46EC-BC87-7EDA15FC4BA8"))
										.Aggregate(b, (b1, x1) => b1.Append(" ").Append(x1.PeopleType).Append("-").Append(x1.People));

									return b;
								});

			return sb.ToString();
		}

		/// <summary> Создаёт строку формата: ЕР-ПСМ.000 ПЧ.51007</summary>
		/// <param name="list">Список времени выездов и списка техники</param>
		public string CreateTechnicStr(List<IEnumerable<TechnicFullCounts>> list)
		{
			var sb = new StringBuilder();
			list.Where(pd => pd != null && pd.Count() > 0).Aggregate(sb, (b, litc) =>
							{
								litc.Where(x => x.IDStatus == new Guid("6A09FA52-EA4D-46EC-BC87-7EDA15FC4BA8"))
									.Aggregate(b, (bb, x) => 
													{
														// Each matching entry adds " shortname.number", and
														// a null TechnicNum is written as "-".
														return bb.Append(" ").Append(x.TechnicTypeShortName).Append(".").Append((x.TechnicNum == null) ? "-" : x.TechnicNum.ToString());
													});
													
								return b;
							});

			return sb.ToString();
		}
	}
}
