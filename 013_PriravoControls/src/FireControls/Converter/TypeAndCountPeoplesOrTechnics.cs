 /*
  * Multi-binding converter that formats an entity abbreviation and a count as "(abbreviation -
  * count)" for display.
  */
 using System;
using System.Collections;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Data.Galretia.Model.Old;



namespace Priravo.Controls.FireControls.Converter
{
    /// <summary>
    /// Конвертер для формирования строки с количеством и видом на вкладке информация. Например Пожарно-спасательная
    /// </summary>
    public class TypeAndCountPeoplesOrTechnics : IMultiValueConverter
    {
        private SelectedItemByField selectById = new SelectedItemByField();

        /// <summary>
        /// The runtime type of the first element of values[0] is passed as the target type to
        /// SelectedItemByField, together with all values. An unset values[1] gives an empty string.
        /// A missing or empty collection, or no match, gives null.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values[1] == DependencyProperty.UnsetValue)
            {
                return string.Empty;
            }

            IEnumerable collection = values[0] as IEnumerable;

            if (collection == null)
            {
                return null;
            }

            IEnumerator enumerator = collection.GetEnumerator();

            if (!enumerator.MoveNext())
            {
                return null;
            }

            object nameEntity = selectById.Convert(values, enumerator.Current.GetType(), parameter, culture);
            if (nameEntity == null)
            {
                return null;
            }

            string nameEntityAbbreviation = null;

            string count;

            // Only an Sr or a Tip supplies an abbreviation, which is trimmed. Any other type
            // leaves it empty, and a null values[2] counts as 0. Example: abbreviation "X " with
            // count 3 gives "(X - 3)".
            Sr tempSr = nameEntity as Sr;
            Tip tempTip = nameEntity as Tip;
            if (tempSr != null)
            {
                nameEntityAbbreviation = tempSr.sr_sokr;
            }
            else if (tempTip != null)
            {
                nameEntityAbbreviation = tempTip.tip_sokr;
            }

            if (values[2] == null)
            {
                count = "0";
            }
            else
            {
                count = System.Convert.ToString(values[2]);
            }

            return string.Format("({0} - {1})", nameEntityAbbreviation == null ? "" : nameEntityAbbreviation.Trim(), count);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Splits on single spaces, so "(X - 3)" comes back as "(X", "-", "3)".
            object[] newObjects = ((string)value).Split(' ');
            return newObjects;
        }
    }
}
