/*
 * Fills a template from an object's members. Text outside braces is copied as is, and each {path}
 * is resolved by ExtractValue and appended. ExtractValue walks a dot-separated chain of properties
 * or parameterless methods starting from anObject. Any segment may end in ',n' to zero-pad to n
 * characters, or in ',d' or ',d2' to render a date or round to two decimals.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Torsalin.Common.Extensions
{
    public static class ObjectFormatter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ObjectFormat(this string aFormat, object anObject)
        {
            return aFormat.ObjectFormat(anObject, null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ObjectFormat(this string aFormat, object anObject, IFormatProvider formatProvider)
        {
            int length = aFormat.Length;

            var sb = new System.Text.StringBuilder();
            int charPosn = 0;

            while (charPosn < length)
            {
                char ch = aFormat[charPosn];
                // A '{' is consumed here but a '}' is not, so a lone '}' reaches the check below
                // with endBraceIndex equal to charPosn and throws.
                if (ch == '{')
                    charPosn += 1;
                else if (ch != '}')
                {
                    sb.Append(ch);
                    charPosn += 1;
                    continue;
                }

                int endBraceIndex = aFormat.IndexOf('}', charPosn);
                // Also rejects a '{' at the end of the text, an unclosed brace and an empty '{}';
                // literal braces cannot be escaped.
                if ((charPosn == length) || (endBraceIndex == -1) || (endBraceIndex == charPosn))
                    throw new FormatException("Format_NumericFormatTooLong");

                String parameter = aFormat.Substring(charPosn, (endBraceIndex - charPosn));

                Type type;
                object value;

                // The path runs to the first '}', so '{a{b}' takes 'a{b' as its path.
                ExtractValue(anObject, anObject.GetType(), parameter, out type, out value);

                // A null result appends nothing.
                sb.Append(value);

                charPosn = endBraceIndex + 1;

                continue;
            }
            return sb.ToString();
        }

        const char PropertyDelimiter = '.';

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ExtractValue(object anObject, Type anObjectType, object propName, out Type retrievedType, out object retrievedObject)
        {
            // 'Order.Total,8' splits into 'Order' and 'Total,8', and each segment carries its own
            // suffix after its last comma.
            String[] properties = propName.ToString().Split(PropertyDelimiter);

            var instance = anObject;
            PropertyInfo propertyInfo;
            int loopTill = properties.Length;
            for (int propertyIndex = 0; propertyIndex < loopTill; propertyIndex++)
            {
                var property = properties[propertyIndex];
                int padIndex = property.LastIndexOf(',');
                string format = null;
                int padWidth = int.MinValue;
                // The suffix is read as a pad width when it is all digits and as a format name
                // otherwise; a comma at position 0 is not taken as a suffix.
                if (padIndex > 0)
                {
                    var y = property.Substring(padIndex + 1).Trim();
                    bool success = true;
                    foreach (var c in y)
                        if (!Char.IsDigit(c))
                        {
                            success = false;
                            break;
                        }

                    if (success)
                        padWidth = Convert.ToInt32(property.Substring(padIndex + 1).Trim());
                    else
                        format = property.Substring(padIndex + 1).Trim();

                    property = property.Substring(0, padIndex).Trim();
                }

                // Lets templates use Length on lists as they would on arrays.
                if ((instance is IList) && !(instance is Array) && property == "Length")
                    property = "Count";

                // A trailing '()' is stripped so 'GetName()' and 'GetName' resolve alike; a name
                // that is not a property is invoked as a parameterless method.
                property = property.EndsWith("()") ? property.Substring(0, property.Length - 2) : property;
                propertyInfo = anObjectType.GetProperty(property);
                if (propertyInfo == null)
                {
                    instance = anObjectType.InvokeMember(property, BindingFlags.InvokeMethod, null, instance, null);
                }
                else
                    instance = anObjectType.InvokeMember(propertyInfo.Name, BindingFlags.GetProperty, null, instance, null);

                // A null value ends the walk early, and the returned type is then that of the last
                // non-null value.
                if (instance == null)
                    break;

                anObjectType = instance.GetType();

                if (format != null)
                {
                    switch (format)
                    {
                        // 'd' converts the value to DateTime and writes it day-month-year with
                        // dashes, e.g. 05-03-2015.
                        case "d":
                            // If object is whole number then round it off and convert to ShortDate                            
                            instance = String.Format("{0:dd-MM-yyyy}", (DateTime)Convert.ChangeType(instance, typeof(DateTime)));
                            break;
                        case "d2":
                            // If object is a decimal or double, format to 2 decimal place and convert to string
                            double v;
                            // The value's text is parsed, so 3.14159 becomes 3.14 as text, and
                            // non-numeric text is kept as it is.
                            if (double.TryParse(instance.ToString(), out v))
                                instance = Math.Round(v, 2).ToString();
                            else
                                instance = instance.ToString();

                            break;
                    }
                }

                if (padWidth != int.MinValue)
                {
                    // A width of 4 turns int 7 into '0007' through a custom format of zeros. The
                    // same format rounds a fractional double to a whole number.
                    if (instance is int)
                        instance = ((int)instance).ToString("".PadLeft(padWidth, '0'));
                    else if (instance is decimal || instance is double || instance is float)
                        instance = Convert.ToDouble(instance).ToString("".PadLeft(padWidth, '0'));
                    else
                    {
                        // Other values, strings included, are zero-padded on the left only when
                        // shorter than the width; longer ones are kept whole.
                        int currentLength = instance.ToString().Length;
                        int desiredLength = padWidth - currentLength;
                        if (desiredLength > 0)
                        {
                            instance = String.Format("".PadLeft(desiredLength, '0')) + instance;
                        }
                    }
                }

            }
            retrievedType = anObjectType;
            retrievedObject = instance;
        }
    }
}
