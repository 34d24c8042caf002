using System;
using System.Globalization;
using System.Windows.Data;
using PRIRONOR.Certificates.Shared.Enums;
using NorreRo.Controls;

namespace NorreRo.CommonUi.Converters
{
	/// <inheritdoc />
	[ValueConversion(typeof(TestResult), typeof(UberResultType))]
	public class TestResultConverter : IValueConverter
	{
		/// <inheritdoc />
		public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
		{
			// Null and any value that is not a TestResult show as NA rather than throwing.
			if (!(value is TestResult testResult))
				return UberResultType.NA;

			switch (testResult)
			{
				case TestResult.Failed:
					return UberResultType.Failed;
				case TestResult.Warning:
					return UberResultType.Warning;
				case TestResult.Passed:
					return UberResultType.Passed;
				// NA and any value not mapped here also show as NA.
				default:
					return UberResultType.NA;
			}
		}

		/// <inheritdoc />
		public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
		{
			// NA and anything unmapped convert back to NA, so NA survives a
			// round trip in both directions.
			if (!(value is UberResultType resultType))
				return TestResult.NA;

			switch (resultType)
			{
				case UberResultType.Failed:
					return TestResult.Failed;
				case UberResultType.Warning:
					return TestResult.Warning;
				case UberResultType.Passed:
					return TestResult.Passed;
				default:
					return TestResult.NA;
			}
		}
	}
}
