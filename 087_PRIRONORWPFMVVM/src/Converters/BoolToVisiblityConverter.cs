/*
 * Converts a bool binding source into a Visibility, where true gives Visible and false gives
 * Collapsed; through its base it also works directly as a XAML markup extension.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace PRIRONOR.WPF.MVVM.Converters
{
    [ValueConversion(typeof(bool), typeof(Visibility))]
    public class BoolToVisiblityConverter : ValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) 
        {
            if (value is bool)
            {
                bool boolValue = (bool)value;
                // The conversion applies only to a Visibility target. A bool bound to any other
                // target type falls through unchanged.
                if (targetType == typeof(Visibility))
                {
                    if (boolValue)
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }
                }
            }
            // Non-bool values, null included, are returned exactly as they came in.
            return value;
        }
    }
}
