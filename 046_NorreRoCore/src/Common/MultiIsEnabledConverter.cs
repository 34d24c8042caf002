/*
 * Reduces the bound values to one bool that is true only when every value is a bool set to true.
 * Any non-bool value, including an unset binding value, gives false, and an empty array gives
 * true.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace NorreRo.Core.Common
{
    public class MultiIsEnabledConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // A null values array makes Any throw, and the catch turns that into false.
            try
            {
                if (values.Any(x => !(x is bool)))
                {
                    return false;
                }

                return values.Aggregate(true, (l, r) => l && (bool) r);
            }
            catch (Exception)
            {
                // ignored
            }

            return false;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("ConvertBack should never be called");
        }
    }
}
