using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace NorreRo.CommonUi.ScreenElements.Pager.Views
{
    /// <summary>
    ///     Converts page index and selected page index, each to <see cref="Int32" />, to a <see cref="Boolean" />.
    /// </summary>
    public class PageSelectedConverter : IMultiValueConverter
    {
        #region Public Methods and Operators

        /// <inheritdoc />
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Input that is not a pair of values is passed back unchanged rather than converted.
            if (values == null || values.Length != 2)
            {
                return values;
            }

            // Both values must already be int. Boxed values of any other type are returned
            // unchanged, not compared. For example, (2, 2) gives true and (1, 2) gives false.
            if (values.All(x => x is int))
            {
                return (int) values[0] == (int) values[1];
            }

            return values;
        }

        /// <inheritdoc />
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Wraps the value in a single-element array, whatever the number of target types.
            return new[] {value};
        }

        #endregion
    }
}
