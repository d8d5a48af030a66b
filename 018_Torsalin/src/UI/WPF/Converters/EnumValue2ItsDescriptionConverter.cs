/*
 * Maps enum values to their description strings for WPF bindings, and maps descriptions back. Both
 * constructors and the EnumType setter fill one table keyed by boxed enum values. Convert reads
 * that table, while ConvertBack picks an enum type and hands the value to DecriptionToEnumValue.
 * Used as a markup extension, the parameterless constructor runs first and setting EnumType then
 * fills the table.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;

namespace Torsalin.UI.WPF.Converters
{
    [ValueConversion(typeof(object), typeof(String))]
    public partial class EnumValue2ItsDescriptionConverter : MarkupExtension, IValueConverter
    {
        #region Attributes
        /// <summary>
        /// Keys are boxed values of the enum type, so a boxed int with the same number is a
        /// different key and misses the lookup.
        /// </summary>
        private readonly Dictionary<object, string> _enumVals;
        private Type _enumType;
        #endregion

        #region Properties
        [ConstructorArgument("enumType")]
        public Type EnumType
        {
            get
            {
                return _enumType;
            }

            set
            {
                // The table is rebuilt only when the type changes. Setting null leaves it empty,
                // and a non-enum type makes Enum.GetValues throw after the clear.
                if (_enumType != value)
                {
                    _enumType = value;
                    _enumVals.Clear();
                    if (value != null)
                    {
                        foreach (Enum item in Enum.GetValues(value))
                        {
                            _enumVals[item] = item.ToDescription();
                        }
                    }
                }
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Caches every enum value's description once; aliases that share a number share one
        /// entry, because the boxed keys are equal.
        /// </summary>
        public EnumValue2ItsDescriptionConverter(Type enumType)
        {
            _enumVals = new Dictionary<object, string>();
            var valenum = Enum.GetValues(enumType);

            foreach (Enum item in valenum)
            {
                _enumVals[item] = item.ToDescription();
            }

            _enumType = enumType;
        }

        /// <summary>
        /// The description table starts empty and is filled when EnumType is set.
        /// </summary>
        public EnumValue2ItsDescriptionConverter()
        {
            //only for Markup Extension Use!!!
            _enumVals = new Dictionary<object, string>();
        }
        #endregion

        #region IValueConvert Members
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
            {
                // A null value yields all cached descriptions as an array.
                return _enumVals.Values.ToArray();
            }
            else if (value is IItem<int>)
            {
                return value;
            }
            else if (value is IEnumerable<object>)
            {
                // This matches sequences of reference items, such as a List<object> of boxed
                // enums; an enum array does not match, because covariance excludes value types.
                // The lookup is deferred, so an unknown item throws KeyNotFoundException only when
                // the result is enumerated.
                return (value as IEnumerable<object> ?? new List<object>()).Select(x => _enumVals[x]).AsEnumerable();
            }
            else
            {
                // An unknown value throws KeyNotFoundException.
                return _enumVals[value];
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (System.Convert.ToString(value).Equals("Select All..."))
            {
                return null;
            }
            // The enum type is targetType when that is an enum, else a Type passed as parameter,
            // else targetType. For example, targetType object with parameter typeof(SomeEnum)
            // gives SomeEnum.
            Type enumType = targetType.IsEnum ? targetType : ((parameter as Type) == null ? targetType : parameter as Type);

            return EnumValue2ItsDescriptionConverter.DecriptionToEnumValue(value, enumType, parameter);
        }
        #endregion

        #region MarkupExtension Overrides
        /// <summary>
        /// The instance itself is the provided value, so a markup use of this class serves directly
        /// as the binding's converter.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            var targetProvider = (System.Windows.Markup.IProvideValueTarget)
            serviceProvider.GetService(typeof(System.Windows.Markup.IProvideValueTarget));
            if (targetProvider != null)
            {
                //check if we are in the Setter's value property for Style...
                var targetProperty = targetProvider.TargetProperty as System.Reflection.PropertyInfo;
                if (targetProperty != null)
                {
                    if (targetProperty.GetType().FullName == @"System.Reflection.RuntimePropertyInfo" &&
                        targetProperty.Name == "ConverterParameter")
                    {
                        return this;
                    }
                }
            }
            return this;
        }
        #endregion
    }
}
