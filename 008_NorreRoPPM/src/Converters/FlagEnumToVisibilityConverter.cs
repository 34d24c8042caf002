/*
 * Converts a bound enum value to a Visibility for WPF: Visible when the value has the flag passed
 * as the converter parameter, otherwise Collapsed; converting back is not supported.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace NorreRo.PPM.Converters
{
    public class FlagEnumToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null || parameter == null)
                return null;

            var originalValue = value.GetType();
            var lookupValue = parameter.GetType();

            if (!originalValue.IsEnum || !lookupValue.IsEnum)
                return value;

            var originalValueEnum = (Enum)value;
            var lookupValueEnum = (Enum)parameter;

            // HasFlag tests every bit of the parameter: with EnabledFactors, Three (7) has Two (3)
            // and gives Visible, but One (1) lacks Two (3) and gives Collapsed.
            return originalValueEnum.HasFlag(lookupValueEnum) ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
