using System.Data.Entity;
using Priravo.Common.Model.Adjustments;
using Priravo.Server;
using Data.Gis.Model;
using Data.Galretia.Model.Old;
using Torsalin.Server.Services.Reporting;
using Stimulsoft.Report;
using Stimulsoft.Report.Dictionary;

namespace Priravo.Regional.Server.Report
{
    /// <summary>
    /// Report task that builds one row per forest fire for a single region's sheet.
    /// </summary>
    class SheetOfForestFiresRentenexTask : MessageDrivenBaseReport
    {
        /// <summary>
        /// The base class receives this report's key, "Yasen.SheetOfForestFiresRentenex".
        /// </summary>
        public SheetOfForestFiresRentenexTask() : base("Yasen.SheetOfForestFiresRentenex")
        {
        }

        public override void GenerateReport()
        {
            
        }

        // Вспомогательный класс для формирования строк отчета
        public class SheetOfForestFiresRentenexReportData
        {
            public decimal Number { get; set; }
            public decimal NumberLes { get; set; }
            public decimal NumberKrup { get; set; }            
            
            public string FireNumberStr { get; set; }
            public string Alo { get; set; }
            public string Leshoz { get; set; }            
            public string Lesvo { get; set; }            
            public string Kvartal { get; set; }
            public string Zona { get; set; }
            public decimal ZonKod { get; set; }
            /// <summary>
            /// The detection and elimination dates are held as text, not DateTime, so the row
            /// carries them already in display form.
            /// </summary>
            public string DetectionDate { get; set; }
            public decimal DetectionArea { get; set; }
            public string EliminationDate { get; set; }
            public string Prich { get; set; }
            public string Vid { get; set; }            
            public string Spob { get; set; }            
            public decimal SpoKod { get; set; }
            public decimal PeopleAll { get; set; }
            public decimal PeopleAviabase { get; set; }
            public decimal PeopleGroud { get; set; }
            public decimal PeopleAppliedAndContract { get; set; }
            public decimal PlesAviabasePeopleOnly { get; set; }
            public decimal PnelesAviabasePeopleOnly { get; set; }
            public decimal Pneles2008AviabasePeopleOnly { get; set; }
            public decimal PlesAviabaseAndGroudPeople { get; set; }
            public decimal PnelesAviabaseAndGroudPeople { get; set; }
            public decimal Pneles2008AviabaseAndGroudPeople { get; set; }
            public decimal PlesAviabaseAndGroudAndAppliedPeople { get; set; }
            public decimal PnelesAviabaseAndGroudAndAppliedPeople { get; set; }
            public decimal Pneles2008AviabaseAndGroudAndAppliedPeople { get; set; }
            public decimal PlesGroudPeople { get; set; }
            public decimal PnelesGroudPeople { get; set; }
            public decimal Pneles2008GroudPeople { get; set; }
            public decimal ForestArea { get; set; }
            public decimal Pneles { get; set; }
            /// <summary>
            /// Despite its name, this holds the fire's whole last progress record (a Dinamika), not
            /// just its date. It may be null.
            /// </summary>
            public Dinamika LastDinDate { get; set; }
        }
        
    }
}
