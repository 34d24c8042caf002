/*
 * Maps Visibility to bool for two-way bindings. Visible gives true, and Hidden or Collapsed give
 * false; going back, true gives Visible and false gives Collapsed.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace NorreRo.Core.Converters
{
    public class VisibilityToNullableBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is Visibility visibility)
            {
                return visibility == Visibility.Visible;
            }

            return Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value passes neither check and returns Binding.DoNothing, so the source keeps
            // its value.
            if (value is bool?)
            {
                return ((bool?)value).GetValueOrDefault() ? Visibility.Visible : Visibility.Collapsed;
            }

            if (value is bool)
            {
                return (bool)value ? Visibility.Visible : Visibility.Collapsed;
            }

            return Binding.DoNothing;
        }
    }
}
