/*
 * A multi-binding converter that turns enum values into translated text. The first bound value is
 * a string dictionary, and the dictionary key is built from the enum names. Converting back
 * throws.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.CwPv.Converters
{
    public class EnumToTranslationConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // With two values, the enum name is looked up in the dictionary. When the first
                // value is not the dictionary or the second is not an enum, the second value's own
                // string is returned instead.
                if (values.Length == 2)
                {
                    if (values[0] is ObservableDictionary<string, string> && values[1] is Enum)
                        return ((ObservableDictionary<string, string>)values[0])[values[1].ToString()];

                    return values[1].ToString();
                }

                // With more than two values, the names of all enum values are joined in order into
                // one key. For example, enums A and B give "AB", and non-enum values are skipped.
                if (values.Length > 2 && values[0] is ObservableDictionary<string, string>)
                {
                    var key = values.Where(x => x is Enum)
                        .Aggregate(string.Empty, (current, value) => current + value);
                    return ((ObservableDictionary<string, string>)values[0])[key];
                }
            }
            catch (NullReferenceException)
            {
            }

            // Returned for fewer than two values, for more than two without a leading dictionary,
            // and after a NullReferenceException, such as a null second value, is swallowed.
            return string.Empty;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
