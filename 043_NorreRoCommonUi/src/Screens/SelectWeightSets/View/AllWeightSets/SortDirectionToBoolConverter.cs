/*
 * Turns a SortDirection into a three-state value and back: None is null, Ascending is true and
 * Descending is false. In both directions, values of any other type are returned unchanged.
 * Convert followed by ConvertBack therefore returns the original direction.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using NorreRo.CommonUi.Screens.SelectWeightSets.ViewModel.AllWeightSets;

namespace NorreRo.CommonUi.Screens.SelectWeightSets.View.AllWeightSets
{
    public class SortDirectionToBoolConverter: IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is SortDirection)
            {
                switch ((SortDirection)value)
                {
                    case SortDirection.None: return null;
                    case SortDirection.Ascending: return true;
                    case SortDirection.Descending: return false;
                    // Only an enum value outside the three named members reaches this, for example
                    // an integer cast to SortDirection.
                    default: throw new ArgumentOutOfRangeException(nameof(value));
                }
            }

            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return SortDirection.None;

            if (value is bool)
                return (bool)value ? SortDirection.Ascending : SortDirection.Descending;

            return value;
        }
    }
}
