namespace Priravo.Controls.DictionaryControls
{
    using System;
    using System.Collections.Generic;
    using System.Data.Objects;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Data;
    using Priravo.Common.Interfaces;
    using Priravo.Common.Model;
    using Data.Galretia.Model.Old;
    using Torsalin.Common.Querying;
    using Torsalin.Interfaces.Environment;
    using Torsalin.ReferenceCollector;

    /// <summary>
    /// Конвертер для получения сокращения наименования отрасли из кода отрасли.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "Конвертер.")]
    internal class ALOConverter : IValueConverter
    {
        /// <summary>
        /// <para>Converts a value.</para>
        /// </summary>
        /// <returns>
        /// <para>A converted value. If the method returns null, the valid null value is used.</para>
        /// </returns>
        /// <param name="value"><para>The value produced by the binding source.</para></param><param name="targetType"><para>The type of the binding target property.</para></param><param name="parameter"><para>The converter parameter to use.</para></param><param name="culture"><para>The culture to use in the converter.</para></param>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Конвертер для получения сокращения наименования отрасли из кода отрасли.

            var settings = new CoordinateFormatAdjustmentModel();
            var adjSaver = RC.Get<IAdjustmentSaver>();
            adjSaver.Fill(settings);
            // The records year comes from the saved adjustment settings, not the clock, so a
            // records year other than the current date still resolves codes for that year.
            short currentYear = (short)settings.SystemCurrentYear;
            string result = string.Empty;
            // A null code skips the query and returns an empty string.
            if (value != null)
            {
                string aloBzo = value.ToString();
                try
                {
                    // The branch type and region codes decide which territory rows are searched.
                    IPriravoAssociation app = RC.GetUnsafe<IPriravoAssociation>();
                    IClientContext context = RC.GetContext<YasenOldEntities>();
                    IList<ALO> alo;
                    if (app.BranchType != PriravoBranchType.DRS)
                    {
                        alo = context.GetList<ALO>(q => q.Where(x => x.Ter.ter1 == app.SubjectCode && x.Year == currentYear && x.alo_bzo == aloBzo).OrderBy(x => x.alo_sokr));
                    }
                    else
                    {
                        // DRS branches filter by district code through Ter.Okrug; every other
                        // branch type filters by the subject code of Ter.
                        alo = context.GetList<ALO>(q => q.Include("Ter.Okrug").Where(x => x.Ter.Okrug.cod == app.OkrugCode && x.Year == currentYear && x.alo_bzo == aloBzo).OrderBy(x => x.alo_sokr));
                    }
                    // Several matches can exist for one code; ordering by alo_sokr makes the first
                    // short name alphabetical, so the choice is stable.
                    if (alo.Any())
                    {
                        result = alo.First().alo_sokr;
                    }
                }
                catch (Exception)
                {
                    // Any lookup or database failure yields an empty string, so the binding shows
                    // a blank cell instead of throwing.
                    return result;
                }
            }

            return result;
        }

        /// <summary>
        /// <para>Converts a value.</para>
        /// </summary>
        /// <returns>
        /// <para>A converted value. If the method returns null, the valid null value is used.</para>
        /// </returns>
        /// <param name="value"><para>The value that is produced by the binding target.</para></param><param name="targetType"><para>The type to convert to.</para></param><param name="parameter"><para>The converter parameter to use.</para></param><param name="culture"><para>The culture to use in the converter.</para></param>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way converter: edits in the target are never written back to the code.
            return null;
        }
    }
}
