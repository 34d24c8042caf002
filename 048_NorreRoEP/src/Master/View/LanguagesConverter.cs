/*
 * Converts between Language values and display strings for WPF bindings by looking them up in a
 * two-way map, one direction for each binding direction. Any value it cannot map passes back
 * unchanged.
 */
using PRIRONOR.Translations;
using PRIRONOR.ValueMap;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;

namespace NorreRo.EP.Master.View
{
    public class LanguagesConverter : IValueConverter
    {
        /// <summary>
        /// There is one pair. Convert reads it through Forward (language to text) and ConvertBack
        /// through Reverse (text to language).
        /// </summary>
        private static readonly IMap<Language, string> LangMap = new Map<Language, string>(
            new Dictionary<Language, string>
            {
                { Language.EN, "English" }
            });

        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            if (value is Language)
            {
                Language language = (Language)value;
                string languageStringification;

                if (LangMap.Forward.TryGet(language, out languageStringification))
                {
                    return languageStringification;
                }
            }

            return value;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            string languageStringification = value as string;
            Language language;

            // The `as` cast yields null for any value that is not a string. Such values, and
            // strings with no entry, return unchanged.
            if (languageStringification != null && LangMap.Reverse.TryGet(languageStringification, out language))
            {
                return language;
            }

            return value;
        }
	}
}
