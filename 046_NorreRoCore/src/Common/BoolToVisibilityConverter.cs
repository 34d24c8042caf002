/*
 * Maps a bool to one of two configurable Visibility values and back. TrueVisibility defaults to
 * Visible, the enum's zero value, and FalseVisibility defaults to Collapsed. InverseVisibility
 * swaps which of the two a true value selects.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace NorreRo.Core.Common
{
    [ValueConversion(typeof(bool?), typeof(Visibility))]
    public class BoolToVisibilityConverter : IValueConverter
    {
        public bool InverseVisibility { get; set; }
        public Visibility TrueVisibility { get; set; }
        public Visibility FalseVisibility { get; set; } = Visibility.Collapsed;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // When inverted, true gives FalseVisibility, and a null or non-bool gives
            // TrueVisibility; with the defaults, true becomes Collapsed.
            if (InverseVisibility)
            {
                if (value == null || !(value is bool))
                   return TrueVisibility;

                return (bool)value ? FalseVisibility : TrueVisibility;
            }
            else
            {
                if (value == null || !(value is bool))
                    return FalseVisibility;

                return (bool)value ? TrueVisibility : FalseVisibility;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (InverseVisibility)
            {
                // When inverted, every Visibility except TrueVisibility maps back to true, so
                // Hidden and Collapsed both give true.
                if (value == null || !(value is Visibility))
                    return true;

                return (Visibility)value != TrueVisibility;
            }
            else
            {
                if (value == null || !(value is Visibility))
                    return false;

                // Only an exact match with TrueVisibility yields true.
                return (Visibility)value == TrueVisibility;
            }
        }
    }
}
