using Priravo.Common;
using Torsalin.Server.Services.Reporting;

using Stimulsoft.Report.StiEnums;
using Data.Galretia.Model.Old;

namespace Priravo.Regional.Server.Report
{
    /// <summary>
    /// "Заполнение полетных книжек"
    /// </summary>
    internal class FillingOfFlightBooksTask
        : MessageDrivenBaseReport
    {
        /// <summary>
        /// The constructor is empty, so all behaviour comes from MessageDrivenBaseReport; any setup
        /// this task needs belongs here.
        /// </summary>
        public FillingOfFlightBooksTask()
        {
        }
    }
}
