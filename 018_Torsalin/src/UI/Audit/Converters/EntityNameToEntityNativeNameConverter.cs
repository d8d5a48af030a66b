/*
 * Maps an entity name (first binding) to the NativeName of the first ObjectDefinition with that
 * Name in the list from the second binding; ConvertBack returns null.
 */
using Torsalin.MetaData.Configuration.DOD;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace Torsalin.UI.Audit.Converters
{
    public class EntityNameToEntityNativeNameConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // A wrong binding count gives null, while a wrong value type gives an empty string.
            if (values == null || values.Length != 2) return null;
            if (!(values[0] is string val)) return string.Empty;
            if (!(values[1] is IEnumerable<ObjectDefinition> lst)) return string.Empty;
            var res = lst.FirstOrDefault(l => l.Name == val)?.NativeName;
            // The raw name is shown when no definition matches or its NativeName is null.
            if (res == null) return values[0];
            return res;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
