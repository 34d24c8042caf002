// Stand-in for the PRIRONOR.Translations library (not served by any registry): only the members this program calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace PRIRONOR.Translations.Impl
{
    public class LanguageManager : ILanguageManager
    {
        public static readonly LanguageInfo FallbackLanguage = new LanguageInfo("eng", "en", "English");

        private readonly List<LanguageInfo> _available = new List<LanguageInfo> { FallbackLanguage };
        private LanguageInfo _language = FallbackLanguage;

        public LanguageInfo Language
        {
            get => _language;
            set
            {
                if (_available.Contains(value))
                {
                    _language = value;
                }
            }
        }

        /// <summary>The languages that the translation files hold, besides the fallback language.</summary>
        internal void SetAvailable(IEnumerable<string> threeLetterCodes)
        {
            var converter = new LanguageConverter();
            _available.RemoveAll(l => l != FallbackLanguage);
            foreach (var code in threeLetterCodes)
            {
                if (converter.TryGetFrom3LetterCode(code, out var info) && !_available.Contains(info.Value))
                {
                    _available.Add(info.Value);
                }
            }
        }
    }

    public class LanguageConverter : ILanguageConverter
    {
        public bool TryGetFrom3LetterCode(string code, out LanguageInfo? languageInfo)
        {
            languageInfo = null;
            if (string.IsNullOrWhiteSpace(code))
            {
                return false;
            }

            var culture = CultureInfo.GetCultures(CultureTypes.NeutralCultures)
                .FirstOrDefault(c => string.Equals(c.ThreeLetterISOLanguageName, code, StringComparison.OrdinalIgnoreCase));
            if (culture == null || culture.Equals(CultureInfo.InvariantCulture))
            {
                return false;
            }

            languageInfo = new LanguageInfo(culture.ThreeLetterISOLanguageName, culture.TwoLetterISOLanguageName, culture.EnglishName);
            return true;
        }
    }
}
