/*
 * A multi-value converter that tells whether a named field is among the changed properties of an
 * ObjectDifference, so a binding can flag that field. It first matches the name exactly. Failing
 * that, it finds a FireViewModel property with the same name, ignoring case. If that property
 * carries a ModelFieldMappingAttribute, it matches the mapped field name, again ignoring case.
 * ConvertBack returns null.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Data;
using Priravo.Common.ViewModel;
using Torsalin.Processing;
using Priravo.Controls.TempFireControls;

namespace Priravo.Controls.TempFireControls.Converters
{
    internal class DifferencesToBoolConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            //values[0] - название поля, values[1] - ObjectDifference

            if (values.Length > 1)
            {
                var fieldName = values[0] as string;

                var differences = values[1] as ObjectDifference;
                if (differences != null && !string.IsNullOrEmpty(fieldName))
                {
                    //Если имя свойства совпадает всвойством PropertyChange модели, то сразу выходим.
                    if (differences.PropertiesChange.Any(o => o.PropertyName.Equals(fieldName)))
                    {
                        return true;
                    }

                    //Если не нашли свойство по имени PropertyChange то сравнение со статьей в Fvm с атрибутом ModelFieldMeppingAttribute

                    fieldName = fieldName.ToLower();
                    PropertyInfo propertyInfo  =FvmProperties.FirstOrDefault(o => o.Name.ToLower().Equals(fieldName));
                    if(propertyInfo!=null)
                    {
                        // Only an attribute declared on the property itself is read, because
                        // inherit is false; the first one found is used.
                        ModelFieldMappingAttribute attribute = propertyInfo.GetCustomAttributes(typeof (ModelFieldMappingAttribute), false).FirstOrDefault() as ModelFieldMappingAttribute;
                        if (attribute != null)
                        {
                            fieldName = attribute.FieldName.ToLower();
                            if (differences.PropertiesChange.Any(o => o.PropertyName.ToLower().Equals(fieldName)))
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// The public properties of FireViewModel are read by reflection once and shared by every
        /// call.
        /// </summary>
        private static readonly Type FvmType = typeof(FireViewModel);
        private static readonly PropertyInfo[] FvmProperties = FvmType.GetProperties();


        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
