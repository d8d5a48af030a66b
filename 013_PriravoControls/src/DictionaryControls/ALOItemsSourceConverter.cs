namespace Priravo.Controls.DictionaryControls
{
    using System;
    using System.Collections.Generic;
    using System.Data.Objects;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Data;
    using Priravo.Common.Interfaces;
    using Priravo.Common.Model;
    using Data.Galretia.Model.Old;
    using Torsalin.Common.Querying;
    using Torsalin.Interfaces.Environment;
    using Torsalin.ReferenceCollector;

    internal class ALOItemsSourceConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Конвертер для получения наименований AЛО из выбранного вида удобства и текущего кода года БЗ.

            var settings = new CoordinateFormatAdjustmentModel();
            var adjSaver = RC.Get<IAdjustmentSaver>();
            adjSaver.Fill(settings);
            var filteredValues = values[0] as IList<ALO>;
            var dinLs = values[1] as DinLS;
            short currentYear = (short)DateTime.Now.Year;
            if (dinLs != null)
            {
                currentYear = (short)settings.SystemCurrentYear;
            }

            if (filteredValues != null && filteredValues.Count > 0 && filteredValues.First().Year == currentYear)
            {
                return filteredValues;
            }

            IList<ALO> result = new List<ALO>();
#if !DEBUG
            try
            {
#endif
            IPriravoAssociation app = RC.GetUnsafe<IPriravoAssociation>();
            IClientContext context = RC.GetContext<YasenOldEntities>();
            if (app.BranchType != PriravoBranchType.DRS)
            {
                result = context.GetList<ALO>(q => q.Where(x => x.Ter.ter1 == app.SubjectCode && x.Year == currentYear).OrderBy(x => x.alo_sokr));
            }
            else
            {
                result = context.GetList<ALO>(q => q.Include("Ter.Okrug").Where(x => x.Ter.Okrug.cod == app.OkrugCode && x.Year == currentYear).OrderBy(x => x.alo_sokr));
            }
#if !DEBUG
            }
 catch (Exception)
            {
            return filteredValues;
        }
#endif
            return result;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
