/*
 * Builds two Stimulsoft reports from the incoming message log for the date range in
 * ParentViewModel. Log entries are kept if they match the selected territory, have no territory,
 * or pass either Controller territory check. They are then grouped per calendar day and region
 * name, with one count per action type, and ordered by date. Both report templates get the same
 * grouped rows as their "Interview" data. Each report is compiled and passed to SetValuesInReport
 * with the same parameters, and a status message is added after both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Priravo.Common.ViewModel;
using Priravo.Server;
using Data.Galretia.Model.Old;
using Torsalin.Server.Services.Reporting;
using Stimulsoft.Report;

namespace Priravo.Regional.Server.Report
{
    [System.Runtime.InteropServices.Guid("CFFAC7E6-D024-4B4D-B541-53D54B21A5C4")]
    public sealed class IncomingMessageYearReportTask : MessageDrivenBaseReport
    {
        public override void GenerateReport()
        {
            // With no territory selected, GetValueOrDefault gives 0, so the first test only
            // matches entries whose TerId is 0. Entries with a null TerId are kept by the last
            // test, and the Controller checks receive 0 for them.
            List<IncomingMessageLogViewModel> interview =
                GetIncomingMessageLogs(ParentViewModel.BeginDate, ParentViewModel.EndDate)
                    .Where(w =>
                        w.TerId == ParentViewModel.TerId.GetValueOrDefault()
                        || Controller.HasTerrInRegistryStuff(w.TerId.GetValueOrDefault())
                        || Controller.HasTerrInRestriction(w.TerId.GetValueOrDefault())
                        || w.TerId == null)
                    .ToList();

            // Grouping on ActionDate.Date drops the time, so entries at 09:10 and 17:45 on the
            // same day and region fall into one row. An entry whose action type matches none of
            // the flags below still forms or joins a group but adds to no column, so such a row
            // can be all zeros. Scheduled appointments are counted only when ActionTypeDisplay is
            // null.
            var interviewReportGroupBy = interview
                .GroupBy(g => new { Date = g.ActionDate.Date, Regname = g.Regname }).ToList()
                .Select(s => new
                {
                    s.Key.Regname,
                    ActionDate = s.Key.Date,
                    MessageTypeCountIncomingMessageCount = s.Count(w => w.ActionTypeDisplay == ServiceFlag.IncomingMessage),
                    ISendNPACount = s.Count(w => w.ActionTypeDisplay == ServiceFlag.ISendNPA),
                    CIMTypeCountBeginningMessageCount = s.Count(w => w.ActionTypeDisplay == ServiceFlag.BeginningMessage),
                    InvitationSuccessCount = s.Count(w => w.ActionTypeDisplay == ServiceFlag.InvitationSuccess),
                    ReceivedPNRcount = s.Count(w => w.ActionTypeDisplay == ServiceFlag.ReceivedPNR),
                    ClickCount = s.Count(w => w.ActionTypeDisplay == ServiceFlag.Click),
                    ScheduledAppointmentCount = s.Count(w => w.ActionTypeDisplay == null && w.MessageType == MessageType.ScheduledAppointment),
                    ActualityCount = s.Count(w => w.ActionTypeDisplay == ServiceFlag.Actuality),
                    InvitationSignedCount = s.Count(w => w.ActionTypeDisplay == ServiceFlag.InvitationSigned),
                }).OrderBy(o => o.ActionDate).ToList();

            // Отчет по видам сообщений
            {
                // The template path depends on the process working directory, not on the assembly
                // location.
                var stiReport = new StiReport(Environment.CurrentDirectory + @"\Reports\IncomingMessageYearReport.mrt");

                stiReport["BeginDate"] = ParentViewModel.BeginDate;
                stiReport["EndDate"] = ParentViewModel.EndDate;

                stiReport.CacheAllData = true;

                // When OkrugCode is null, empty or whitespace, the lookup falls back to
                // RegionCode.
                var areaCode = string.IsNullOrWhiteSpace(ParentViewModel.OkrugCode) ? ParentViewModel.RegionCode : ParentViewModel.OkrugCode;

                Data.Galretia.Model.Old.Ter ter;
                // A selected territory takes priority; otherwise the first territory with the area
                // code and type code "000" is used.
                if (ParentViewModel.TerId.HasValue)
                    ter = DataContext.TersSetReadOnly.FirstOrDefault(f => f.TerId == ParentViewModel.TerId.Value);
                else
                    ter = DataContext.TersSetReadOnly.FirstOrDefault(f => f.OkrugCode == areaCode && f.TypeCode == "000");

                // If no territory is found, ArenaName is left unset in the template.
                if (ter != null)
                    stiReport["ArenaName"] = $"Зона ответственности {ter.ShortNameType}";

                // The data name "Interview" must match the data source name in the template, and
                // it must be registered before Compile.
                stiReport.RegData("Interview", interviewReportGroupBy);
                stiReport.Compile();
                ReportParams report = new ReportParams()
                {
                    StiReport = stiReport,
                    ExportType = ExportType,
                    PrevDateInMonth = DateTime.Now,
                    RegCode = ParentViewModel.RegionCode,
                    ResourceValue =
                        MessageDrivenResource.IncomingMessagesByYear,
                };

                SetValuesInReport(ParentViewModel, report);
            }

            // Отчет по видам обращений
            {
                var stiReport = new StiReport(Environment.CurrentDirectory + @"\Reports\IncomingMessageYearXYReport.mrt");

                stiReport["BeginDate"] = ParentViewModel.BeginDate;
                stiReport["EndDate"] = ParentViewModel.EndDate;

                stiReport.CacheAllData = true;

                Data.Galretia.Model.Old.Ter ter;
                if (ParentViewModel.TerId.HasValue)
                    ter = DataContext.TersSetReadOnly.FirstOrDefault(f => f.TerId == ParentViewModel.TerId.Value);
                else
                    ter = DataContext.TersSetReadOnly.FirstOrDefault(f => f.OkrugCode == ParentViewModel.OkrugCode && f.TypeCode == "000");

                if (ter != null)
                    stiReport["ArenaName"] = $"Зона ответственности {ter.ShortNameType}";

                stiReport.RegData("Interview", interviewReportGroupBy);
                stiReport.Compile();
                ReportParams report = new ReportParams()
                {
                    StiReport = stiReport,
                    ExportType = ExportType,
                    PrevDateInMonth = DateTime.Now,
                    RegCode = ParentViewModel.RegionCode,
                    ResourceValue =
                        MessageDrivenResource.IncomingMessagesByYear,
                };

                // This uses the same ResourceValue and other parameters as the first report; only
                // the template differs.
                SetValuesInReport(ParentViewModel, report);
            }

            // The status is added only after both reports have been passed on without an
            // exception.
            StatusMessages.Add($"Задание успешно выполнено {ReportStatus.Current}");
        }
    }
}
