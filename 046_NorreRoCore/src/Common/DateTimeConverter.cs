/*
 * Converts a nullable DateTime to text using the format string passed as the converter parameter,
 * and shows "Select Date" when the value is null or not a DateTime. Text is parsed back with
 * DateTime.Parse in the current culture.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace NorreRo.Core.Common
{
    public class DateTimeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var d = value as DateTime?;
            if (d != null)
            {
                var format = parameter as string;
                return d.Value.ToString(format);
            }
            return "Select Date";
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Empty text yields null, while unparseable text yields DependencyProperty.UnsetValue
            // from the catch.
            try
            {
                var date = value as string;
                if (!string.IsNullOrEmpty(date))
                {
                    return DateTime.Parse(date);
                }
                return null;
            }
            catch
            {
                return DependencyProperty.UnsetValue;
            }
        }
    }
}
