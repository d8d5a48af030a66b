using System.Collections.Generic;
using Priravo.Server.Extensions;
using Priravo.Server.Query;
using Torsalin.Common.Exceptions;
using Torsalin.Enums;
using Torsalin.Localization;
using Torsalin.Server.ItkOs.Bridge;
using Torsalin.Server.ItkOs.Bridge.Dto.Response;
using Torsalin.Server.Query;
using Torsalin.Server.Services.Reporting;
using Priravo.Adjustment.Interfaces;
using Priravo.Common.Filter;
using Priravo.Common.Model.Adjustments;
using Priravo.Common.ViewModel;
using Data.Galretia.Model.Interface.Enums;
using Stimulsoft.Report;
using Stimulsoft.Report.Export;
using Data.Gis.Model.Entities.Yasen;
using Torsalin.Server.Factories;
using Data.Galretia.Model.Interface.Entities;
using Priravo.FireMap.Model.Response;
using Data.Galretia.Model.Interface.Entities.FireLo;
using Priravo.FireMap;
using Data.Galretia.Model.Interface.Entities.Direction;

namespace Priravo.Regional.Server.Report
{
    /// <summary>
    /// Report task for the fire registry; it derives from MessageDrivenBaseReport and holds its own
    /// view model for the report data.
    /// </summary>
    class FireRegistryTask : MessageDrivenBaseReport
    {
        /// <summary>
        /// Declared with "new", so it hides any nested ReportFireViewModel of the base report.
        /// </summary>
        public new class ReportFireViewModel : FireViewModel
        {
            /// <summary>
            /// Setter is private, so only this class can replace the dictionary.
            /// </summary>
            public Dictionary<string, int?> PeopleCount { get; private set; }
            /// <summary>
            /// Keyed like PeopleCount; values are nullable, so a key may carry no count.
            /// </summary>
            public Dictionary<string, int?> TechnicCount { get; private set; }
        }
    }
}
