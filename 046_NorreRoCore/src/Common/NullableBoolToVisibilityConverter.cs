/*
 * Maps a nullable bool to TrueVisibility (Visible by default), FalseVisibility or NullVisibility
 * (both Collapsed by default), and maps a visibility back to the matching value.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace NorreRo.Core.Common
{
    [ValueConversion(typeof(bool?), typeof(Visibility))]
    public class NullableBoolToVisibilityConverter : IValueConverter
    {
        public Visibility TrueVisibility { get; set; }

        public Visibility FalseVisibility { get; set; } = Visibility.Collapsed;

        public Visibility NullVisibility { get; set; } = Visibility.Collapsed;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return NullVisibility;
            }
            if (value is bool)
            {
                return (bool)value ? TrueVisibility : FalseVisibility;
            }
            // A value of any other type leaves the target unchanged instead of picking a
            // visibility.
            return Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is Visibility)
            {
                var visibility = (Visibility)value;
                // The checks run true, then false, then null, so with the defaults Collapsed
                // converts back to false and never to null, and Visible converts to true.
                if (visibility == TrueVisibility)
                {
                    return true;
                }
                if (visibility == FalseVisibility)
                {
                    return false;
                }
                if (visibility == NullVisibility)
                {
                    return null;
                }
            }

            return Binding.DoNothing;
        }
    }
}
