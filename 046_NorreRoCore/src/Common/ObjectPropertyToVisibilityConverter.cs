/*
 * Turns a property test into a Visibility for WPF bindings. A bound object passes when it has a
 * public property named by the string converter parameter; a bound collection passes when any item
 * does. When EmptyCheck is set, the property's value must also be non-null and not an empty
 * string. Passing gives TrueVisibility (Visible by default) and failing gives FalseVisibility
 * (Collapsed by default). InverseVisibility swaps the two results in every branch, including the
 * early failures. Conversion works in one direction only.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Data;

namespace NorreRo.Core.Common
{
    [ValueConversion(typeof(object), typeof(Visibility), ParameterType = typeof(string))]
    public class ObjectPropertyToVisibilityConverter : IValueConverter
    {
        public bool InverseVisibility { get; set; }
        public Visibility TrueVisibility { get; set; }
        public Visibility FalseVisibility { get; set; } = Visibility.Collapsed;
        public bool EmptyCheck { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value, or a parameter that is not a string, counts as failing, so the inverse
            // mode shows TrueVisibility here.
            if (value == null || !(parameter is string parameter_string))
            {
                if (InverseVisibility)
                    return TrueVisibility;
                return FalseVisibility;
            }

            // A collection is in the true state when any of its elements has the property
            // (and, with EmptyCheck, a non-empty value).
            if (value is IEnumerable enumerable)
            {
                // Any stops at the first passing item, and an empty collection fails.
                var anyCheck = enumerable.Cast<object>().Any(v =>
                {
                    PropertyInfo pInfo = v.GetType().GetProperty(parameter_string);
                    if (pInfo == null)
                        return false;
                    if (EmptyCheck)
                    {
                        var val = pInfo.GetValue(v);
                        return val != null && !(val is string && ((string)val) == string.Empty);
                    }
                    return true;
                });
                if (InverseVisibility)
                    return anyCheck ? FalseVisibility : TrueVisibility;
                return anyCheck ? TrueVisibility : FalseVisibility;
                
            }
            else
            {
                // A single object is tested on its runtime type. If that type lacks the property,
                // the test fails, so the inverse mode returns TrueVisibility.
                PropertyInfo pInfo = value.GetType().GetProperty(parameter_string);
                if (pInfo == null)
                {
                    if (InverseVisibility)
                        return TrueVisibility;
                    return FalseVisibility;
                }
                if (EmptyCheck)
                {
                    var val = pInfo.GetValue(value);
                    var check = val != null && !(val is string && ((string)val) == string.Empty);
                    if (InverseVisibility)
                        return check ? FalseVisibility : TrueVisibility;
                    return check ? TrueVisibility : FalseVisibility;
                }
                // Without EmptyCheck, having the property is enough, whatever its value.
                if (InverseVisibility)
                    return FalseVisibility;
                return TrueVisibility;
            }        
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
