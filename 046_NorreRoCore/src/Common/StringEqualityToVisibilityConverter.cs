/*
 * A converter that returns EqualityVisibility when the value's string form matches
 * ComparisonValue, and UnequalityVisibility otherwise.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace NorreRo.Core.Common
{
    [ValueConversion(typeof(string), typeof(Visibility))]
    public class StringEqualityToVisibilityConverter : IValueConverter
    {
        public bool IsCaseSensitive { get; set; }
        public string ComparisonValue { get; set; }
        public Visibility EqualityVisibility { get; set; }
        public Visibility UnequalityVisibility { get; set; } = Visibility.Collapsed;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value never matches and yields UnequalityVisibility, which is Collapsed by
            // default.
            if (value == null)
                return UnequalityVisibility;

            // The comparison uses the invariant culture and ignores case unless IsCaseSensitive is
            // set. EqualityVisibility defaults to Visible.
            return string.Equals(value.ToString(), ComparisonValue,
                IsCaseSensitive ? StringComparison.InvariantCulture : StringComparison.InvariantCultureIgnoreCase)
                ? EqualityVisibility
                : UnequalityVisibility;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Throws, so the converter works only in one-way bindings.
            throw new NotImplementedException();
        }
    }
}
