/*
 * Scales numbers between a chosen unit and pixels. Convert multiplies by the PixelUnitFactor
 * constant for SourceUnit and ConvertBack divides by it, so the two undo each other for the same
 * unit.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using NorreRo.Core.Common;

namespace NorreRo.Core.Converters
{
    [ValueConversion(typeof(double?), typeof(double?))]
    public class UnitsToPixelsConverter : IValueConverter
    {
        public Unit SourceUnit { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only int, float, double and decimal are read; any other value, null included, stays
            // 0 and so converts to 0 rather than being skipped.
            double dblValue = 0;

            if (value is int)
            {
                dblValue = (int)value;
            }
            else if (value is float)
            {
                dblValue = (float)value;
            }
            else if (value is double)
            {
                dblValue = (double)value;
            }
            else if (value is decimal)
            {
                // Decimal goes through an explicit cast, so very precise values can lose digits as
                // a double.
                dblValue = (double)(decimal)value;
            }

            // Example: with SourceUnit Inch, an int 3 becomes 3.0 and the result is 3.0 times
            // PixelUnitFactor.Inch, boxed as a double.
            switch (SourceUnit)
            {
                case Unit.Pixel:
                    return dblValue * PixelUnitFactor.Px;
                case Unit.Inch:
                    return dblValue * PixelUnitFactor.Inch;
                case Unit.Centimeter:
                    return dblValue * PixelUnitFactor.Cm;
                case Unit.Point:
                    return dblValue * PixelUnitFactor.Pt;
                // A SourceUnit outside these four cases leaves the target unchanged via
                // Binding.DoNothing.
                default:
                    return Binding.DoNothing;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double dblValue = 0;

            if (value is int)
            {
                dblValue = (int)value;
            }
            else if (value is float)
            {
                dblValue = (float)value;
            }
            else if (value is double)
            {
                dblValue = (double)value;
            }
            else if (value is decimal)
            {
                dblValue = (double)(decimal)value;
            }

            // Same unit switch as Convert but dividing; DoNothing here leaves the source
            // untouched.
            switch (SourceUnit)
            {
                case Unit.Pixel:
                    return dblValue / PixelUnitFactor.Px;
                case Unit.Inch:
                    return dblValue / PixelUnitFactor.Inch;
                case Unit.Centimeter:
                    return dblValue / PixelUnitFactor.Cm;
                case Unit.Point:
                    return dblValue / PixelUnitFactor.Pt;
                default:
                    return Binding.DoNothing;
            }
        }
    }
}
