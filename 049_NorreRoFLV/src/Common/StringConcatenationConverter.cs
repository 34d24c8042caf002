using System;
using System.Globalization;
using System.Windows.Data;

namespace NorreRo.FLV.Common
{
    /// <summary>
    /// Converts multiple string values into a single string based on given format
    /// Used in bindings
    /// </summary>
    public class StringConcatenationConverter : IMultiValueConverter
    {
        /// <summary>
        /// The default behavior of <see cref="IValueConverter"/> for numbers is to start indexing from 0
        /// This converter allows for increment of the numbers before performing what <see cref="string.Format(IFormatProvider, string, object)"/> does
        /// Numbers that do not pass the <code>value is int</code> check are not processed
        /// </summary>
        public int ValueIncrementation { get; set; }

        /// <summary>
        /// The values array is changed in place, so other consumers of the same array see
        /// incremented ints.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Example: with ValueIncrementation 1 and format "Point {0}", an index of 0 shows as
            // "Point 1".
            if (ValueIncrementation != 0)
                for (int i = 0; i < values?.Length; i++)
                {
                    if (values[i] is int intValue)
                        values[i] = intValue + ValueIncrementation;
                }

            // A null parameter gives an empty format and so an empty string; a placeholder index
            // beyond the values count throws FormatException.
            return string.Format(parameter?.ToString() ?? string.Empty, values);
        }

        /// <summary>
        /// Do not use
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // A joined string cannot be split back into its sources.
            throw new NotSupportedException();
        }

    }

}
