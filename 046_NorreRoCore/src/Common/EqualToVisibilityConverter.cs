/*
 * Returns EqualVisibility (Visible by default) when the bound value is the converter parameter,
 * and NotEqualVisibility (Collapsed by default) otherwise. Both are object, so == compares
 * references, and a boxed 5 and a separately boxed 5 count as not equal.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace NorreRo.Core.Common
{
    // ReSharper disable once InconsistentNaming
    [ValueConversion(typeof(object), typeof(Visibility))]
    public class EqualToVisibilityConverter : IValueConverter
    {
        public Visibility EqualVisibility { get; set; }
        public Visibility NotEqualVisibility { get; set; } = Visibility.Collapsed;

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value == parameter
                ? EqualVisibility
                : NotEqualVisibility;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
