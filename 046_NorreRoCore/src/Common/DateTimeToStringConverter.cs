/*
 * Two-way converter between a nullable DateTime and a string, using its DateFormat property, or
 * the general format when DateFormat is null or whitespace. It derives from Freezable so
 * DateFormat, as a dependency property, can be set or bound on an instance declared in XAML
 * resources; CreateInstanceCore lets the freezable machinery create copies. A null or non-DateTime
 * value converts to null.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace NorreRo.Core.Common
{
    [ValueConversion(typeof(DateTime?), typeof(string))]
    public class DateTimeToStringConverter : Freezable, IValueConverter
    {
        public static DependencyProperty DateFormatProperty =
            DependencyProperty.Register("DateFormat", typeof(string), typeof(DateTimeToStringConverter));
        public string DateFormat
        {
            get { return (string)GetValue(DateFormatProperty); }
            set { SetValue(DateFormatProperty, value); }
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var date = value as DateTime?;
            if (string.IsNullOrWhiteSpace(DateFormat))
            {
                return date == null ? null : ((DateTime)date).ToString();
            }
            return date == null ? null : ((DateTime)date).ToString(DateFormat);
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var strVal = value as string;
            try
            {
                if (string.IsNullOrWhiteSpace(strVal))
                {
                    return null;
                }

                // With a format, the text must match it exactly in the current culture; if that
                // fails, the catch retries with a general DateTime.Parse, and null is returned
                // only when both fail, as it is for blank text.
                return string.IsNullOrWhiteSpace(DateFormat) ?
                    DateTime.Parse(strVal) : DateTime.ParseExact(strVal, DateFormat, CultureInfo.CurrentCulture);
            }
            catch
            {
                try
                {
                    return DateTime.Parse(strVal);
                }
                catch
                {
                    return null;
                }
            }

        }

        protected override Freezable CreateInstanceCore()
        {
            return new DateTimeToStringConverter();
        }
    }
}
