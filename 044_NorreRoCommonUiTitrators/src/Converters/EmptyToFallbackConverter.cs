/*
 * WPF value converter that replaces a null or whitespace-only string with a fallback. The fallback
 * is the binding's ConverterParameter as text, or, when no parameter is given, the NA text from
 * CommonTitratorTranslations. Any other value passes through, and ConvertBack returns its input
 * unchanged.
 */
using PRIRONOR.WPF.MVVM;
using System;
using System.Globalization;
using WP = System.Windows.Data;

namespace NorreRo.CommonUi.Titrators.Converters
{
    public class EmptyToFallbackConverter : WP.IValueConverter
    {
        public CommonTitratorTranslations CommonTitratorTranslations { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string fallbackValue;
            // The translations are needed only when no parameter is given; for example, parameter
            // "-" with value "  " yields "-" without touching them.
            if (parameter == null)
            {
                if (CommonTitratorTranslations == null)
                {
                    throw new ArgumentException($"{nameof(CommonTitratorTranslations)} must be set in order to use default fallback value");
                }

                fallbackValue = CommonTitratorTranslations.NA;
            }
            else
            {
                fallbackValue = parameter.ToString();
            }

            var stringValue = value as string;
            if (stringValue != null && string.IsNullOrWhiteSpace(stringValue))
            {
                return fallbackValue;
            }

            if (value == null)
            {
                return fallbackValue;
            }

            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
