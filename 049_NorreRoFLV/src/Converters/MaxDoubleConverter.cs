using System;
using System.Globalization;
using System.Windows.Data;

namespace NorreRo.FLV.Converters
{
    /// <summary>
    /// Binding converter based on <see cref="Math.Max(double, double)"/> method
    /// </summary>
    public class MaxDoubleConverter : IValueConverter
    {
        /// <summary>
        /// Converts <see cref="Math.Max(double, double)"/>, where first number is a value and the second one is a parameter
        /// If this conversion cannot be done then value is returned
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A boxed int or other numeric value is not a double, so it passes through unchanged;
            // only a boxed double is clamped.
            if (value is double && parameter is not null)
            {
                double parameterMax;

                if (parameter is double)
                {
                    parameterMax = (double)parameter;
                }
                else if (parameter is string str)
                {
                    // Parsing uses the binding culture, so a parameter written as "0.5" in XAML
                    // may fail under a comma-decimal culture and leave the value unclamped.
                    if (!double.TryParse(str, NumberStyles.Any, culture, out parameterMax))
                        return value;
                }

                else
                    return value;

                // Example: value 3.2 with parameter "5" gives 5; value 7 gives 7.
                return Math.Max((double)value, parameterMax);
            }

            return value;
        }

        /// <inheritdoc />
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // No inverse exists for a max, so the target value is pushed back as is.
            return value;
        }
    }
}
