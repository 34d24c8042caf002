/*
 * A WPF binding converter that turns Language values into display names and turns those names back
 * into Language values. Both directions use one shared static map, and any value it cannot map
 * passes through unchanged.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;
using PRIRONOR.Translations;
using PRIRONOR.ValueMap;

namespace NorreRo.AWICC.Master.View
{
    public class LanguagesConverter : IValueConverter
    {
        /// <summary>
        /// ConvertBack matches incoming text against these labels, so editing a label changes which
        /// text converts back.
        /// </summary>
        private static readonly IMap<Language, string> LangMap = new Map<Language, string>(
            new Dictionary<Language, string>
            {
                [Language.English] = "English", [Language.German] = "Deutch", [Language.Polish] = "Polski",
                [Language.Ru] = "Pусский", [Language.Japaneese] = "日本語"
            });

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is Language v && LangMap.Forward.TryGet(v, out var s))
            {
                return s;
            }

            // Non-Language input, or a member missing from the map, is returned as is rather than
            // as an error.
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is string t && LangMap.Reverse.TryGet(t, out var res))
            {
                return res;
            }

            return value;
        }
    }
}
