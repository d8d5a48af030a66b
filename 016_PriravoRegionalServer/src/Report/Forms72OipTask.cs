using System;
using System.Collections.Generic;
using Data.Galretia.Model.Old;
using Torsalin.Common.Reporting;
using Torsalin.Server.Services.Reporting;

namespace Priravo.Regional.Server.Report {
    /// <summary>
    /// Суточная оперативная информация о лесных пожарах
    /// и их последствиях (Форма 7-ОИП)
    /// </summary>
    internal class Forms72OipTask : MessageDrivenBaseReport {
        public Forms72OipTask() { }
        public override void GenerateReport() { }

        /// <summary>
        /// Fills the Form 7 spreadsheet from the given fire records up to the end date, with output
        /// placed relative to baseRow.
        /// </summary>
        public void FillingForm7(IExcelWriter iew, List<Fires> fires, DateTime end, int baseRow) { }

        #region Nested classes

        /// <summary>
        /// Holds a damage amount together with its cost.
        /// </summary>
        private class Pair {
            public double Damage { get; set; }
            public double Cost { get; set; }
        }

        #endregion
    }
}
