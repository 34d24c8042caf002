/*
 * Picks a brush from an int count: any value above zero gives BadBrush, zero or a negative value
 * gives GoodBrush, and null or a non-int gives a null brush; binding back throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace NorreRo.Core.Common
{
    public class ItemsChangedColorConverter : IValueConverter
    {
        public Brush GoodBrush { get; set; }

        public Brush BadBrush { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Brush brush = null;
            if (value != null && value is int)
            {
                brush = (int)value > 0 ? BadBrush : GoodBrush;
            }
            return brush;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
