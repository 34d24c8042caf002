/*
 * A WPF one-way value converter that turns an enum value into a SolidColorBrush, using colours
 * looked up in ColorDictionary. Converting back throws.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows.Media;

namespace NorreRo.CwPv.Converters
{
    public class EnumToColorConverter : IValueConverter
    {
        public EnumToColorConverter()
        {
            // The dictionary starts empty, so Convert returns null until entries are added.
            ColorDictionary = new Dictionary<Enum, Color>();
        }

        public Dictionary<Enum, Color> ColorDictionary { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Keys are matched by name with a case-insensitive comparison, not by enum type. Keys
            // from two enum types with the same member name both match, and the first one found
            // wins. The result is null for non-enum values or when no key matches.
            if (value is Enum)
                return ColorDictionary
                    .Where(color => color.Key.ToString().Equals(value.ToString(), StringComparison.InvariantCultureIgnoreCase))
                    .Select(color => new SolidColorBrush(color.Value))
                    .FirstOrDefault();
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
