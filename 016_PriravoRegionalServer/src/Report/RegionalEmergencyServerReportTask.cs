/*
 * Declares a sealed report task derived from MessageDrivenBaseReport; its GenerateReport override
 * has an empty body and runs no code.
 */
using Torsalin.Server.Services.Reporting;
using System;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Runtime.InteropServices;
using Data.Galretia.Model.Old;

namespace Priravo.Regional.Server.Report
{
    /// <summary>
    /// The fixed Guid keeps the class's type identity stable across builds for COM and Guid-based
    /// lookups.
    /// </summary>
    [Guid("0405F985-053E-4023-B97A-CF447D7F2ED0")]
    public sealed class RegionalEmergencyServerReportTask : MessageDrivenBaseReport
    {
    
        public override void GenerateReport()
        {
                   
        }

    }

    
}
