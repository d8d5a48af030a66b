/*
 * One row of the aviaoffice work-accounting card report, with a title and subtitle, the values for
 * each day, a sort position and an AloName.
 */
using System.Collections.Generic;

namespace Priravo.Regional.Server.Report
{
    class DaysDataCardAccountingWorkOfAviaofficeReport
    {
        public string TitleOfLine { get; set; }
        public string SubtitleOfLine { get; set; }
        public List<DaysDataElement> DataOnDays { get; set; }
        public int OrderLine { get; set; }
        public string AloName { get; set; }

    }
}
