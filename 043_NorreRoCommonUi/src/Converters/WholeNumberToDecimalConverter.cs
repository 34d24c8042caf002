/*
 * Turns any bound value into a decimal by parsing its text; null or unparsable input gives null.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace NorreRo.CommonUi.Converters
{
	/// <inheritdoc />
	[ValueConversion(typeof(Object), typeof(Decimal))]
	public class WholeNumberToDecimalConverter : IValueConverter
	{
		/// <inheritdoc />
		public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
		{
			if (value != null && Decimal.TryParse(value.ToString(), out Decimal result))
			{
				// Adding 0.0m gives at least one decimal place: 5 becomes 5.0, while 2.25 stays
				// 2.25.
				return result = result + 0.0m;
			}

			return null;
		}

		/// <inheritdoc />
		public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
