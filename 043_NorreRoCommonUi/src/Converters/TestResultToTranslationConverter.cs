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
			// Stays null for a non-TestResult value, for an unmapped result such as Undefined, or
			// when Translation is not set.
			String result = null;

			if (value is TestResult cancelReason)
			{
				switch (cancelReason)
				{
					case TestResult.Forbidden:
						// Forbidden uses FailedKey, matching the Failed display used by
						// TestResultConverter.
						result = Translation?.GetByKey(FailedKey);
						break;
					case TestResult.Ok:
						result = Translation?.GetByKey(PassKey);
						break;
					case TestResult.Permissible:
						// Permissible is a warning rather than a failure, so it uses WarningKey.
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
