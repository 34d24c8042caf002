/*
 * Chooses between two bound texts: values[0] while the flag in values[2] parses as true, otherwise
 * values[1]. Only the empty array is guarded, so bindings must supply three values.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace NorreRo.Core.Common
{
    public class ChangeoverTextConverter: IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Length == 0)
                return null;

            string challenge = values[0] as string;
            string defaultText = values[1] as string;

            bool busy;
            // A null flag becomes a null string, TryParse fails and busy stays false, so the
            // default text is shown.
            bool.TryParse(values[2]?.ToString(), out busy);

            if (!busy)
                return defaultText;

            return challenge;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
