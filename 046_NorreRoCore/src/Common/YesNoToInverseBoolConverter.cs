/*
 * Converts between YesNoOption and an inverted boolean. Convert accepts the enum or its
 * case-insensitive name and returns false for Yes and true otherwise. Unparsable strings and other
 * types give null. ConvertBack maps a bool to its inverse option and passes an enum or a parsable
 * string through as the enum.
 */
using System;
using System.Globalization;
using System.Windows.Data;



namespace NorreRo.Core.Common
{
    [ValueConversion(typeof(YesNoOption?), typeof(bool? ))]
    internal class YesNoToInverseBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            YesNoOption? theValue;
                if (value is string)
                {
                    YesNoOption defValue;
                    // Parsing ignores case, so "yes", "YES" and "Yes" all give Yes. A failed parse
                    // returns null instead of throwing.
                    if (!Enum.TryParse((string) value, true, out defValue))
                    {
                        return null;
                    }
                    theValue = defValue;
                }
                else if (value is YesNoOption)
                {
                    theValue = (YesNoOption)value;
                }
                else
                    return null;

            // Example: "yes" parses to Yes and converts to false. No converts to true.
            return (theValue != YesNoOption.Yes);
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }

            if (value is string)
            {
                YesNoOption defValue;
                if (!Enum.TryParse((string)value, true, out defValue))
                {
                    return null;
                }
                return defValue;
            }
            if (value is YesNoOption)
            {
                return (YesNoOption) value;
            }
            if (value is bool)
            {
                // Example: true gives No and false gives Yes, the inverse of Convert.
                return ((bool) value) ? YesNoOption.No : YesNoOption.Yes;
            }
            return null;
        }
    }
}
