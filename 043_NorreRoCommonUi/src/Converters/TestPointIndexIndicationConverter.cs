/*
 * Multi-value converter that builds a TestPointIndex for an indication row, taking its inputs from
 * the bound values by type rather than by position; ConvertBack throws.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using NorreRo.Core.Common;
using NorreRo.CommonUi.ScreenElements.General;

namespace NorreRo.CommonUi.Converters
{
	public sealed class TestPointIndexIndicationConverter : IMultiValueConverter
	{
		public object Convert(Object[] values, Type targetType, Object parameter, CultureInfo culture)
		{
			var indication = values.OfType<IIndicationViewModel>().FirstOrDefault();
			var indications = values.OfType<IEnumerable<IIndicationViewModel>>().FirstOrDefault();
			// A bound Int32, if present, overrides the indication's own reading number.
			var readingId = values.OfType<Int32>().Select(x => (Int32?)x).FirstOrDefault();

			// Null unless both inputs are present; the row counts as last only when it is the same
			// reference as the list's final item.
			return indication == null || indications == null ? null : new TestPointIndex(readingId ?? indication.Id.ReadingNo, isLastReading: indications.LastOrDefault() == indication);
		}

		public Object[] ConvertBack(Object value, Type[] targetTypes, Object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
