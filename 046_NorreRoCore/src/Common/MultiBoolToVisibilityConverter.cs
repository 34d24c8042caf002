/*
 * Combines several bound bools into one Visibility using And, the default operator, or Or. The
 * result is TrueVisibility, Visible by default, or FalseVisibility, Collapsed by default.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace NorreRo.Core.Common
{
    public class MultiBoolToVisibilityConverter : IMultiValueConverter
    {
        public enum LogicalOperator
        {
            And,
            Or,
        }

        public Visibility TrueVisibility { get; set; }

        public Visibility FalseVisibility { get; set; } = Visibility.Collapsed;

        public LogicalOperator Operator { get; set; }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or non-bool input returns FalseVisibility.
            if (values == null || values.Any(x => !(x is bool)))
            {
                return FalseVisibility;
            }

            // Example: true and false give FalseVisibility under And and TrueVisibility under Or.
            // An empty array gives TrueVisibility under And and FalseVisibility under Or.
            return Operator == LogicalOperator.And
                ? (values.All(x => (bool)x) ? TrueVisibility : FalseVisibility)
                : (values.Any(x => (bool)x) ? TrueVisibility : FalseVisibility);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("ConvertBack should never be called");
        }
    }
}
