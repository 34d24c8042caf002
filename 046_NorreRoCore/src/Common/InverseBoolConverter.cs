/*
 * Negates a bound bool in both directions; in Convert a null value yields NullValue, which is
 * false unless set, and any value that is not a bool passes through unchanged, as it also does in
 * ConvertBack.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace NorreRo.Core.Common
{
    public class InverseBoolConverter : IValueConverter
    {
        public bool NullValue { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is bool)
            {
                return !(bool)value;
            }

            if (value == null)
            {
                return NullValue;
            }

            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is bool)
            {
                return !(bool)value;
            }

            return value;
        }
    }
}
