/*
 * Filters a list of Leaseholder items by the ids in slots [1] and [2]. Each filter keeps items
 * that have a LeaseholderLeshoz entry matching its id, and a filter is skipped when its id is
 * null. A null or empty list is returned as it is.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Data.Galretia.Model.Old;
using Priravo.Controls.FireControls.Model;

namespace Priravo.Controls.FireControls.Converter
{
    public class LeaseholderItemsSourceConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            var leaseholders = values[0] as IList<Leaseholder>;

            if (leaseholders == null || leaseholders.Count() == 0)
            {
                return leaseholders;
            }

            var idLeshoz = values[1] as Guid?;
            var idLesvo = values[2] as Guid?;

            if (idLeshoz != null)
                leaseholders = leaseholders.Where(x => x.LeaseholderLeshoz != null && x.LeaseholderLeshoz.Any(a => a.LeshozId == idLeshoz)).ToList();
            if (idLesvo != null)
                leaseholders = leaseholders.Where(x => x.LeaseholderLeshoz != null && x.LeaseholderLeshoz.Any(a => a.LesvoId == idLesvo || a.LesvoId == null)).ToList();

            return leaseholders;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }

    
}
