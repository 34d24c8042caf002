using System;
using System.Globalization;
using System.Security.Permissions;
using System.Windows.Data;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Translations;

namespace NorreRo.CommonUi.Converters
{
	/// <inheritdoc />
	[ValueConversion(typeof(Boolean), typeof(String))]
	public class TestResultToTranslationConverter : IValueConverter
	{
		/// <summary>
		///  Gets or sets the translation.
		/// </summary>
		public Translation Translation { get; set; }

		/// <summary>
		///  Gets or sets the pass key.
		/// </summary>
		public String PassKey { get; set; }

		/// <summary>
		///  Gets or sets the fail key.
		/// </summary>
		public String FailedKey { get; set; }

		/// <summary>
		///  Gets or sets the warning key.
		/// </summary>
		public String WarningKey { get; set; }

		/// <inheritdoc />
		public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
		{
			// Stays null for a non-TestResult value, for an unmapped result such as NA, or
			// when Translation is not set.
			String result = null;

			if (value is TestResult cancelReason)
			{
				switch (cancelReason)
				{
					case TestResult.Failed:
						// Failed uses FailedKey, matching the Failed display used by
						// TestResultConverter.
						result = Translation?.GetByKey(FailedKey);
						break;
					case TestResult.Passed:
						result = Translation?.GetByKey(PassKey);
						break;
					case TestResult.Warning:
						// Warning is a warning rather than a failure, so it uses WarningKey.
						result = Translation?.GetByKey(WarningKey);
						break;
				}
			}

			return result;
		}

		/// <inheritdoc />
		public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
