/*
 * Maps a bound value to a Visibility for WPF bindings. Null gives NullVisibility (Collapsed by
 * default) and anything else gives NotNullVisibility (Visible, the enum's default value).
 * InverseVisibility swaps the two results. Conversion works in one direction only.
 */
using MT.CastleWindsor.Extensions;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace NorreRo.Core.Common
{
    [ValueConversion(typeof(object), typeof(Visibility))]
    public class NullToVisibilityConverter : IValueConverter
    {
        public bool InverseVisibility { get; set; }
        public Visibility NotNullVisibility { get; set; }
        public Visibility NullVisibility { get; set; } = Visibility.Collapsed;

        #region Implementation of IValueConverter
        public object Convert(Object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Besides null, a value counts as empty when it is the same reference as what
            // targetType.GetDefaultValue() returns, because == on object compares references.
            if (InverseVisibility)
                return (value == null || value == targetType.GetDefaultValue()) ? NotNullVisibility : NullVisibility;
            return (value == null || value == targetType.GetDefaultValue()) ? NullVisibility : NotNullVisibility;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
