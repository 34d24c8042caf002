using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace NorreRo.TCC.Converters
{
	/// <summary>
	/// Hides the item at the last index, for example a separator after the final entry.
	/// </summary>
	public class LastItemToCollapsedConverter : IMultiValueConverter
	{
		/// <summary>
		/// Covert from source to destination.
		/// </summary>
		/// <param name="values">The first value should be the index of the current item while the second one is the items count.</param>
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			if (values != null && values.Length == 2)
			{
				// With itemsCount 3, indexes 0 and 1 are visible and 2 is collapsed; an index at
				// or above the count, or non-int values, leave the target unchanged.
				if (values[0] is int index && values[1] is int itemsCount && index < itemsCount)
				{
					return index != itemsCount - 1 ? Visibility.Visible : Visibility.Collapsed;
				}
			}

			return Binding.DoNothing;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
