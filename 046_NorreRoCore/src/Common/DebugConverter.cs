/*
 * Passes values through unchanged in both directions, but calls Debugger.Break first, so any
 * binding using it stops in the debugger on every conversion.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Windows.Data;

namespace NorreRo.Core.Common
{
    public class DebugConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Debugger.Break();
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Debugger.Break();
            return value;
        }
    }
}
