/*
 * Shows the short name of a bound value's runtime type, without its namespace; ConvertBack throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace NorreRo.CommonUi.Converters
{
	/// <inheritdoc />
	public class TypeToNameConverter : IValueConverter
	{
		/// <inheritdoc />
		public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
		{
			// A null value throws rather than returning an empty name.
			if (value == null)
				throw new ArgumentNullException(nameof(value));

			return value.GetType().Name;
		}

		/// <inheritdoc />
		public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
