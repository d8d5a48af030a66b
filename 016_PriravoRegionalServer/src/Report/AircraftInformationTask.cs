/*
 * Builds report variables for one territory by reading the territory id from the report's "#terr"
 * parameter and loading that territory's corporations. It finds actual contracts whose stored data
 * contains an identifier taken from one of those corporations, then groups the matching units by
 * issue date. For each date it sums contract advance amounts per unit type, separately for
 * contracts numbered "1" and "0". GenerateReport then writes the dates and sums into the report's
 * global variables through context directives.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Data.Galretia.Model.Old;
using Torsalin.Server;
using Torsalin.Server.Services.Reporting;
using Stimulsoft.Report;

namespace Priravo.Regional.Server.Report
{
    internal class AircraftInformationTask : MessageDrivenBaseReport
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AircraftInformationTask()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void GenerateReport()
        {
            // Throws if the "#terr" value is not a valid Guid text; a null parameter fails on
            // ToString.
            var terIdParam = Guid.Parse(context.Report["#terr"].ToString());

            // Deferred query over the territory's corporations, reused below both as the source of
            // the identifier and as the base of both unit lists.
            var oldData = RegionalEntities.Instance.Corporations.Where(x => x.InCorpTerritory.Id == terIdParam);

            var voenkomatDolzn = oldData.FirstOrDefault(v => v.CorpDefFld.CorpDefType == 13);
            // With no matching corporation an empty string is passed; a null result makes the
            // contract query empty.
            var voenkomat = RegionalBusinessLogic.GetGuidFromString(voenkomatDolzn == null ? "" : voenkomatDolzn.CorpDefFld.StringParam, true);

            // Contracts are prefiltered by text containment on the serialized value, then
            // deserialized in memory and kept only when actual and of the expected kind. The
            // result is a lazy sequence, so every later enumeration repeats the query and
            // deserialization.
            var dogovorQuery = voenkomat == null
                ? Enumerable.Empty<Dogovor>()
                : Yasen.GetCurrentSession().Domain.EntityDatas.Where(x => x.Type == typeof(Dogovor).Name &&
                                                                      x.Value != null
                                                                      && x.Value.Contains(voenkomat.ToString())).Select(
                                                                          x => x.Value).ToList().Select(
                                                                              x => DeserializeHelper.DeserializeToObject<Dogovor>(x)).Where(
                                                                                  x =>
                                                                                      x.IsActual == true &&
                                                                                      x.DogovorKind.Id ==
                                                                                      RegionalBusinessLogic.GetDocFlowKindDogovData);

            // StringParam is never null here, because LINQ string concatenation turns null into an
            // empty string.
            var vsQuery = RegionalEntities.Instance.VS.Where(x => x.IsActual == true);
            // The issue date falls back from TimeParam to the last joined contract's DateDocument,
            // then to null. For example, a unit with TimeParam equal to MinValue and no contracts
            // gets null, because LastOrDefault over no dates returns MinValue. The date groups are
            // then matched by their date text against the StringParam of the grouped second unit
            // set. Because the keys are already unique after the first grouping, the second
            // GroupBy leaves one entry per date. The cnt sums join each matched group's key to a
            // contract's StroikaId, and Guid.Parse or Double.Parse throw on malformed text.
            var data = oldData.Where(x => x.InCorp.Id == RegionalBusinessLogic.GetGuidFromString(
                RegionalBusinessLogic.R555, true)).ToList().GroupJoin(dogovorQuery, x => x.InCorpFLD.Id,
                    x => Guid.Parse(x.StroikaId), (x1, x2) => new { Corporation = x1, Dogovor = x2 })
                .AsEnumerable().Select(x => new
                {
                    dateIssue = x.Corporation.InCorpFLD.TimeParam == DateTime.MinValue
                        ? x.Dogovor.Select(z => z.DateDocument).LastOrDefault() == DateTime.MinValue
                            ? (DateTime?)null
                            : x.Dogovor.Select(z => z.DateDocument).LastOrDefault()
                        : x.Corporation.InCorpFLD.TimeParam,
                    nameUnit = x.Corporation.InCorpFLD.StringParam,
                    idUnit = x.Corporation.InCorp.Id,
                    type = x.Corporation.InCorp.Name,
                    numberBoard = x.Dogovor.LastOrDefault() == null
                        ? String.Empty
                        : x.Dogovor.LastOrDefault().Arifmetics,
                    regDecision = x.Corporation.InCorpFLD.FileParams.Replace("BWrap class=IFileParamValue count=1 Datas", "")
                        .Replace("/Bbr RFileParamValue Odata class=IFileParamValue uid=\"1\" count=\"6\" IFileParamValue Name ValueEnvelope ", "").Replace(" ", "").Replace("\r", "").
                         Replace("\n", "").Replace("/ValueEnvelope/IFileParamValue", "").Replace("/count=\"1\"", "").Replace("/ClassType=\"RFileParamValue\"", "").Replace("RFileParamValue", "")

                })
                .GroupBy(x => x.dateIssue)
                .GroupJoin(
                    oldData.GroupJoin(vsQuery, x => x.InCorpFLD.Id,
                        x => Guid.Parse(x.RegNum), (x, gr) => new { Corporation = x, VS = gr })
                        .Where(
                            x =>
                                x.Corporation.InCorp.Id == RegionalBusinessLogic.GetGuidFromString(
                                    RegionalBusinessLogic.R553, true) &&
                                x.Corporation.InCorp.StringValue ==
                                RegionalBusinessLogic.GetGuidFromString(RegionalBusinessLogic.R587, false).ToString()).ToList()
                        .GroupBy(x => x.Corporation.InCorpFLD.Id.ToString()),
                    x => x.First().dateIssue.HasValue
                        ? x.First().dateIssue.Value.ToString()
                        : null, x => x.First().Corporation.InCorpFLD.StringParam,
                    (x, gr) => new { dateIssue = x.Key, AircraftType = x.First(), GroupCount = gr }).GroupBy(x => x.dateIssue,
                        (x1, x2) => new { DateIssue = x1, Id = x2 }).OrderBy(x => x.DateIssue).AsEnumerable()
                .Select(
                    x => new
                    {
                        DateIssue = x.DateIssue,
                        diffReg =
                            x.Id.Select(
                                y =>
                                    new
                                    {
                                        type = y.AircraftType.type,
                                        cnt =
                                            y.GroupCount.Join(dogovorQuery, z => Guid.Parse(z.Key), z => Guid.Parse(z.StroikaId),
                                                (z1, z2) => new { Number = z2.Number, Avans = z2.Avans })
                                                .AsEnumerable()
                                                .Where(
                                                    z => z.Number == "1")
                                                .Sum(z => Double.Parse(z.Avans))
                                    })
                            ,

                        same = x.Id.Select(
                            y =>
                                new
                                {
                                    type = y.AircraftType.type,
                                    cnt =
                                         y.GroupCount.Join(dogovorQuery, z => Guid.Parse(z.Key), z => Guid.Parse(z.StroikaId),
                                                (z1, z2) => new { Number = z2.Number, Avans = z2.Avans })
                                                .AsEnumerable()
                                                .Where(
                                                    z => z.Number == "0")
                                                .Sum(z => Double.Parse(z.Avans))
                                })

                    }).ToList();
            // Counts dates from 1 in ascending date order, so the first date writes variable
            // "#1reg".
            int j = 0;
            foreach (var item in data)
            {
                j = j + 1;
                // Per-date position counter restarted before each type list, so names combine date
                // and position: j=1, i=2 gives "#d12".
                int i = 1;


                String kDif = "null", kSame = "null";

                // A null date concatenates as an empty string, producing the assignment with an
                // empty value "".
                var reg = "GlobalVariables.Variables[\"" + "#" + j + "reg" + "\"] = \"" + item.DateIssue + "\";";
                context.ExecuteDirective(reg);


                foreach (var italic in item.diffReg)
                {

                    // The report is compiled before each sum assignment in both inner loops, but
                    // not before the date assignment.
                    context.Report.Compile();
                    // The double sum is written with its default ToString text inside quotes, so
                    // the variable holds a string.
                    kDif = "GlobalVariables.Variables[\"" + "#d" + j + i + "\"] = \"" + italic.cnt + "\";";
                    context.ExecuteDirective(kDif);

                    i++;
                }





                // Resets the position so "same" sums are numbered from 1 with the "#s" prefix,
                // parallel to the "#d" names.
                i = 1;
                foreach (var italic in item.same)
                {
                    context.Report.Compile();
                    kSame = "GlobalVariables.Variables[\"" + "#s" + j + i + "\"] = \"" + italic.cnt + "\";";
                    context.ExecuteDirective(kSame);

                    i++;
                }

            }
        }
    }
}
