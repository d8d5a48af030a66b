using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace Torsalin.UI.WPF.Converters
{
    /// <summary>
    /// Maps each item of a bound sequence to the value found at Path, as a lazy sequence.
    /// </summary>
    public class GetPropertyValuesArrayConverter : IValueConverter
    {
        private string path;
        public string Path { get => path; set => path = value; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A value that is not an IEnumerable becomes null here and yields a null result;
            // sequences of value types such as int are boxed item by item.
            var source = (value as System.Collections.IEnumerable)?.Cast<object>();
            // Path is read when the sequence is enumerated, so a later change to Path affects
            // results not yet enumerated.
            return source?.Select(x => { return PropertyPathHelper.GetPropertyValue(x, Path); });
        }

        public object ConvertBack(object value, Type targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
