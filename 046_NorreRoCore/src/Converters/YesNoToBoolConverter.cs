/*
 * Converts YesNoOption values, or their names as strings, to bool and back. Convert yields true
 * for Yes, false for any other option and null for input it can't read. ConvertBack accepts a
 * bool, a YesNoOption or a string and returns a YesNoOption, or null otherwise.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using NorreRo.Core.Common;

namespace NorreRo.Core.Converters
{
    [ValueConversion(typeof(YesNoOption?), typeof(bool?))]
    internal class YesNoToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            YesNoOption yesNo;
            var typedValue = value as string;

            if (typedValue != null)
            {
                // Parsing ignores case, so "yes" and "YES" both give Yes; Enum.TryParse also
                // accepts numeric strings.
                if (!Enum.TryParse(typedValue, true, out yesNo))
                {
                    return null;
                }
            }
            else if (!(value is YesNoOption yesNoValue))
            {
                return null;
            }
            else
            {
                yesNo = yesNoValue;
            }

            return yesNo == YesNoOption.Yes;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null target value, such as an unset nullable bool, returns null rather than an
            // option.
            if (value == null)
            {
                return null;
            }

            var typedValue = value as string;
            if (typedValue != null)
            {
                if (!Enum.TryParse(typedValue, true, out YesNoOption yesNo))
                {
                    return null;
                }

                return yesNo;
            }
            if (value is YesNoOption option)
            {
                return option;
            }

            if (value is bool b)
            {
                return b ? YesNoOption.Yes : YesNoOption.No;
            }

            return null;
        }
    }
}
