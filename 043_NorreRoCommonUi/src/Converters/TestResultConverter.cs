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
			// Null and any value that is not a TestResult show as Unknown rather than throwing.
			if (!(value is TestResult testResult))
				return UberResultType.Unknown;

			switch (testResult)
			{
				case TestResult.Forbidden:
					return UberResultType.Failed;
				case TestResult.Permissible:
					return UberResultType.Warning;
				case TestResult.Ok:
					return UberResultType.Pass;
				// Undefined and any value not mapped here also show as Unknown.
				default:
					return UberResultType.Unknown;
			}
		}

		/// <inheritdoc />
		public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
		{
			// Unknown and anything unmapped convert back to Undefined, so Undefined survives a
			// round trip in both directions.
			if (!(value is UberResultType resultType))
				return TestResult.Undefined;

			switch (resultType)
			{
				case UberResultType.Failed:
					return TestResult.Forbidden;
				case UberResultType.Warning:
					return TestResult.Permissible;
				case UberResultType.Pass:
					return TestResult.Ok;
				default:
					return TestResult.Undefined;
			}
		}
	}
}
