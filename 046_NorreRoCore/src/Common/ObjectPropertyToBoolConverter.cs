/*
 * Tells a WPF binding whether a bound object, or any item of a bound collection, has a public
 * property named by the string converter parameter. When EmptyCheck is set, that property must
 * also hold a value that is neither null nor an empty string. The property is looked up on each
 * object's runtime type, so items of mixed types in one collection are each checked against their
 * own type. Conversion works in one direction only.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Data;

namespace NorreRo.Core.Common
{
    [ValueConversion(typeof(object), typeof(bool), ParameterType = typeof(string))]
    public class ObjectPropertyToBoolConverter : IValueConverter
    {
        public bool EmptyCheck { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value, or a parameter that is not a string, answers false instead of
            // throwing.
            if (value == null || !(parameter is string))
                return false;

            if (value is IEnumerable enumerable)
            {
                // Any stops at the first matching item, and an empty collection gives false.
                return enumerable.Cast<object>().Any(v =>
                {
                    PropertyInfo pInfo = v.GetType().GetProperty((string)parameter);
                    if (pInfo == null)
                        return false;
                    if (EmptyCheck)
                    {
                        var val = pInfo.GetValue(v);
                        // Example with EmptyCheck: a value of null or "" gives false, while 0 or "
                        // " gives true. Only null and the empty string count as empty.
                        return val != null && !(val is string && ((string)val) == string.Empty);
                    }
                    return true;
                });
            }
            else
            {
                PropertyInfo pInfo = value.GetType().GetProperty((string)parameter);
                if (pInfo == null)
                    return false;
                if (EmptyCheck)
                {
                    var val = pInfo.GetValue(value);
                    return val != null && !(val is string && ((string)val) == string.Empty);
                }
                return true;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

    }
}
