/*
 * Makes rows for large fires bold when the view model's MarkBigFires option is on. Slot [0] is a
 * number that is checked against 2 and 3, and slot [1] is a list of DinamikaViewModel. The entry
 * with the latest tDateTime supplies the area, nPles plus nPneles, with null counted as 0.
 * ViewModel must be set before the first conversion, because Convert reads it first.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Collections.Generic;
using Priravo.Controls.FireControls.ViewModels;
using System.Linq;


namespace Priravo.Controls.FireControls.Converter
{
    internal class KrupNumberToFontWeight : IMultiValueConverter
    {
        public FireXListViewModel ViewModel { get; set; }

        public object Convert(object[] value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!ViewModel.MarkBigFires)
                return FontWeights.Normal;
            

            int numberKrup;

            if (value[0] != null && value[1] != null && Int32.TryParse(value[0].ToString(), out numberKrup))
            {
                // The direct cast throws if slot [1] holds a different list type.
                var dinList = (List<Priravo.Common.ViewModel.DinamikaViewModel>)value[1];

                if (dinList == null)
                {
                    return FontWeights.Normal;
                }

                var maxVal = dinList
                    .OrderBy(o=>o.tDateTime)
                    .LastOrDefault();

                if (maxVal == null)
                {
                    return FontWeights.Normal;
                }

                var totalArea = maxVal.nPles.GetValueOrDefault() + maxVal.nPneles.GetValueOrDefault();
                // Numbers 2 and 3 turn bold from a total area of 25, and every other number from
                // 200. Number 3 with an area of 30 is bold, while number 1 with 30 stays normal.
                var level1 = new  List<int> {2, 3};

                if ( (level1.Contains(numberKrup) && totalArea >= 25) || totalArea >= 200 )
                    return FontWeights.Bold;
            }

            return FontWeights.Normal;

        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // ConvertBack is not supported and throws.
            throw new NotImplementedException();
        }
    }
}
