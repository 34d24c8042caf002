/*
 * Converts a SortDirection to a nullable bool for a WPF binding and back. Ascending maps to true,
 * Descending to false and None to null. Any value that is not a SortDirection passes through
 * Convert unchanged.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using NorreRo.CommonUi.Screens.SelectWeightSets.ViewModel.AllWeightSets;

namespace NorreRo.CommonUi.Screens.SelectWeightsets.View
{
  public class SortDirectionToBoolConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      if (value is SortDirection sortDirection)
      {
        switch (sortDirection)
        {
          case SortDirection.None:
            return null;
          case SortDirection.Ascending:
            return true;
          case SortDirection.Descending:
            return false;
          default:
            // Only a value outside the three named members reaches this branch.
            throw new ArgumentOutOfRangeException(nameof(value));
        }
      }

      return value;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // Going back, true gives Ascending, false gives Descending, null gives None, and any other
      // non-null value is returned as it is.
      return value is bool b ? b ? SortDirection.Ascending : SortDirection.Descending : value ?? SortDirection.None;
    }
  }
}
